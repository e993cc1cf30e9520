/*
 * Registers the atlases set in the inspector by name on Awake, so SetupSprite can put any sprite
 * on a named atlas.
 */
using UnityEngine;
using System.Collections.Generic;

public class RM_AtlasData : MonoBehaviour {

    public static RM_AtlasData instance;

    public UIAtlas[] uiAtlases;
    private Dictionary<string, UIAtlas> atlasDic;

    void Awake()
    {
        instance = this;

        atlasDic = new Dictionary<string, UIAtlas>();

        foreach (UIAtlas uiAtlas in uiAtlases)
        {
            atlasDic.Add(uiAtlas.name, uiAtlas);
        }
    }


    public static void SetupSprite(UISprite sprite,string atlasName,string spriteName)
    {
        // Needs Awake to have run. An unknown atlas name throws KeyNotFoundException.
        sprite.atlas = instance.atlasDic[atlasName];
        sprite.spriteName = spriteName;
    }
}
