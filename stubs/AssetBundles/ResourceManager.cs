// Stand-in for the asset-bundle manager plug-in (ResourceManager, BundleAsset, eContentType): not
// rebuilt. The bundles are missing art: looking one up finds it with its Content already loaded as an
// AssetBundle that holds only the placeholders the start registered for it (Register); any other
// name is not found (Load gives null). A new BundleAsset is handed out on each lookup, so a caller
// that unloads the content and sets it to null (RM_NameplateBattleManager) leaves no empty slot that
// would send the next LoadingGame to read a bundle file that is not there.
using System.Collections.Generic;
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
	static readonly Dictionary<string, Dictionary<string, Object>> registered = new Dictionary<string, Dictionary<string, Object>>();

	/// <summary>Not the plug-in's: an asset (a placeholder prefab) that the named bundle holds.</summary>
	public static void Register(string bundle, string name, Object asset)
	{
		if (!registered.ContainsKey(bundle))
			registered[bundle] = new Dictionary<string, Object>();
		registered[bundle][name] = asset;
	}

	public static object FindAsset(string name, eContentType type)
	{
		AssetBundle content = AssetBundle.CreateFromMemoryImmediate(new byte[0]);
		if (registered.TryGetValue(name, out Dictionary<string, Object> assets))
			content.assets = new Dictionary<string, Object>(assets);
		return new BundleAsset
		{
			Content = content,
			PathNameLocal = Path.Combine(Application.persistentDataPath, name)
		};
	}
}
