// Stand-in for iTween (tweening plug-in): each tween is an iTween component on the moved object, run by the engine's frame loop and removed when done.
using System;
using System.Collections;
using static PluginOptions;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
	/// <summary>
	/// This stub has only six ease types, while iTween offers many more (quad, sine, bounce,
	/// elastic and others). A name outside these six makes Enum.Parse in ToEase throw here.
	/// </summary>
	public enum EaseType
	{
		linear,
		easeInBack,
		easeOutBack,
		easeInOutBack,
		easeOutCubic,
		easeOutExpo
	}

	static readonly List<iTween> running = new List<iTween>();

	float time;
	float delay;
	float passed;
	bool started;
	bool stopped;
	EaseType ease;
	Hashtable args;
	Action begin;
	Action<float> apply;
	Action finish;

	static iTween()
	{
		Engine.RegisterFrameSystem(UpdateAll);
	}

	// Keys read: "position"/"rotation"/"scale" (Vector3 or Transform), "time" (default 1), "delay", "easetype" (EaseType or its name,
	// default easeOutExpo), "islocal", "from", "to" (floats), "onupdate" (+"onupdatetarget"), "oncomplete" (+"oncompletetarget", "oncompleteparams").
	// Keys are matched ignoring case.

	public static void MoveTo(GameObject target, Hashtable args)
	{
		Transform tr = target.transform;
		bool local = GetBool(args, "islocal");
		object value = Get(args, "position");
		Vector3 to = value is Transform ? (local ? ((Transform)value).localPosition : ((Transform)value).position) : ToVector3(value);
		Vector3 from = Vector3.zero;
		Launch(target, args,
			delegate { from = local ? tr.localPosition : tr.position; },
			delegate(float r) { SetPosition(tr, local, from + (to - from) * r); },
			delegate { SetPosition(tr, local, to); });
	}

	public static void RotateTo(GameObject target, Hashtable args)
	{
		Transform tr = target.transform;
		bool local = GetBool(args, "islocal");
		object value = Get(args, "rotation");
		Vector3 to = value is Transform ? (local ? ((Transform)value).localEulerAngles : ((Transform)value).eulerAngles) : ToVector3(value);
		Vector3 from = Vector3.zero;
		Launch(target, args,
			delegate { from = local ? tr.localEulerAngles : tr.eulerAngles; },
			delegate(float r)
			{
				Vector3 e = new Vector3(
					from.x + PluginEasing.DeltaAngle(from.x, to.x) * r,
					from.y + PluginEasing.DeltaAngle(from.y, to.y) * r,
					from.z + PluginEasing.DeltaAngle(from.z, to.z) * r);
				SetEuler(tr, local, e);
			},
			delegate { SetEuler(tr, local, to); });
	}

	public static void ScaleTo(GameObject target, Hashtable args)
	{
		Transform tr = target.transform;
		object value = Get(args, "scale");
		Vector3 to = value is Transform ? ((Transform)value).localScale : ToVector3(value);
		Vector3 from = Vector3.zero;
		Launch(target, args,
			delegate { from = tr.localScale; },
			delegate(float r) { tr.localScale = from + (to - from) * r; },
			delegate { tr.localScale = to; });
	}

	// Sends "onupdate" with the value every frame to "onupdatetarget" (else the target).
	public static void ValueTo(GameObject target, Hashtable args)
	{
		// With "onupdate", "from" or "to" missing, this stub still runs, using 0 for an absent
		// bound and sending nothing without "onupdate". iTween instead logs an error and starts no
		// tween.
		float from = GetFloat(args, "from", 0f);
		float to = GetFloat(args, "to", 0f);
		string method = Get(args, "onupdate") as string;
		GameObject receiver = ToGameObject(Get(args, "onupdatetarget"));
		if (receiver == null)
		{
			receiver = target;
		}
		Launch(target, args,
			null,
			delegate(float r) { SendUpdate(receiver, method, from + (to - from) * r); },
			delegate { SendUpdate(receiver, method, to); });
	}

	// Ends every tween on the object at once (no oncomplete).
	public static void Stop(GameObject target)
	{
		foreach (iTween tween in target.GetComponents<iTween>())
		{
			tween.stopped = true;
			Destroy(tween);
		}
	}

	/// <summary>
	/// This stub ignores "speed", "looptype", "onstart" and "ignoretimescale", which iTween
	/// honours. Each tween here runs once over "time" in frame time.
	/// </summary>
	static void Launch(GameObject target, Hashtable args, Action begin, Action<float> apply, Action finish)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.args = args;
		tween.time = GetFloat(args, "time", 1f);
		tween.delay = GetFloat(args, "delay", 0f);
		tween.ease = ToEase(Get(args, "easetype"));
		tween.begin = begin;
		tween.apply = apply;
		tween.finish = finish;
		running.Add(tween);
	}

	static void UpdateAll(float dt)
	{
		foreach (iTween tween in running.ToArray())
		{
			if (tween == null || tween.stopped)
			{
				running.Remove(tween);
				continue;
			}
			if (tween.enabled && tween.gameObject.activeInHierarchy)
			{
				tween.Step(dt);
			}
		}
	}

	void Step(float dt)
	{
		passed += dt;
		if (!started)
		{
			if (passed < delay)
			{
				return;
			}
			passed -= delay;
			started = true;
			if (begin != null)
			{
				begin();
			}
		}
		if (passed < time)
		{
			apply(Ease(passed / time));
			return;
		}
		stopped = true;
		running.Remove(this);
		finish();
		Destroy(this);
		string method = Get(args, "oncomplete") as string;
		if (string.IsNullOrEmpty(method))
		{
			return;
		}
		GameObject receiver = ToGameObject(Get(args, "oncompletetarget"));
		if (receiver == null)
		{
			receiver = gameObject;
		}
		object param = Get(args, "oncompleteparams");
		if (param != null)
		{
			receiver.SendMessage(method, param);
		}
		else
		{
			receiver.SendMessage(method);
		}
	}

	float Ease(float r)
	{
		switch (ease)
		{
			case EaseType.easeInBack: return PluginEasing.InBack(r);
			case EaseType.easeOutBack: return PluginEasing.OutBack(r);
			case EaseType.easeInOutBack: return PluginEasing.InOutBack(r);
			case EaseType.easeOutCubic: return PluginEasing.OutCubic(r);
			case EaseType.easeOutExpo: return PluginEasing.OutExpo(r);
			default: return r;
		}
	}

	static void SendUpdate(GameObject receiver, string method, float value)
	{
		if (!string.IsNullOrEmpty(method) && receiver != null)
		{
			receiver.SendMessage(method, value);
		}
	}

	static void SetPosition(Transform tr, bool local, Vector3 p)
	{
		if (local)
		{
			tr.localPosition = p;
		}
		else
		{
			tr.position = p;
		}
	}

	static void SetEuler(Transform tr, bool local, Vector3 e)
	{
		if (local)
		{
			tr.localEulerAngles = e;
		}
		else
		{
			tr.eulerAngles = e;
		}
	}

	static EaseType ToEase(object value)
	{
		if (value is EaseType)
		{
			return (EaseType)value;
		}
		if (value is string)
		{
			return (EaseType)Enum.Parse(typeof(EaseType), (string)value, true);
		}
		return EaseType.easeOutExpo;
	}

	static Vector3 ToVector3(object value)
	{
		return value is Vector3 ? (Vector3)value : Vector3.zero;
	}

	static GameObject ToGameObject(object value)
	{
		if (value is Component)
		{
			return ((Component)value).gameObject;
		}
		return value as GameObject;
	}
}
