// Stand-in for NGUI's Localization (not the real library): the chosen language, kept statically,
// and the languages of the "Localization" table in Resources (its first row: KEY, then one column
// per language), if the game has one.
using System.Linq;
using UnityEngine;

static public class Localization
{
	static string[] mLanguages;
	static bool mLoaded;

	static public string language = "English";

	/// <summary>The languages the table offers; null when there is no table.</summary>
	static public string[] knownLanguages
	{
		get
		{
			if (!mLoaded)
			{
				mLoaded = true;
				TextAsset table = Resources.Load("Localization", typeof(TextAsset)) as TextAsset;
				if (table != null)
				{
					string[] columns = table.text.Split('\n')[0].Split(',');
					if (columns.Length > 1)
						mLanguages = columns.Skip(1).Select(c => c.Trim()).ToArray();
				}
			}
			return mLanguages;
		}
	}
}
