/*
 * Shows a tip panel whose content is a sprite named by SetTips; clicking anywhere on the panel
 * plays the click sound and destroys it.
 */
using UnityEngine;

public class WraningJSRolePanel : MonoBehaviour {

    public UISprite tips;
   
    public void SetTips(string tips)
    {
        this.tips.spriteName = tips;
    }

	// Use this for initialization
	void Start () {
        UIEventListener.Get(gameObject).onClick = destroyDialog;
	}
    private void destroyDialog(GameObject obj)
    {
        RM_SoundManager.PlaySound("ClipButtonClick", false);
        Destroy(gameObject);
    }
}
