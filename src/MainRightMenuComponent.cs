using UnityEngine;

/// <summary>
/// The main menu's right-hand button bar. MainSceneController wires the screen buttons; the bar
/// itself opens the gift-pack shop from brotherGiftButton, shows or hides the gift window, marks
/// gift packs not bought yet with a red point and locks the screens the player's level has not
/// opened.
/// </summary>
public class MainRightMenuComponent : MonoBehaviour {
	public GameObject roleButton;
	public GameObject carButton;
	public GameObject petButton;
	public GameObject assecoryButton;
	public GameObject vipButton;
	public GameObject concertButton;
	public GameObject runningButton;
	public GameObject GQselectButton;
	public GameObject storeButton;
	public GameObject changeClothButton;
	public GameObject battleModeButton;
	public GameObject brotherGiftButton;
	public GameObject giftWindow;
	public GameObject preBrotherGiftWindow;

	void Start() {
		UIEventListener.Get(brotherGiftButton).onClick = toBrotherGiftPanel;
		checkLockState();
	}

	public void ShowGiftWindow(bool show) {
		giftWindow.SetActive(show);
	}

	public void toBrotherGiftPanel(GameObject button) {
		RM_SoundManager.PlaySound("ClipButtonClick");
		GameObject gift = (GameObject)Instantiate(preBrotherGiftWindow);
		gift.transform.parent = GameObject.FindGameObjectWithTag("UIroot").transform;
		gift.transform.localScale = new Vector3(320.0f, 320.0f, 1);
		gift.transform.localPosition = Vector3.zero;
		gift.GetComponent<RM_BrotherGiftInfo>().gotoGift(0);
	}

	/// <summary>
	/// Bit (param2 - 1) of the gift campaign's progress marks a bought pack, as in
	/// RM_BrotherGiftInfo.
	/// </summary>
	public void checkRedpoint() {
		bool notBought = false;
		RM_Activity.campaign gift = RM_GlobalData.brotherGift;
		if(gift != null) {
			foreach(RM_Activity.actDetail detail in gift.details) {
				if(((long)gift.progress & 1 << (int)(detail.param2 - 1)) == 0) {
					notBought = true;
				}
			}
		}
		brotherGiftButton.transform.FindChild("RedPoint").gameObject.SetActive(notBought);
	}

	/// <summary>
	/// The levels that open the screens are those MainSceneController asks for: accessories 2, pets
	/// 3, concert 5.
	/// </summary>
	public void checkLockState() {
		assecoryButton.transform.FindChild("Lock").gameObject.SetActive(RM_Common.UserProperty._level < 2);
		petButton.transform.FindChild("Lock").gameObject.SetActive(RM_Common.UserProperty._level < 3);
		concertButton.transform.FindChild("Lock").gameObject.SetActive(RM_Common.UserProperty._level < 5);
	}
}
