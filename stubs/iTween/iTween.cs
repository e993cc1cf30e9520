// Stand-in for iTween (not the real library): nothing is animated in between. Each call adds an
// iTween component to the object that counts down the hash's "delay" plus "time" in Update (with
// Time.deltaTime, like the real one); then it sets the final position, scale, rotation or color,
// calls "onupdate" with the final value (ValueTo) and "oncomplete" (with "oncompleteparams") by
// name via SendMessage on "oncompletetarget" or else on the tweened object, and removes itself.
// The From variants put the object at the given value at once and tween back to where it was.
// A new tween of the same kind on an object replaces the running one, as in iTween.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	const float DefaultTime = 1f;

	string type;
	Hashtable args;
	float remaining;
	bool stopped;

	public static Hashtable Hash(params object[] args)
	{
		var table = new Hashtable(args.Length / 2);
		if (args.Length % 2 != 0)
		{
			Debug.LogError("Tween Error: Hash requires an even number of arguments!");
			return null;
		}
		for (int i = 0; i < args.Length - 1; i += 2)
			table.Add(args[i], args[i + 1]);
		return table;
	}

	// ---- the calls ----

	public static void MoveTo(GameObject target, Hashtable args)
	{
		Launch(target, args, "move");
	}

	public static void MoveFrom(GameObject target, Hashtable args)
	{
		args = CleanArgs(args);
		bool isLocal = args.Contains("islocal") && (bool)args["islocal"];
		Vector3 current = isLocal ? target.transform.localPosition : target.transform.position;
		Vector3 from = current;
		if (args["path"] is Vector3[] path && path.Length > 0)
			from = path[0];
		else if (args["position"] is Vector3 pos)
			from = pos;
		else if (args["position"] is Transform t)
			from = t.position;
		if (isLocal)
			target.transform.localPosition = from;
		else
			target.transform.position = from;
		args.Remove("path");
		args["position"] = current;
		Launch(target, args, "move");
	}

	public static void MoveBy(GameObject target, Vector3 amount, float time)
	{
		Launch(target, Hash("amount", amount, "time", time), "moveby");
	}

	public static void ScaleTo(GameObject target, Hashtable args)
	{
		Launch(target, args, "scale");
	}

	public static void ScaleFrom(GameObject target, Hashtable args)
	{
		args = CleanArgs(args);
		Vector3 current = target.transform.localScale;
		if (args["scale"] is Vector3 scale)
			target.transform.localScale = scale;
		else if (args["scale"] is Transform t)
			target.transform.localScale = t.localScale;
		args["scale"] = current;
		Launch(target, args, "scale");
	}

	public static void RotateTo(GameObject target, Vector3 rotation, float time)
	{
		Launch(target, Hash("rotation", rotation, "time", time), "rotate");
	}

	public static void ColorTo(GameObject target, Hashtable args)
	{
		Launch(target, args, "color");
	}

	public static void ValueTo(GameObject target, Hashtable args)
	{
		args = CleanArgs(args);
		if (!args.Contains("onupdate") || !args.Contains("from") || !args.Contains("to"))
		{
			Debug.LogError("iTween Error: ValueTo() requires an 'onupdate' callback function and a 'from' and 'to' property.");
			return;
		}
		Launch(target, args, "value");
	}

	/// <summary>Stops the tweens on the object; their callbacks are not called.</summary>
	public static void Stop(GameObject target)
	{
		foreach (iTween tween in target.GetComponents<iTween>())
			tween.Dispose();
	}

	/// <summary>Pauses every tween: their countdowns halt until Resume.</summary>
	public static void Pause()
	{
		foreach (iTween tween in FindObjectsOfType<iTween>())
			tween.enabled = false;
	}

	public static void Resume()
	{
		foreach (iTween tween in FindObjectsOfType<iTween>())
			tween.enabled = true;
	}

	// ---- the component ----

	static void Launch(GameObject target, Hashtable args, string type)
	{
		args = CleanArgs(args);
		foreach (iTween running in target.GetComponents<iTween>())
			if (running.type == type)
				running.Dispose();
		iTween tween = target.AddComponent<iTween>();
		tween.type = type;
		tween.args = args;
		tween.remaining = Float(args, "delay", 0f) + Float(args, "time", DefaultTime);
	}

	/// <summary>Lower-case keys and ints or doubles made floats, as iTween does.</summary>
	static Hashtable CleanArgs(Hashtable args)
	{
		var clean = new Hashtable(args.Count);
		foreach (DictionaryEntry item in args)
		{
			object value = item.Value;
			if (value is int i)
				value = (float)i;
			else if (value is double d)
				value = (float)d;
			clean[item.Key.ToString().ToLower()] = value;
		}
		return clean;
	}

	static float Float(Hashtable args, string key, float fallback)
	{
		return args[key] is float f ? f : fallback;
	}

	void Update()
	{
		if (stopped)
			return;
		if (args == null)
		{
			Dispose();
			return;
		}
		remaining -= Time.deltaTime;
		if (remaining > 0f)
			return;
		Dispose();
		ApplyFinalValue();
		if (type == "value")
			CallBack("onupdate", args["to"]);
		CallBack("oncomplete", args["oncompleteparams"]);
	}

	void ApplyFinalValue()
	{
		bool isLocal = args.Contains("islocal") && (bool)args["islocal"];
		Transform t = transform;
		switch (type)
		{
			case "move":
				if (args["position"] is Vector3 pos)
				{
					if (isLocal)
						t.localPosition = pos;
					else
						t.position = pos;
				}
				else if (args["position"] is Transform to)
					t.position = to.position;
				break;
			case "moveby":
				t.Translate((Vector3)args["amount"], Space.Self);
				break;
			case "scale":
				if (args["scale"] is Vector3 scale)
					t.localScale = scale;
				else if (args["scale"] is Transform st)
					t.localScale = st.localScale;
				break;
			case "rotate":
				if (isLocal)
					t.localEulerAngles = (Vector3)args["rotation"];
				else
					t.eulerAngles = (Vector3)args["rotation"];
				break;
			case "color":
				if (args["color"] is Color color)
					foreach (Renderer r in GetComponentsInChildren<Renderer>(true))
						r.material.color = color;
				break;
		}
	}

	/// <summary>Calls the named callback on its "...target" object, else on this one.</summary>
	void CallBack(string callbackType, object value)
	{
		if (!(args[callbackType] is string method))
			return;
		GameObject target = args[callbackType + "target"] as GameObject ?? gameObject;
		target.SendMessage(method, value, SendMessageOptions.DontRequireReceiver);
	}

	void Dispose()
	{
		stopped = true;
		Destroy(this);
	}
}
