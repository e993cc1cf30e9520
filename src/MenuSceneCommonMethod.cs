using UnityEngine;
using System;

public class MenuSceneCommonMethod : MonoBehaviour {

	#region 初始化对象
	/// <summary>
	/// 初始化单个对象.
	/// </summary>
	/// <returns>The object.</returns>
	/// <param name="prefab">Prefab.</param>
	/// <param name="parent">Parent.</param>
	/// <param name="isVisible">If set to <c>true</c> is visible.</param>
	public static GameObject initObject(GameObject prefab, Transform parent, bool isVisible) {
		GameObject result = null;
		result = UnityEngine.Object.Instantiate(prefab) as GameObject;
		result.transform.parent = parent.transform;
		// Places the child at the parent's origin with no extra rotation in the parent's local space.
		result.transform.localPosition = Vector3.zero;
		result.transform.localRotation = Quaternion.identity;
		// Scale is forced to one because reparenting keeps world scale, which under a scaled UI
		// root would shrink or grow the object.
		result.transform.localScale = new Vector3 (1f,1f,1f);
		
		result.SetActive(isVisible);
		
		return result;
	}
	
	/// <summary>
	/// 初始化多个对象.
	/// </summary>
	/// <returns>The arry object.</returns>
	/// <param name="prefab">Prefab.</param>
	/// <param name="parents">Parent.</param>
	/// <param name="size">Size.</param>
	/// <param name="isVisible">If set to <c>true</c> is visible.</param>
	public static GameObject[] initObjects( GameObject prefab, Transform parents, int size, bool isVisible) {
		GameObject[] result = new GameObject[size];
		
		// The byte counter wraps at 255, so a size above 255 never ends the loop; size must stay
		// at or below 255.
		for (byte i = 0; i< size; i++) {
			result [i] = UnityEngine.Object.Instantiate(prefab) as GameObject;
			result [i].transform.parent = parents;
			result [i].transform.localPosition = parents.localPosition;
			result [i].transform.localRotation = parents.localRotation;
			result [i].transform.localScale = new Vector3(1f, 1f, 1f);
		}
		// Parents must carry a UIGrid, and it is repositioned only after every child exists, so
		// one layout pass covers them all.
		parents.gameObject.GetComponent<UIGrid>().Reposition();
		return result;
	}
	#endregion
}
