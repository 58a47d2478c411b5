// Replacement for the iTween tweening library (not the library itself): a tween is a component on
// its target that moves, scales, rotates, fades or changes audio over the frames, then sends its
// oncomplete to oncompletetarget with oncompleteparams. Keys are matched ignoring case; loops repeat.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	/// <summary>
	/// Unlike iTween, easeInOutBounce, easeInElastic and easeInOutElastic are absent, so those
	/// names given as strings fall back to easeOutExpo in Launch.
	/// </summary>
	public enum EaseType { linear, easeInQuad, easeOutQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInOutCubic, easeInQuart, easeOutQuart, easeInOutQuart, easeInSine, easeOutSine, easeInOutSine, easeInExpo, easeOutExpo, easeInOutExpo, easeInBack, easeOutBack, easeInOutBack, easeInBounce, easeOutBounce, easeOutElastic, spring, punch }
	public enum LoopType { none, loop, pingPong }

	string kind;
	Hashtable args;
	float delay, duration, elapsed;
	bool running, forward = true, ignoreTimeScale, local;
	EaseType ease;
	LoopType loop;
	Vector3 from, to;
	float fromA, toA, fromV, toV;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable h = new Hashtable(StringComparer.OrdinalIgnoreCase);
		// A trailing key without a value is dropped silently, while iTween's Hash logs an error
		// and returns null for an odd argument count.
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i].ToString()] = args[i + 1];
		return h;
	}

	static Hashtable Keys(Hashtable h)
	{
		Hashtable n = new Hashtable(StringComparer.OrdinalIgnoreCase);
		foreach (DictionaryEntry e in h) n[e.Key.ToString()] = e.Value;
		return n;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, "move", args); }
	public static void MoveTo(GameObject target, Vector3 position, float time) { MoveTo(target, Hash("position", position, "time", time)); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, "scale", args); }
	public static void ScaleTo(GameObject target, Vector3 scale, float time) { ScaleTo(target, Hash("scale", scale, "time", time)); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, "rotate", args); }
	public static void FadeTo(GameObject target, Hashtable args) { Launch(target, "fade", args); }
	public static void AudioTo(GameObject target, Hashtable args) { Launch(target, "audio", args); }
	public static void ShakeRotation(GameObject target, Hashtable args) { Launch(target, "shake", args); }

	public static void Stop(GameObject target) { Stop(target, false); }
	public static void Stop(GameObject target, bool includeChildren)
	{
		if (target == null) return;
		foreach (iTween t in target.GetComponents<iTween>()) { t.enabled = false; Destroy(t); }
		if (includeChildren) foreach (Transform c in target.transform) Stop(c.gameObject, true);
	}

	static void Launch(GameObject target, string kind, Hashtable args)
	{
		if (target == null) return;
		iTween t = target.AddComponent<iTween>();
		t.kind = kind;
		t.args = Keys(args);
		t.duration = Float(t.args["time"], 1f);
		t.delay = Float(t.args["delay"], 0f);
		t.ease = Enum<EaseType>(t.args["easetype"], EaseType.easeOutExpo);
		t.loop = Enum<LoopType>(t.args["looptype"], LoopType.none);
		t.ignoreTimeScale = t.args["ignoretimescale"] is bool && (bool)t.args["ignoretimescale"];
		t.local = t.args["islocal"] is bool && (bool)t.args["islocal"];
		if (t.delay <= 0) t.Begin();
	}

	static float Float(object o, float d) { return o == null ? d : Convert.ToSingle(o); }
	static T Enum<T>(object o, T d) where T : struct
	{
		if (o is T) return (T)o;
		T r;
		return o != null && System.Enum.TryParse(o.ToString(), true, out r) ? r : d;
	}

	void Begin()
	{
		running = true;
		foreach (iTween other in GetComponents<iTween>())
			if (other != this && other.running && other.kind == kind) { other.running = false; other.enabled = false; Destroy(other); }
		Transform tr = transform;
		switch (kind)
		{
			case "move":
				from = local ? tr.localPosition : tr.position;
				to = Target("position", from);
				break;
			case "scale":
				from = tr.localScale;
				to = Target("scale", from);
				break;
			case "rotate":
				from = local ? tr.localEulerAngles : tr.eulerAngles;
				to = Target("rotation", from);
				for (int i = 0; i < 3; i++)
				{
					float d = (to[i] - from[i]) % 360f;
					if (d > 180f) d -= 360f; else if (d < -180f) d += 360f;
					to[i] = from[i] + d;
				}
				break;
			case "shake":
				from = tr.localEulerAngles;
				to = new Vector3(Float(args["x"], 0), Float(args["y"], 0), Float(args["z"], 0));
				break;
			case "fade":
				fromA = Alpha();
				toA = Float(args["alpha"], 0f);
				break;
			case "audio":
				AudioSource a = GetComponent<AudioSource>();
				fromA = a.volume; toA = Float(args["volume"], a.volume);
				fromV = a.pitch; toV = Float(args["pitch"], a.pitch);
				break;
		}
	}

	Vector3 Target(string key, Vector3 current)
	{
		object v = args[key];
		if (v is Vector3) return (Vector3)v;
		if (v is Transform) return ((Transform)v).position;
		Vector3 r = current;
		if (args["x"] != null) r.x = Float(args["x"], 0);
		if (args["y"] != null) r.y = Float(args["y"], 0);
		if (args["z"] != null) r.z = Float(args["z"], 0);
		return r;
	}

	float Alpha()
	{
		UIWidget w = GetComponent<UIWidget>();
		return w != null ? w.alpha : GetComponent<Renderer>().material.color.a;
	}

	void Update()
	{
		float dt = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		if (!running)
		{
			delay -= dt;
			if (delay > 1e-4f) return;
			Begin();
			return;
		}
		elapsed += dt;
		float p = duration <= 0 ? 1f : Mathf.Clamp01(elapsed / duration);
		Apply(forward ? p : 1f - p);
		if (p < 1f - 1e-4f) return;
		if (loop == LoopType.none)
		{
			running = false;
			enabled = false;
			Destroy(this);
		}
		else
		{
			elapsed = 0;
			if (loop == LoopType.pingPong) forward = !forward;
		}
		Complete();
	}

	void Apply(float p)
	{
		float e = Ease(ease, p);
		Transform tr = transform;
		switch (kind)
		{
			case "move":
				Vector3 v = Vector3.LerpUnclamped(from, to, e);
				if (local) tr.localPosition = v; else tr.position = v;
				break;
			case "scale":
				tr.localScale = Vector3.LerpUnclamped(from, to, e);
				break;
			case "rotate":
				Vector3 r = Vector3.LerpUnclamped(from, to, e);
				if (local) tr.localEulerAngles = r; else tr.eulerAngles = r;
				break;
			case "shake":
				float left = 1f - p;
				tr.localEulerAngles = p >= 1f ? from : from + new Vector3(to.x * UnityEngine.Random.Range(-1f, 1f), to.y * UnityEngine.Random.Range(-1f, 1f), to.z * UnityEngine.Random.Range(-1f, 1f)) * left;
				break;
			case "fade":
				float a = fromA + (toA - fromA) * e;
				foreach (UIWidget w in GetComponentsInChildren<UIWidget>()) w.alpha = a;
				Material m = GetComponent<Renderer>().material;
				m.color = new Color(m.color.r, m.color.g, m.color.b, a);
				break;
			case "audio":
				AudioSource s = GetComponent<AudioSource>();
				s.volume = fromA + (toA - fromA) * e;
				s.pitch = fromV + (toV - fromV) * e;
				break;
		}
	}

	void Complete()
	{
		object method = args["oncomplete"];
		if (method == null) return;
		GameObject target = args["oncompletetarget"] as GameObject ?? gameObject;
		object param = args["oncompleteparams"];
		if (param != null) target.SendMessage(method.ToString(), param, SendMessageOptions.DontRequireReceiver);
		else target.SendMessage(method.ToString(), SendMessageOptions.DontRequireReceiver);
	}

	static float Ease(EaseType t, float p)
	{
		const float s = 1.70158f;
		switch (t)
		{
			case EaseType.linear: return p;
			case EaseType.easeInQuad: return p * p;
			case EaseType.easeOutQuad: return 1 - (1 - p) * (1 - p);
			case EaseType.easeInOutQuad: return p < 0.5f ? 2 * p * p : 1 - 2 * (1 - p) * (1 - p);
			case EaseType.easeInCubic: return p * p * p;
			case EaseType.easeOutCubic: return 1 - Mathf.Pow(1 - p, 3);
			case EaseType.easeInOutCubic: return p < 0.5f ? 4 * p * p * p : 1 - 4 * Mathf.Pow(1 - p, 3);
			case EaseType.easeInQuart: return p * p * p * p;
			case EaseType.easeOutQuart: return 1 - Mathf.Pow(1 - p, 4);
			case EaseType.easeInOutQuart: return p < 0.5f ? 8 * Mathf.Pow(p, 4) : 1 - 8 * Mathf.Pow(1 - p, 4);
			case EaseType.easeInSine: return 1 - Mathf.Cos(p * Mathf.PI / 2);
			case EaseType.easeOutSine: return Mathf.Sin(p * Mathf.PI / 2);
			case EaseType.easeInOutSine: return (1 - Mathf.Cos(p * Mathf.PI)) / 2;
			case EaseType.easeInExpo: return p <= 0 ? 0 : Mathf.Pow(2, 10 * (p - 1));
			case EaseType.easeOutExpo: return p >= 1 ? 1 : 1 - Mathf.Pow(2, -10 * p);
			case EaseType.easeInOutExpo: return p < 0.5f ? Ease(EaseType.easeInExpo, p * 2) / 2 : 0.5f + Ease(EaseType.easeOutExpo, p * 2 - 1) / 2;
			case EaseType.easeInBack: return p * p * ((s + 1) * p - s);
			case EaseType.easeOutBack: return 1 + (p - 1) * (p - 1) * ((s + 1) * (p - 1) + s);
			case EaseType.easeInOutBack: return p < 0.5f ? Ease(EaseType.easeInBack, p * 2) / 2 : 0.5f + Ease(EaseType.easeOutBack, p * 2 - 1) / 2;
			case EaseType.easeOutBounce:
				if (p < 1 / 2.75f) return 7.5625f * p * p;
				if (p < 2 / 2.75f) { p -= 1.5f / 2.75f; return 7.5625f * p * p + 0.75f; }
				if (p < 2.5f / 2.75f) { p -= 2.25f / 2.75f; return 7.5625f * p * p + 0.9375f; }
				p -= 2.625f / 2.75f; return 7.5625f * p * p + 0.984375f;
			case EaseType.easeInBounce: return 1 - Ease(EaseType.easeOutBounce, 1 - p);
			case EaseType.easeOutElastic: return p <= 0 || p >= 1 ? p : Mathf.Pow(2, -10 * p) * Mathf.Sin((p * 10 - 0.75f) * 2 * Mathf.PI / 3) + 1;
			case EaseType.spring: return 1 - Mathf.Cos(p * Mathf.PI * 2.5f) * Mathf.Pow(1 - p, 2.2f);
			case EaseType.punch: return p >= 1 ? 0 : Mathf.Sin(p * Mathf.PI * 4) * (1 - p);
		}
		return p;
	}
}
