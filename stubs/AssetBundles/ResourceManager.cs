// Stand-in for the asset-bundle manager plug-in (ResourceManager, BundleAsset, eContentType): not
// rebuilt. The bundles are missing art: looking one up finds it with its Content already loaded as an
// empty AssetBundle, in which no asset is found (Load gives null). A new BundleAsset is handed out on
// each lookup, so a caller that unloads the content and sets it to null (RM_NameplateBattleManager)
// leaves no empty slot that would send the next LoadingGame to read a bundle file that is not there.
using System.IO;
using UnityEngine;

public enum eContentType
{
	AssetBundles
}

public class BundleAsset
{
	public AssetBundle Content;
	public bool LocalStreamingAsset;
	public string PathNameLocalStreamingAssets;
	public string PathNameLocal;
}

public static class ResourceManager
{
	public static object FindAsset(string name, eContentType type)
	{
		return new BundleAsset
		{
			Content = AssetBundle.CreateFromMemoryImmediate(new byte[0]),
			PathNameLocal = Path.Combine(Application.persistentDataPath, name)
		};
	}
}
