using UnityEngine;

public class RM_InfoDialog : MonoBehaviour {

	/// <summary>
	/// Parents the prefab under the object tagged "UIroot". Label and sprite are set only when
	/// isRole is true; otherwise the prefab's defaults show.
	/// </summary>
	public static GameObject CreateDialog(byte id, bool isRole)
	{
		GameObject _dialog = Instantiate(Resources.Load("Dialog/_Dialog"), Vector3.zero, Quaternion.identity) as GameObject;
		_dialog.transform.parent = GameObject.FindGameObjectWithTag("UIroot").transform;
		// Setting the parent keeps the world scale, so the local scale is reset here.
		_dialog.transform.localScale = Vector3.one;
		if (isRole == true)
		{
			_dialog.transform.FindChild("Label").GetComponent<UILabel>().text = RM_ConfigRole.GetConfigRole(id).name;
			_dialog.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = RM_GlobalData.getRoleName(id);
		}
		return _dialog;
	}
}
