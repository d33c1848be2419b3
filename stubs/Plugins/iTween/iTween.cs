// Stand-in for the iTween tweening library: MoveTo/ScaleTo/RotateTo as a component on the target
// that moves the transform over game time in Update and sends the "onupdate"/"oncomplete" messages.
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// One running tween. Keys of the argument table are read without regard to case ("onCompleteTarget"
/// is "oncompletetarget"); a new tween of the same kind on a target stops the one already there.
/// </summary>
public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		linear,
		easeInOutQuint
	}

	string type;
	Hashtable args;
	float time = 1f;
	float delay;
	float elapsed;
	bool isLocal;
	bool running;
	bool started;
	EaseType easeType = EaseType.linear;
	Vector3 from;
	Vector3 to;

	/// <summary>Builds the argument table from alternating keys and values.</summary>
	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable(args.Length / 2);
		for (int i = 0; i + 1 < args.Length; i += 2)
			table[args[i]] = args[i + 1];
		return table;
	}

	/// <summary>Moves to "position", or to "x"/"y"/"z" (others stay), local when "islocal".</summary>
	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, "move", args); }

	/// <summary>Scales to "scale", or to "x"/"y"/"z" (others stay).</summary>
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, "scale", args); }

	/// <summary>Rotates to the Euler angles "rotation", or to "x"/"y"/"z", the short way round.</summary>
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, "rotate", args); }

	static void Launch(GameObject target, string type, Hashtable args)
	{
		foreach (iTween old in target.GetComponents<iTween>())
		{
			if (old.type == type)
			{
				old.running = false;
				Destroy(old);
			}
		}

		Hashtable clean = new Hashtable();
		foreach (DictionaryEntry entry in args)
			clean[entry.Key.ToString().ToLower()] = entry.Value;

		iTween tween = target.AddComponent<iTween>();
		tween.type = type;
		tween.args = clean;
		if (clean.Contains("time")) tween.time = Convert.ToSingle(clean["time"]);
		if (clean.Contains("delay")) tween.delay = Convert.ToSingle(clean["delay"]);
		if (clean.Contains("islocal")) tween.isLocal = (bool)clean["islocal"];
		if (clean.Contains("easetype")) tween.easeType = (EaseType)clean["easetype"];
		tween.running = true;
	}

	void Update()
	{
		if (!running)
			return;
		elapsed += Time.deltaTime;
		if (elapsed < delay)
			return;
		if (!started)
		{
			started = true;
			Begin();
		}

		float percent = time <= 0f ? 1f : Math.Min(1f, (elapsed - delay) / time);
		Apply(from + (to - from) * Ease(percent));
		Callback("onupdate");

		if (percent >= 1f)
		{
			running = false;
			Destroy(this);
			Callback("oncomplete");
		}
	}

	/// <summary>Reads the start value and the end value once the delay has passed.</summary>
	void Begin()
	{
		from = Current();
		to = (Vector3)(args[type == "move" ? "position" : type == "scale" ? "scale" : "rotation"] ?? from);
		if (args.Contains("x")) to.x = Convert.ToSingle(args["x"]);
		if (args.Contains("y")) to.y = Convert.ToSingle(args["y"]);
		if (args.Contains("z")) to.z = Convert.ToSingle(args["z"]);
		if (type == "rotate")
			to = new Vector3(Shortest(from.x, to.x), Shortest(from.y, to.y), Shortest(from.z, to.z));
	}

	static float Shortest(float from, float to)
	{
		float d = ((to - from) % 360f + 540f) % 360f - 180f;
		return from + d;
	}

	Vector3 Current()
	{
		switch (type)
		{
		case "move": return isLocal ? transform.localPosition : transform.position;
		case "scale": return transform.localScale;
		default: return isLocal ? transform.localEulerAngles : transform.eulerAngles;
		}
	}

	void Apply(Vector3 value)
	{
		switch (type)
		{
		case "move":
			if (isLocal) transform.localPosition = value;
			else transform.position = value;
			break;
		case "scale":
			transform.localScale = value;
			break;
		default:
			if (isLocal) transform.localEulerAngles = value;
			else transform.eulerAngles = value;
			break;
		}
	}

	float Ease(float t)
	{
		if (easeType == EaseType.easeInOutQuint)
			return t < 0.5f ? 16f * t * t * t * t * t : 1f - (float)Math.Pow(-2f * t + 2f, 5) / 2f;
		return t;
	}

	/// <summary>Sends the named message (with its "...params" value) to "...target", or to this object.</summary>
	void Callback(string name)
	{
		string method = args[name] as string;
		if (method == null)
			return;
		GameObject receiver = (args[name + "target"] as GameObject) ?? gameObject;
		receiver.SendMessage(method, args[name + "params"], SendMessageOptions.DontRequireReceiver);
	}
}
