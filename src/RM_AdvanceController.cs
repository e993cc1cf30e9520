/*
 * Each button click plays the click sound and loads MainScene. The role, equipment and pet buttons
 * first store 1, 2 or 3 in RM_GlobalData.jumpPanel. Close leaves jumpPanel holding whatever value
 * it already had.
 */
using UnityEngine;

public class RM_AdvanceController : MonoBehaviour
{
    public GameObject roleBtn;
    public GameObject eqpBtn;
    public GameObject petBtn;
    public GameObject closeBtn;

    // Use this for initialization
    void Start()
    {
        UIEventListener.Get(roleBtn).onClick = toRole;
        UIEventListener.Get(eqpBtn).onClick = toEqp;
        UIEventListener.Get(petBtn).onClick = toPet;
        UIEventListener.Get(closeBtn).onClick = close;

        // Buttons unlock by player level. Below level 2 the equipment button is disabled, and
        // below level 3 the pet button is too, so a level-1 player has both off.
        if (RM_Common.UserProperty.level < 2)
        {
            eqpBtn.GetComponent<UIButton>().isEnabled = false;
        }
        if (RM_Common.UserProperty.level < 3)
        {
            petBtn.GetComponent<UIButton>().isEnabled = false;
        }
    }

    void toRole(GameObject g)
    {
        RM_SoundManager.PlaySound("ClipButtonClick", false);
        RM_GlobalData.jumpPanel = 1;
        endGame();
    }

    void toEqp(GameObject g)
    {
        RM_SoundManager.PlaySound("ClipButtonClick", false);
        RM_GlobalData.jumpPanel = 2;
        endGame();
    }

    void toPet(GameObject g)
    {
        RM_SoundManager.PlaySound("ClipButtonClick", false);
        RM_GlobalData.jumpPanel = 3;
        endGame();
    }

    void close(GameObject g)
    {
        RM_SoundManager.PlaySound("ClipButtonClick", false);
        endGame();
    }

    void endGame()
    {
        Application.LoadLevel("MainScene");
    }
}
