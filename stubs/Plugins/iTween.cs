// Stand-in for the iTween plug-in (tweening by components added to the target): Hash, ValueTo (a value from/to, int or
// float, sent each frame by SendMessage to "onupdate" after "delay", over "time" seconds) and ShakeRotation (shakes the
// target's rotation by up to x/y/z degrees, fading out over "time" after "delay", then puts the rotation back).
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	enum Kind { Value, ShakeRotation }

	Kind kind;
	float delay, time = 1f, elapsed;
	// ValueTo
	object from, to;
	string onUpdate;
	GameObject updateTarget;
	// ShakeRotation
	Vector3 amount;
	bool shaking;
	Quaternion restRotation;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable h = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}

	public static void ValueTo(GameObject target, Hashtable args)
	{
		iTween t = Begin(target, Kind.Value, args);
		t.from = args["from"];
		t.to = args["to"];
		t.onUpdate = args["onupdate"] as string;
		t.updateTarget = (args["onupdatetarget"] as GameObject) ?? target;
	}

	public static void ShakeRotation(GameObject target, Hashtable args)
	{
		iTween t = Begin(target, Kind.ShakeRotation, args);
		t.amount = new Vector3(Number(args["x"], 0f), Number(args["y"], 0f), Number(args["z"], 0f));
	}

	static iTween Begin(GameObject target, Kind kind, Hashtable args)
	{
		iTween t = target.AddComponent<iTween>();
		t.kind = kind;
		t.delay = Number(args["delay"], 0f);
		t.time = Number(args["time"], 1f);
		return t;
	}

	static float Number(object o, float fallback)
	{
		return o == null ? fallback : Convert.ToSingle(o);
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		if (elapsed < delay) return;
		float k = time <= 0f ? 1f : Mathf.Clamp01((elapsed - delay) / time);
		if (kind == Kind.Value) SendValue(k);
		else Shake(k);
		if (k >= 1f) Destroy(this);
	}

	void SendValue(float k)
	{
		if (string.IsNullOrEmpty(onUpdate) || updateTarget == null) return;
		object value;
		if (from is int && to is int) value = Mathf.RoundToInt(Mathf.Lerp((int)from, (int)to, k));
		else value = Mathf.Lerp(Number(from, 0f), Number(to, 0f), k);
		updateTarget.SendMessage(onUpdate, value);
	}

	void Shake(float k)
	{
		if (!shaking)
		{
			shaking = true;
			restRotation = transform.localRotation;
		}
		if (k >= 1f)
		{
			transform.localRotation = restRotation;
			return;
		}
		float fade = 1f - k;
		Vector3 e = new Vector3(UnityEngine.Random.Range(-amount.x, amount.x), UnityEngine.Random.Range(-amount.y, amount.y),
			UnityEngine.Random.Range(-amount.z, amount.z)) * fade;
		transform.localRotation = restRotation * Quaternion.Euler(e);
	}
}
