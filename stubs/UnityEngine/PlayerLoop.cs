// Stand-in for Unity's engine: the scene's live objects and the frame loop that the start drives.
// Each frame: Start for new scripts, FixedUpdate, the physics step, Update, due Invokes, coroutines,
// LateUpdate, then the destroys and the scene load asked for during the frame.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	internal static class Scene
	{
		internal static readonly List<GameObject> roots = new List<GameObject>();

		internal static IEnumerable<GameObject> AllObjects()
		{
			foreach (GameObject root in roots.ToArray())
				foreach (Transform t in root.transform.SelfAndDescendants())
					if (!t.gameObject.destroyed)
						yield return t.gameObject;
		}
	}

	/// <summary>Not Unity's own API: the frame loop and scene loading that the start drives.</summary>
	public static class PlayerLoop
	{
		internal class Invocation
		{
			internal string method;
			internal float due;
			internal float rate;
		}

		class PendingDestroy
		{
			internal Object target;
			internal float at;
		}

		static readonly List<PendingDestroy> destroyQueue = new List<PendingDestroy>();
		static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
		static readonly List<Action> posted = new List<Action>();
		static string pendingScene;
		static AsyncOperation pendingOperation;

		/// <summary>The scene builders: what each scene that the code loads by name holds.</summary>
		public static void RegisterScene(string name, Action builder)
		{
			sceneBuilders[name] = builder;
		}

		/// <summary>Destroys every object and resets time, input and scenes (a fresh start).</summary>
		public static void Reset()
		{
			foreach (GameObject go in Scene.roots.ToArray())
				DestroyNow(go);
			Scene.roots.Clear();
			destroyQueue.Clear();
			lock (posted)
				posted.Clear();
			pendingScene = null;
			pendingOperation = null;
			Application.loadedLevelName = "";
			Application.quitRequested = false;
			Time.Reset();
			Input.Reset();
			Physics.Reset();
		}

		public static void RunFrames(int count)
		{
			for (int i = 0; i < count; i++)
				RunFrame();
		}

		/// <summary>Runs an action in the next frame, after its Starts (a touch, or a message from another thread or device).</summary>
		public static void Post(Action action)
		{
			lock (posted)
				posted.Add(action);
		}

		public static void RunFrame()
		{
			if (WWW.inFlight > 0)
				System.Threading.Thread.Sleep(10);
			Time.Advance();
			List<MonoBehaviour> scripts = LiveScripts().ToList();
			foreach (MonoBehaviour mb in scripts)
				if (!mb.started && Runs(mb))
				{
					mb.started = true;
					Messages.Send(mb, "Start");
				}
			// Input and messages from the device come after the Starts, as in Unity.
			Action[] actions;
			lock (posted)
			{
				actions = posted.ToArray();
				posted.Clear();
			}
			foreach (Action action in actions)
				action();
			// FixedUpdate runs exactly once per frame here. The physics step that follows uses the
			// frame's Time.deltaTime. In Unity, FixedUpdate and physics may run zero or several
			// times per frame, each time with the fixed timestep.
			foreach (MonoBehaviour mb in scripts)
				if (Runs(mb))
					Messages.Send(mb, "FixedUpdate");
			Physics.Simulate(Time.deltaTime);
			foreach (MonoBehaviour mb in scripts)
				if (Runs(mb) && mb.started)
					Messages.Send(mb, "Update");
			foreach (MonoBehaviour mb in scripts)
				if (!mb.destroyed)
					RunInvokes(mb);
			foreach (MonoBehaviour mb in scripts)
				if (!mb.destroyed && mb.gameObject.activeInHierarchy)
					RunCoroutines(mb, false);
			foreach (MonoBehaviour mb in scripts)
				if (Runs(mb) && mb.started)
					Messages.Send(mb, "LateUpdate");
			foreach (MonoBehaviour mb in scripts)
				if (!mb.destroyed && mb.gameObject.activeInHierarchy)
					RunCoroutines(mb, true);
			EndOfFrame();
			Input.EndFrame();
		}

		static bool Runs(MonoBehaviour mb)
		{
			return !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy;
		}

		static IEnumerable<MonoBehaviour> LiveScripts()
		{
			foreach (GameObject go in Scene.AllObjects())
				foreach (Component c in go.components.ToArray())
					if (c is MonoBehaviour mb && !mb.destroyed && mb.awoken)
						yield return mb;
		}

		static void RunInvokes(MonoBehaviour mb)
		{
			foreach (Invocation inv in mb.invocations.ToArray())
			{
				if (Time.time < inv.due || !mb.invocations.Contains(inv))
					continue;
				if (inv.rate > 0)
					inv.due += inv.rate;
				else
					mb.invocations.Remove(inv);
				Messages.Send(mb, inv.method);
			}
		}

		static void RunCoroutines(MonoBehaviour mb, bool endOfFrame)
		{
			foreach (Coroutine co in mb.coroutines.ToArray())
				if (!co.finished && co.Ready(endOfFrame))
					co.Step();
		}

		static void EndOfFrame()
		{
			foreach (PendingDestroy d in destroyQueue.ToArray())
				if (d.at <= Time.time)
				{
					destroyQueue.Remove(d);
					if (!d.target.destroyed)
						DestroyNow(d.target);
				}
			if (pendingScene != null)
			{
				string scene = pendingScene;
				AsyncOperation op = pendingOperation;
				pendingScene = null;
				pendingOperation = null;
				LoadScene(scene);
				if (op != null)
					op.Done();
			}
		}

		static void LoadScene(string scene)
		{
			// This stub destroys the current roots before it checks whether the scene name is
			// registered. An unknown name therefore still empties the scene, unlike Unity, which
			// logs an error and keeps the current scene.
			foreach (GameObject root in Scene.roots.ToArray())
				if (!root.dontDestroyOnLoad)
					DestroyNow(root);
			Application.loadedLevelName = scene;
			Time.LevelLoaded();
			if (sceneBuilders.TryGetValue(scene, out Action builder))
				builder();
			else
				Debug.LogError("Level '" + scene + "' couldn't be loaded: no scene of that name is registered");
			foreach (GameObject go in Scene.AllObjects().ToList())
				foreach (Component c in go.components.ToArray())
					if (c is MonoBehaviour mb && !mb.destroyed && go.activeInHierarchy)
						Messages.Send(mb, "OnLevelWasLoaded", 0);
		}

		internal static void RequestLoad(string scene, AsyncOperation operation)
		{
			pendingScene = scene;
			pendingOperation = operation;
		}

		// ---- lifecycle ----

		internal static void Added(Component c)
		{
			if (c is MonoBehaviour mb && c.gameObject.InScene && c.gameObject.activeInHierarchy)
				Wake(mb);
		}

		static void Wake(MonoBehaviour mb)
		{
			if (!mb.awoken)
			{
				mb.awoken = true;
				Messages.Send(mb, "Awake");
			}
			if (mb.enabled && !mb.destroyed)
				Messages.Send(mb, "OnEnable");
		}

		internal static void ActiveChanged(GameObject go, bool active)
		{
			if (!go.InScene)
				return;
			foreach (Transform t in go.transform.SelfAndDescendants().ToList())
			{
				if (!ActiveBelow(t, go.transform))
					continue;
				foreach (Component c in t.gameObject.components.ToArray())
				{
					if (!(c is MonoBehaviour mb) || mb.destroyed)
						continue;
					if (active)
						Wake(mb);
					else
					{
						mb.StopAllCoroutines();
						if (mb.enabled && mb.awoken)
							Messages.Send(mb, "OnDisable");
					}
				}
			}
		}

		/// <summary>Whether t and its parents up to (not including) top are active themselves.</summary>
		static bool ActiveBelow(Transform t, Transform top)
		{
			for (; t != top; t = t.parent)
				if (!t.gameObject.activeSelf)
					return false;
			return true;
		}

		internal static void EnabledChanged(Behaviour b, bool enabled)
		{
			if (!(b is MonoBehaviour mb) || !b.gameObject.InScene || !b.gameObject.activeInHierarchy)
				return;
			if (enabled)
				Wake(mb);
			else if (mb.awoken)
				Messages.Send(mb, "OnDisable");
		}

		internal static void ScheduleDestroy(Object obj, float t)
		{
			destroyQueue.Add(new PendingDestroy { target = obj, at = Time.time + t });
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj is GameObject go)
			{
				foreach (Transform t in go.transform.SelfAndDescendants().Reverse().ToList())
				{
					foreach (Component c in t.gameObject.components.ToArray())
						DestroyComponent(c);
					t.gameObject.destroyed = true;
				}
				Transform parent = go.transform.parent;
				if (parent != null)
					parent.children.Remove(go.transform);
				Scene.roots.Remove(go);
			}
			else if (obj is Transform tr)
				DestroyNow(tr.gameObject);
			else if (obj is Component c)
			{
				DestroyComponent(c);
				c.gameObject.components.Remove(c);
			}
			else
				obj.destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			if (c.destroyed)
				return;
			if (c is MonoBehaviour mb && mb.awoken && c.gameObject.InScene)
			{
				if (mb.enabled && c.gameObject.activeInHierarchy)
					Messages.Send(mb, "OnDisable");
				Messages.Send(mb, "OnDestroy");
				mb.StopAllCoroutines();
				mb.CancelInvoke();
			}
			c.destroyed = true;
		}
	}
}
