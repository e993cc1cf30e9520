// Stand-in for Unity's engine (UnityEngine.Resources): a TextAsset from Resources/<path> (.json, .txt,
// .bytes or no extension) beside the program; a prefab the start registered under the path; any
// other asset is missing art: a blank placeholder (an empty, inactive GameObject named after the path).
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly string[] textExtensions = { ".json", ".txt", ".bytes", "" };
		static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();

		/// <summary>The Resources folder beside the program.</summary>
		public static string root = Path.Combine(System.AppContext.BaseDirectory, "Resources");

		/// <summary>Not Unity's: an asset (a prefab made with GameObject.CreateAsset) that Load returns for the path.</summary>
		public static void Register(string path, Object asset)
		{
			registered[path] = asset;
		}

		public static Object Load(string path)
		{
			if (registered.TryGetValue(path, out Object asset))
				return asset;
			foreach (string ext in textExtensions)
			{
				string file = Path.Combine(root, path + ext);
				if (File.Exists(file))
					return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
			}
			GameObject placeholder = GameObject.CreateAsset(Path.GetFileName(path));
			placeholder.SetActive(false);
			return placeholder;
		}

		public static Object Load(string path, System.Type type)
		{
			Object asset = Load(path);
			return type.IsInstanceOfType(asset) ? asset : null;
		}

		public static T Load<T>(string path) where T : Object
		{
			return Load(path, typeof(T)) as T;
		}

		public static void UnloadAsset(Object assetToUnload)
		{
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			var op = new AsyncOperation();
			op.Done();
			return op;
		}
	}
}
