using UnityEngine;

/// <summary>
/// Attach to a button to allow the user to select the language used.
/// </summary>

[RequireComponent(typeof(UIPopupList))]
[AddComponentMenu("NGUI/Interaction/Language Selection")]
public class LanguageSelection : MonoBehaviour
{
	private UIPopupList mList;

	void Start ()
	{
		mList = GetComponent<UIPopupList>();

		// Popup items are replaced only when the language list is known. Otherwise the items
		// already on the popup stay.
		if (Localization.knownLanguages != null)
		{
			mList.items.Clear();

			for (int i = 0, imax = Localization.knownLanguages.Length; i < imax; ++i)
			{
				mList.items.Add(Localization.knownLanguages[i]);
			}

			mList.value = Localization.language;
		}

		EventDelegate.Add(mList.onChange, OnChange);
	}
	
	void OnChange ()
	{
		// UIPopupList.current is the popup that raised this change.
		Localization.language = UIPopupList.current.value;
	}
}
