/*
 * Holds dialog prefabs and offers static calls that spawn them. Each call creates the matching
 * dialog under the manager's own transform and hands the text, numbers or callbacks to that
 * dialog's component. The static members reach the prefabs through instance, which Awake sets, so
 * no call may come before Awake. Accessory dialogs are built by AccessoryMethod from two of the
 * prefabs, and the coin animation is spawned at scene root.
 */
using UnityEngine;
using System;

public class RM_MessageBoxManager : MonoBehaviour {
	
	public static RM_MessageBoxManager instance;
	public GameObject preTextMB;
	public GameObject preDeblockMB;
	public GameObject preConfirmAndCancelMB;
	public GameObject preOnlyOkMB;	
	public GameObject preTimeMB;
	public GameObject preEnsure;
	public GameObject preAccessroyItem;
	public GameObject preAccessoryDialog;
	
    public GameObject preAccessoriesDialog ;

	public GameObject DownloadWindown ;
	public GameObject preCoinAnimation;
	
	void Awake() {
		// If several managers exist, the last one to wake becomes instance.
		instance = this;
	}
	
	/// <summary>
	/// Parameterless callback type passed to dialogs for their confirm, cancel or OK buttons.
	/// </summary>
	public delegate void Callback();
	
	// costType of showConfirmAndCancelMessageBox: a plain box, no purchase
	public static class Style {
		public const int OK = 0;
	}
	
	/// <summary>
	/// 文本提示对话框
	/// </summary>
	/// <param name="str">String.</param>
	public static void showTextMessageBox(string str ,int index = 0) {
		// Each call adds a new dialog; nothing here destroys dialogs or limits how many are open.
		GameObject wraning = instance.initObject(instance.preTextMB, instance.transform);
		wraning.GetComponent<WraningPanel>().SetTips(str ,index);
	}

	public static void showAfterBoughtMessageBox (string str , string Num, uint Num2)
	{
		GameObject wraning = instance.initObject(instance.preEnsure, instance.transform);
		wraning.GetComponent<EnsurePanel>().SetDEC(str ,Num ,Num2);
	}

	/// <summary>
	/// 显示确定或取消选项对话框
	/// </summary>
	/// <param name="onConfirmCallback">On confirm callback.</param>
	/// <param name="onCancelCallback">On cancel callback.</param>
	/// <param name="str">String.</param>
	public static void showConfirmAndCancelMessageBox(Callback onConfirmCallback, Callback onCancelCallback, string str, int costType = 0) {
		GameObject dialog = instance.initObject(instance.preConfirmAndCancelMB, instance.transform);
		dialog.GetComponent<ConfirmAndCancelDialogController>().setInfomation(onConfirmCallback, onCancelCallback, str, costType);
	}
	
	//单一ok对话框
	public static GameObject showOnlyOKMessageBox(Callback okCallback, string str, int costType = 0) {
		// The dialog is returned so the caller can keep a handle on it.
		GameObject wraning = instance.initObject(instance.preOnlyOkMB, instance.transform);
		
		wraning.GetComponent<WraningOnlyOk>().setInfomation(okCallback, str, costType);
		return wraning;
	}
	
	public static void showTimeTipsMessageBox(string str, float time = 1.0f) {
		GameObject wraning = instance.initObject(instance.preTimeMB, instance.transform);
		wraning.GetComponent<WraningTimeMB>().setTips(str, time);
	}

   //显示装备详细信息
	public static void showAccessoryDialog(byte id,Guid guid) {
		// Both the per-item prefab and the dialog prefab are passed on; AccessoryMethod builds the
		// dialog from them.
		AccessoryMethod.createItemDialog(instance.preAccessroyItem, instance.preAccessoryDialog, id, guid);
	}

    //批量显示装备详细信息
    public static void showAccessoriesDialog(RM_Activity.actAward[] appendixNum, byte []id, Guid []guid) {
			AccessoryMethod.createItemsDialog(instance.preAccessroyItem, instance.preAccessoriesDialog, id, guid, appendixNum);
	}
	
	public static void showCoinAnimation(){
		// The coin animation has no parent and is destroyed two seconds after it is spawned.
		GameObject obj = Instantiate(instance.preCoinAnimation) as GameObject; 
		Destroy(obj,2f);
	}
	
	public static void showDownloadwin()
	{
		// The download window is only spawned; no component on it is set up here.
		GameObject dlwin = instance.initObject(instance.DownloadWindown, instance.transform);
	}
	
	
	#region 实例化MessageBox
	/// <summary>
	/// Initializes the object.
	/// </summary>
	/// <returns>The object.</returns>
	/// <param name="prefab">Prefab.</param>
	/// <param name="parents">Parent.</param>
	private GameObject initObject(GameObject prefab, Transform parents) {
		// The prefab's own local position and rotation are copied, so a dialog keeps its authored
		// offset under the manager; scale is forced to 1.
		GameObject result = Instantiate(prefab) as GameObject;
		result.transform.parent = parents.transform;
		result.transform.localPosition = prefab.transform.localPosition;
		result.transform.localRotation = prefab.transform.localRotation;
		result.transform.localScale = new Vector3 (1f,1f,1f);
		
		return result;
	}
	#endregion	
	
}
