using UnityEngine;

/// <summary>
/// The dialog that sells store goods (op 9). initWithIndex fills its grid with the goods of one
/// kind: 0 energy, 1 diamonds, 2 coins (store goodsType 4, 2, 1), each on a preGoodsItem button
/// with the labels "Amount" and "Price".
/// </summary>
public class CoinAndDiamondDialogController : MonoBehaviour {
	public const byte COIN = 1;
	public const byte DIAMOND = 2;
	public const byte ENERGY = 4;
	static readonly byte[] goodsTypes = { ENERGY, DIAMOND, COIN };

	public GridContainer grid;
	public GameObject preGoodsItem;
	public GameObject closeButton;

	void Awake() {
		UIEventListener.Get(closeButton).onClick = close;
	}

	public void initWithIndex(int index) {
		foreach(RM_Config.Store store in RM_GoodsProperty.GetConfigStoreByType((StoreGoodsType)goodsTypes[index])) {
			GameObject item = (GameObject)Instantiate(preGoodsItem);
			grid.AddChild(item.transform);
			item.transform.localScale = Vector3.one;
			item.transform.FindChild("Amount").GetComponent<UILabel>().text = store.goodsAmount.ToString();
			item.transform.FindChild("Price").GetComponent<UILabel>().text = store.price.ToString();
			RM_Config.Store goods = store;
			UIEventListener.Get(item).onClick = delegate { buy(goods); };
		}
		grid.Reposition();
	}

	/// <summary>
	/// Diamonds are bought with money, on the VIP dialog's recharge page. Other goods are paid in
	/// coins or diamonds: too little opens the message that offers to buy more; once the server
	/// agrees the price is taken, the goods added and the bought panel shown.
	/// </summary>
	public static void buy(RM_Config.Store store) {
		RM_SoundManager.PlaySound("ClipButtonClick", false);
		if(store.goodsType == DIAMOND) {
			MainSceneController.instance.addDiamond(null);
			return;
		}
		bool payDiamond = store.currencyType == (byte)PriceType.DIAMOND;
		if((payDiamond ? RM_Common.UserProperty.diamond : RM_Common.UserProperty.coin) < store.price) {
			RM_MessageBoxManager.showOnlyOKMessageBox(null, RM_StringEnum.text(payDiamond ? StringEnum.Diamonds : StringEnum.Coins) + RM_StringEnum.text(StringEnum.NotEnough) + "," + RM_StringEnum.text(StringEnum.YesOrNoBuy), store.currencyType);
			return;
		}
		RM_Request.getStoreGoods(store.id, delegate(int state, byte[] content) {
			Waiting.instance.StopWaiting(true);
			if(!RM_NetworkManager.CheckState(state, content)) {
				return;
			}
			if(payDiamond) {
				RM_Common.UserProperty.diamond -= store.price;
			} else {
				RM_Common.UserProperty.coin -= store.price;
			}
			if(store.goodsType == ENERGY) {
				RM_Common.UserProperty.energy = (byte)(RM_Common.UserProperty.energy + store.goodsAmount);
				RM_GlobalData.buyStaminaNum--;
				RM_MessageBoxManager.showAfterBoughtMessageBox("energied", store.goodsAmount.ToString(), store.price);
			} else if(store.goodsType == COIN) {
				RM_Common.UserProperty.coin += store.goodsAmount;
				RM_MessageBoxManager.showAfterBoughtMessageBox("coin", store.goodsAmount.ToString(), store.price);
			}
		});
	}

	void close(GameObject button) {
		RM_SoundManager.PlaySound("ClipButtonClick", false);
		Destroy(gameObject);
	}
}
