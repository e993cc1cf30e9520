using UnityEngine;

public class RM_NameBattle_Panel : MonoBehaviour 
{
    public GameObject preaddenergy;
    public GameObject closeBtn;
    public GameObject buyBtn;
	public GameObject startBtn;
    public GameObject hardBtn;
	public UILabel PriceLabel;
	public UILabel TimesLabel;
	public UILabel EnergyLabel;
    public UILabel LimitLabel;
    public UILabel LimitHardLabel;
    public UILabel CountLabel;
    public UILabel EnergyHardLabel;
	void Awake () 
	{
        UIEventListener.Get(closeBtn).onClick = close;
        UIEventListener.Get(startBtn).onClick = start;
        UIEventListener.Get(hardBtn).onClick = start;
        // Item 19 drives the buy button, price and count, all with the same VIP discount.
        buyBtn.AddComponent<BuyItemRequest>().setId(19, (float)RM_VIPAddition.getItemDiscount(19));
	}
	
	void Start () 
	{
        // The int cast truncates: a price of 99 with discount 0.85 shows 84.
        PriceLabel.text = ((int)(RM_ItemProperty.GetItemConfig(19).diamondPrice * RM_VIPAddition.getItemDiscount(19))).ToString();
        CountLabel.text = RM_ItemProperty.GetItem(19).itemCount.ToString();
        // Index 0 is the normal round and 1 the hard one, as in start().
        TimesLabel.text = RM_Config.nameCardBattles[0].tearLimit.ToString();
        EnergyLabel.text = RM_Config.nameCardBattles[0].cost.ToString();
        EnergyHardLabel.text = RM_Config.nameCardBattles[1].cost.ToString();
        LimitLabel.text = RM_GlobalData.battleModeTimes.ToString() + "/" + RM_Config.nameCardBattles[0].dayLimit.ToString();
        LimitHardLabel.text = RM_GlobalData.battleModeHardTimes.ToString() + "/" +  RM_Config.nameCardBattles[1].dayLimit.ToString();
	}

	private void close (GameObject g)
	{
		RM_SoundManager.PlaySound("ClipButtonClick", false);
		Destroy (gameObject);
	}

	private void start (GameObject g)
	{
		RM_SoundManager.PlaySound("ClipButtonClick", false);
		// Only the button named "starNormal" counts as normal; any other name is treated as hard.
		int count = g.name.Equals ("starNormal")? RM_GlobalData.battleModeTimes: RM_GlobalData.battleModeHardTimes;
		// Zero or fewer rounds left stops here with a run-out message.
		if (count <= 0) 
		{
			RM_MessageBoxManager.showTextMessageBox (RM_StringEnum.text (StringEnum.RunOut), 0);
			return;
		}
		if (RM_Common.UserProperty.energy < ((g.name.Equals ("starNormal")? RM_Config.nameCardBattles [0].cost: RM_Config.nameCardBattles [1].cost)))
        {
            // Confirming opens the add-energy prefab under the UIroot object.
            RM_MessageBoxManager.showOnlyOKMessageBox(addenergy, RM_StringEnum.text(StringEnum.Stamina).Substring(0,2) + RM_StringEnum.text(StringEnum.NotEnough) + "," + RM_StringEnum.text(StringEnum.YesOrNoBuy), 0);
            return;
        }
		RM_GlobalData.GAMEMODE = g.name.Equals ("starNormal")? RM_GlobalData.GameModeEnum.GAMEMODE_NamecardBattle_Normal: RM_GlobalData.GameModeEnum.GAMEMODE_NamecardBattle_Hard;
		RM_GameRequest.Start();
	}

    private void addenergy()
    {
        GameObject prefreplacename = MenuSceneCommonMethod.initObject(preaddenergy, GameObject.FindGameObjectWithTag("UIroot").transform, true);
        prefreplacename.AddComponent<Energy>();
    }
}
