// Stand-in for NGUI's UISprite and UIAtlas (not the real library): a sprite keeps its atlas and
// sprite name; atlases hold no art, so nothing is drawn.
using UnityEngine;

public class UISprite : UIWidget
{
	[SerializeField] UIAtlas mAtlas;
	[SerializeField] string mSpriteName;

	public UIAtlas atlas
	{
		get { return mAtlas; }
		set { mAtlas = value; }
	}

	public string spriteName
	{
		get { return mSpriteName; }
		set { mSpriteName = value; }
	}
}

public class UIAtlas : MonoBehaviour
{
}
