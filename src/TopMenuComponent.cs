using UnityEngine;

/// <summary>
/// The main menu's top bar: the add-energy, add-coin and add-diamond buttons, the back button, the
/// VIP badge, the labels MainSceneController keeps up to date (energy and its recovery time, coins,
/// diamonds, VIP level), the level panel with its achievement button, and the marquee label.
/// </summary>
public class TopMenuComponent : MonoBehaviour {
	public GameObject addEnergyButton;
	public GameObject addCoinsButton;
	public GameObject addDiamondButton;
	public GameObject backButton;
	public GameObject VIPobject;
	public GameObject levelComponent;
	public GameObject levelBTN;
	public UILabel energyNum;
	public UILabel EnergyTime;
	public UILabel coinsNum;
	public UILabel diamondNum;
	public UILabel VIPLevel;
	public UILabel zoumadengLabel;
}
