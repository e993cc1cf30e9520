// Stand-in for Unity's engine (UnityEngine.Resources): loads TextAssets from the Resources folder beside the program.
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly string[] textExtensions = { ".json", ".txt", ".bytes", "" };

		/// <summary>The Resources folder beside the program.</summary>
		public static string root = Path.Combine(System.AppContext.BaseDirectory, "Resources");

		public static Object Load(string path)
		{
			foreach (string ext in textExtensions)
			{
				string file = Path.Combine(root, path + ext);
				if (File.Exists(file))
					return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
			}
			return null;
		}
	}
}
