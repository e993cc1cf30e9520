using UnityEngine;
using System.Runtime.InteropServices;

/// <summary>
/// Native bridges for ad tracking. They bind to symbols linked into the iOS player, so calling them
/// on platforms without that library fails at run time.
/// </summary>
public class ADTracking : MonoBehaviour {
	
	/// <summary>
	/// 调用广告跟踪记录用户注册
	/// </summary>
	/// <param name='uid'>
	/// 用户ID
	/// </param>
	[DllImport("__Internal")]
	public static extern void ADTRegister(string uid);

    /// <summary>
    /// Records a user login for ad tracking. It takes the same user ID as ADTRegister.
    /// </summary>
    [DllImport("__Internal")]
    public static extern void ADTLogin(string uid);

	/// <summary>
	/// 调用广告跟踪记录角色创建
	/// </summary>
	/// <param name='uname'>
	/// 用户名
	/// </param>
	[DllImport("__Internal")]
	public static extern void ADTCreateRole(string uname);

	[DllImport("__Internal")]
	public static extern void ADTGetBB();
	
	/// <summary>
	/// 调用广告跟踪充值记录
	/// </summary>
	/// <param name='uid'>
	/// 用户ID
	/// </param>
	/// <param name='orderId'>
	/// 充值的订单号
	/// </param>
	/// <param name='amount'>
	/// 充值金额
	/// </param>
	/// <param name='currencyType'>
	/// 币种类型
	/// </param>
	/// <param name='payType'>
	/// 支付类型
	/// </param>
	[DllImport("__Internal")]
	public static extern void ADTOnPay(string uid, string orderId, int amount, string currencyType, string payType);
}
