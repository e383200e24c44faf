// Stand-in for the iTween plug-in: only the members the game calls, tweening in Update.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {
	public enum EaseType { easeInQuad, linear, spring, easeInBack, easeOutElastic }
	public enum LoopType { none, loop, pingPong }

	public bool isRunning;
	string type;
	Hashtable args;
	float time, delay, percentage;
	EaseType ease;
	LoopType loopType;
	bool waiting, begun, reverse;
	Vector3 from, to, last;
	AudioSource audioSource;

	public static Hashtable Hash(params object[] args) {
		Hashtable h = new Hashtable();
		// An odd last argument is dropped here; iTween.Hash logs an error and returns null for an
		// odd count.
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, "move"); }
	public static void RotateAdd(GameObject target, Hashtable args) { Launch(target, args, "rotateadd"); }
	public static void AudioTo(GameObject target, Hashtable args) { Launch(target, args, "audio"); }

	public static void MoveFrom(GameObject target, Hashtable args) {
		Vector3 current = target.transform.position;
		target.transform.position = Values(args, "position", current);
		args["position"] = current;
		Launch(target, args, "move");
	}

	public static void ScaleFrom(GameObject target, Hashtable args) {
		Vector3 current = target.transform.localScale;
		target.transform.localScale = Values(args, "scale", current);
		args["scale"] = current;
		Launch(target, args, "scale");
	}

	public static void Stop(GameObject target) {
		foreach (iTween t in target.GetComponents<iTween>()) {
			t.isRunning = t.waiting = false;
			Destroy(t);
		}
	}

	// The game's addition: a tween whose delay (first or between loops) was cut by hiding its object never starts again by itself.
	public bool NeedToRestart() { return waiting; }

	static void Launch(GameObject target, Hashtable args, string type) {
		iTween t = target.AddComponent<iTween>();
		t.type = type;
		// Only time, delay, easetype, looptype and the value keys of each tween type are read;
		// unlike in iTween, oncomplete and other callbacks, speed, islocal and ignoretimescale
		// have no effect.
		t.args = args;
		t.time = Number(args, "time", 1f);
		t.delay = Number(args, "delay", 0f);
		object e = args["easetype"];
		// With no easetype the stub eases linearly; iTween defaults to easeOutExpo, which this
		// enum lacks.
		t.ease = e == null ? EaseType.linear : e is string ? (EaseType)Enum.Parse(typeof(EaseType), (string)e) : (EaseType)e;
		if (args["looptype"] is LoopType) t.loopType = (LoopType)args["looptype"];
	}

	static float Number(Hashtable args, string key, float value) {
		return args[key] == null ? value : Convert.ToSingle(args[key]);
	}

	static Vector3 Values(Hashtable args, string key, Vector3 v) {
		if (args[key] is Vector3) return (Vector3)args[key];
		return new Vector3(Number(args, "x", v.x), Number(args, "y", v.y), Number(args, "z", v.z));
	}

	void Start() { StartCoroutine(Wait()); }

	IEnumerator Wait() {
		waiting = true;
		if (delay > 0f) yield return new WaitForSeconds(delay);
		if (waiting) isRunning = true;
	}

	void Begin() {
		begun = true;
		foreach (iTween t in GetComponents<iTween>())
			if (t != this && t.isRunning && t.type == type) Destroy(t);
		switch (type) {
			case "move": from = transform.position; to = Values(args, "position", from); break;
			case "scale": from = transform.localScale; to = Values(args, "scale", from); break;
			case "rotateadd": from = last = Vector3.zero; to = Values(args, "amount", from); break;
			case "audio":
				audioSource = args["audiosource"] as AudioSource ?? GetComponent<AudioSource>();
				from = new Vector3(audioSource.volume, 0f, 0f);
				to = new Vector3(Number(args, "volume", from.x), 0f, 0f);
				break;
		}
	}

	void Update() {
		if (!isRunning) return;
		waiting = false;
		if (!begun) Begin();
		percentage = Mathf.Min(1f, percentage + Time.deltaTime / time);
		Apply();
		if (percentage < 1f) return;
		isRunning = false;
		if (loopType == LoopType.none) { Destroy(this); return; }
		if (loopType == LoopType.pingPong) reverse = !reverse;
		percentage = 0f;
		if (loopType == LoopType.loop) Apply();
		StartCoroutine(Wait());
	}

	void Apply() {
		Vector3 v = from + (to - from) * Ease(reverse ? 1f - percentage : percentage);
		switch (type) {
			case "move": transform.position = v; break;
			case "scale": transform.localScale = v; break;
			case "rotateadd": transform.Rotate(v - last); last = v; break;
			case "audio": audioSource.volume = v.x; break;
		}
	}

	float Ease(float t) {
		switch (ease) {
			case EaseType.easeInQuad: return t * t;
			case EaseType.spring: return (Mathf.Sin(t * Mathf.PI * (0.2f + 2.5f * t * t * t)) * Mathf.Pow(1f - t, 2.2f) + t) * (1f + 1.2f * (1f - t));
			case EaseType.easeInBack: return t * t * (2.70158f * t - 1.70158f);
			case EaseType.easeOutElastic: return t == 0f || t == 1f ? t : Mathf.Pow(2f, -10f * t) * Mathf.Sin((t - 0.075f) * 2f * Mathf.PI / 0.3f) + 1f;
			default: return t;
		}
	}
}
