using UnityEngine;

/// <summary>
/// Buy energy: added to the buy-energy dialog, it sells the store's energy goods for diamonds on the
/// dialog's "BuyButton" (as many times a day as the VIP level allows, RM_GlobalData.buyStaminaNum)
/// and closes it on "CloseButton".
/// </summary>
public class Energy : MonoBehaviour {
	void Awake() {
		UIEventListener.Get(transform.FindChild("BuyButton").gameObject).onClick = buy;
		UIEventListener.Get(transform.FindChild("CloseButton").gameObject).onClick = close;
	}

	void buy(GameObject button) {
		RM_SoundManager.PlaySound("ClipButtonClick", false);
		if(RM_GlobalData.buyStaminaNum == 0) {
			RM_MessageBoxManager.showTextMessageBox(RM_StringEnum.text(StringEnum.RunOut), 0);
			return;
		}
		CoinAndDiamondDialogController.buy(RM_GoodsProperty.GetConfigStoreByType((StoreGoodsType)CoinAndDiamondDialogController.ENERGY)[0]);
	}

	void close(GameObject button) {
		RM_SoundManager.PlaySound("ClipButtonClick", false);
		Destroy(gameObject);
	}
}
