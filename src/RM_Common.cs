/*
 * Keeps one object alive across scene loads, loads every config table in Awake and exposes shared
 * state through static members. The plain property objects are created when the class is first
 * used. The component accessors look themselves up through instance on each read, so they only
 * work once Awake has set it. Networking code also starts its coroutines on this object.
 */
using UnityEngine;

/// <summary>
/// 常驻的根对象：加载配置表，持有网络管理和各个属性。
/// The persistent root of the program. Its object also carries RM_UserProperty, the SDK invoker and
/// TalkingDataGameAnalytics; RM_OffLineController is added to it at the offline login.
/// </summary>
public class RM_Common : MonoBehaviour
{
	public static RM_Common instance;

	public static RM_NetworkManager NetworkManager = new RM_NetworkManager();
	public static RM_GameProperty GameProperty = new RM_GameProperty();
	public static RM_RoleProperty RoleProperty = new RM_RoleProperty();
	public static RM_ItemProperty ItemProperty = new RM_ItemProperty();
	public static RM_PetProperty PetProperty = new RM_PetProperty();
	public static RM_NpcPlayerProperty NpcPlayerProperty = new RM_NpcPlayerProperty();

	public static RM_UserProperty UserProperty { get { return instance.GetComponent<RM_UserProperty>(); } }
	public static TalkingDataGameAnalytics TalkingDataGA { get { return instance.GetComponent<TalkingDataGameAnalytics>(); } }
	public static ChannelSDK.RM_SdkInvoker SDKInvoker { get { return instance.GetComponent<ChannelSDK.RM_SdkInvoker>(); } }
	/// <summary>
	/// Unlike the other accessors, this searches the whole scene, so the callback need not sit on
	/// this object.
	/// </summary>
	public static ChannelSDK.RM_SdkCallback SDKCallback { get { return FindObjectOfType<ChannelSDK.RM_SdkCallback>(); } }

	//断线重连
	public bool relink = false;
	public string relinkInfo = string.Empty;
	public int ScreenHeight;

	public static class DialogBuyType
	{
		/// <summary>
		/// Dialog purchases of this kind are priced in coins.
		/// </summary>
		public const int normal = (int)PriceType.COIN;
	}

	public static class PACKET
	{
		public const int COMMAND_AWARD_REWEARD = 27;
		public const int COMMAND_EXPAND_SLOT = 33;
	}

	void Awake()
	{
		// Set first so the static accessors work for anything that runs after this Awake.
		instance = this;
		DontDestroyOnLoad(gameObject);
		ScreenHeight = Screen.height;
		// Runs once here, since this object survives every scene load; the config lookups
		// elsewhere read the tables it fills.
		RM_Config.LoadAll();
	}
}
