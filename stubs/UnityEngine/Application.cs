// Stand-in for Unity's engine (UnityEngine.Application): scene loading through the builders the start
// registers (PlayerLoop.RegisterScene), the platform (Android, not the editor) and the data paths,
// which are settings (GAME_DATA_DIR, else a folder beside the program).
using System;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; } = "";
		public static bool isPlaying { get { return true; } }
		public static bool isEditor { get { return false; } }
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

		/// <summary>Not Unity's: set by Quit, read by the start to end its loop.</summary>
		public static bool quitRequested;

		/// <summary>Not Unity's: each URL handed to OpenURL, in order.</summary>
		public static readonly System.Collections.Generic.List<string> openedURLs = new System.Collections.Generic.List<string>();

		public static string persistentDataPath
		{
			get
			{
				string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
				if (string.IsNullOrEmpty(dir))
					dir = Path.Combine(AppContext.BaseDirectory, "PersistentData");
				Directory.CreateDirectory(dir);
				return dir;
			}
		}

		public static string dataPath
		{
			get { return AppContext.BaseDirectory.TrimEnd('/'); }
		}

		public static void LoadLevel(string name)
		{
			PlayerLoop.RequestLoad(name, null);
		}

		public static AsyncOperation LoadLevelAsync(string name)
		{
			var op = new AsyncOperation();
			PlayerLoop.RequestLoad(name, op);
			return op;
		}

		public static void Quit()
		{
			quitRequested = true;
		}

		public static void OpenURL(string url)
		{
			openedURLs.Add(url);
		}
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; private set; }
		public float progress { get { return isDone ? 1f : 0f; } }

		internal void Done()
		{
			isDone = true;
		}
	}
}
