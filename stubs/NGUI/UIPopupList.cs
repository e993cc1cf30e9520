// Stand-in for NGUI's UIPopupList (not the real library): a drop-down list that keeps its items
// and the chosen one; choosing runs the onChange list with UIPopupList.current set. One that
// starts with items and none chosen chooses its first.
using System.Collections.Generic;
using UnityEngine;

public class UIPopupList : MonoBehaviour
{
	static public UIPopupList current;

	public List<string> items = new List<string>();
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] string mSelectedItem;

	public string value
	{
		get { return mSelectedItem; }
		set
		{
			mSelectedItem = value;
			if (mSelectedItem == null || current == this)
				return;
			UIPopupList old = current;
			current = this;
			EventDelegate.Execute(onChange);
			current = old;
		}
	}

	void Start()
	{
		if (string.IsNullOrEmpty(mSelectedItem) && items.Count > 0)
			value = items[0];
	}

	public void AddItem(string text)
	{
		items.Add(text);
	}
}
