/*
 * One-button message box. On OK it runs the stored callback if one was given; otherwise, outside
 * the Game scene, it opens the diamond or coin purchase flow chosen by costType. Either way it
 * then destroys itself.
 */
using UnityEngine;

public class WraningOnlyOk : MonoBehaviour
{

    private RM_MessageBoxManager.Callback callback;
    private int costType;

    public UILabel tips;
    public GameObject okButton;


    void Awake()
    {
        // The listener is bound in Awake so the button works as soon as the box exists, before
        // setInfomation is called.
        UIEventListener.Get(okButton).onClick = okFunction;
    }

    public void setInfomation(RM_MessageBoxManager.Callback callback, string str, int costType)
    {
        this.callback = callback;
        this.tips.text = str;
        this.costType = costType;
    }

    private void okFunction(GameObject obj)
    {
        RM_SoundManager.PlaySound("ClipButtonClick", false);
        if (callback != null)
        {
            this.callback();
        }
        else
        {
            showDialogBuyECD(costType);
        }
        Destroy(gameObject);
    }

    private void showDialogBuyECD(int costType)
    {
        // In the Game scene a box without a callback just closes.
        if (Application.loadedLevelName.Equals("Game"))
        {
        }
        else
        {
            // A costType matching neither DIAMOND nor COIN opens nothing.
            if (costType == (int)PriceType.DIAMOND)
            {
                GameObject.Find("Controller").GetComponent<MainSceneController>().addDiamond(null);
            }
            else if (costType == (int)PriceType.COIN)
            {
                GameObject.Find("Controller").GetComponent<MainSceneController>().addCoins(null);
            }
        }

    }
}
