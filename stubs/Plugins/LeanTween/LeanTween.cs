// Stand-in for LeanTween (tweening plug-in): the old Hashtable API the game calls; tweens run on the engine's frame loop.
using System;
using System.Collections;
using static PluginOptions;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Each call stores a Tween holding begin, apply and finish actions. Update, run from the engine's
/// frame loop, waits out the delay and then runs begin once, so a tween starts from where the
/// object is at that moment rather than when it was queued. Each frame it then applies the eased
/// ratio of time passed. At the end it runs finish, which snaps the object to the exact target, and
/// then the completion callback. A tween whose object has been destroyed is dropped silently, and
/// its completion callback never runs. A pingPong tween never reaches that end and runs until it is
/// cancelled.
/// </summary>
public static class LeanTween
{
	// Options read from the Hashtable: "delay", "ease" (LeanTweenType or AnimationCurve), "loopType" (pingPong loops for ever),
	// "orientToPath" (path moves face along the path), "onComplete" (method name or Action), "onCompleteTarget", "onCompleteParam".
	class Tween
	{
		public int id;
		public GameObject target;
		public float time;
		public float delay;
		public float passed;
		public bool started;
		public bool paused;
		public bool removed;
		public bool pingPong;
		public LeanTweenType ease;
		public AnimationCurve curve;
		public object onComplete;
		public GameObject onCompleteTarget;
		public object onCompleteParam;
		public Action begin;
		public Action<float> apply;
		public Action finish;
	}

	static readonly List<Tween> tweens = new List<Tween>();
	static int lastId;

	static LeanTween()
	{
		Engine.RegisterFrameSystem(Update);
	}

	// ---- moves ----

	public static int move(GameObject gameObject, Vector3 to, float time)
	{
		return move(gameObject, to, time, null);
	}

	public static int move(GameObject gameObject, Vector3 to, float time, Hashtable optional)
	{
		Transform tr = gameObject.transform;
		Vector3 from = Vector3.zero;
		return Add(gameObject, time, optional,
			delegate { from = tr.position; },
			delegate(float r) { tr.position = from + (to - from) * r; },
			delegate { tr.position = to; });
	}

	public static int move(GameObject gameObject, Vector3[] to, float time)
	{
		return move(gameObject, to, time, null);
	}

	// Along a Bezier path (groups of 4 points: start, control 1, control 2, end).
	public static int move(GameObject gameObject, Vector3[] to, float time, Hashtable optional)
	{
		Transform tr = gameObject.transform;
		LTBezierPath path = new LTBezierPath((Vector3[])to.Clone());
		bool orient = GetBool(optional, "orientToPath");
		return Add(gameObject, time, optional,
			null,
			delegate(float r)
			{
				Vector3 position = path.point(r);
				tr.position = position;
				if (orient)
				{
					Vector3 ahead = path.point(r + 0.01f);
					if ((ahead - position).sqrMagnitude > 1e-8f)
					{
						tr.LookAt(ahead);
					}
				}
			},
			delegate { tr.position = path.point(1f); });
	}

	public static int moveLocal(GameObject gameObject, Vector3 to, float time)
	{
		return moveLocal(gameObject, to, time, null);
	}

	public static int moveLocal(GameObject gameObject, Vector3 to, float time, Hashtable optional)
	{
		Transform tr = gameObject.transform;
		Vector3 from = Vector3.zero;
		return Add(gameObject, time, optional,
			delegate { from = tr.localPosition; },
			delegate(float r) { tr.localPosition = from + (to - from) * r; },
			delegate { tr.localPosition = to; });
	}

	public static int moveLocalY(GameObject gameObject, float to, float time)
	{
		return moveLocalY(gameObject, to, time, null);
	}

	public static int moveLocalY(GameObject gameObject, float to, float time, Hashtable optional)
	{
		Transform tr = gameObject.transform;
		float from = 0f;
		return Add(gameObject, time, optional,
			delegate { from = tr.localPosition.y; },
			delegate(float r) { SetLocalY(tr, from + (to - from) * r); },
			delegate { SetLocalY(tr, to); });
	}

	static void SetLocalY(Transform tr, float y)
	{
		Vector3 p = tr.localPosition;
		p.y = y;
		tr.localPosition = p;
	}

	// ---- rotations (euler angles, each axis the short way round) ----

	public static int rotate(GameObject gameObject, Vector3 to, float time)
	{
		return rotate(gameObject, to, time, null);
	}

	public static int rotate(GameObject gameObject, Vector3 to, float time, Hashtable optional)
	{
		Transform tr = gameObject.transform;
		Vector3 from = Vector3.zero;
		return Add(gameObject, time, optional,
			delegate { from = tr.eulerAngles; },
			delegate(float r) { tr.eulerAngles = TurnEuler(from, to, r); },
			delegate { tr.eulerAngles = to; });
	}

	public static int rotateLocal(GameObject gameObject, Vector3 to, float time)
	{
		return rotateLocal(gameObject, to, time, null);
	}

	public static int rotateLocal(GameObject gameObject, Vector3 to, float time, Hashtable optional)
	{
		Transform tr = gameObject.transform;
		Vector3 from = Vector3.zero;
		return Add(gameObject, time, optional,
			delegate { from = tr.localEulerAngles; },
			delegate(float r) { tr.localEulerAngles = TurnEuler(from, to, r); },
			delegate { tr.localEulerAngles = to; });
	}

	public static int rotateX(GameObject gameObject, float to, float time)
	{
		return RotateAxis(gameObject, 0, to, time, null);
	}

	public static int rotateX(GameObject gameObject, float to, float time, Hashtable optional)
	{
		return RotateAxis(gameObject, 0, to, time, optional);
	}

	public static int rotateY(GameObject gameObject, float to, float time)
	{
		return RotateAxis(gameObject, 1, to, time, null);
	}

	public static int rotateY(GameObject gameObject, float to, float time, Hashtable optional)
	{
		return RotateAxis(gameObject, 1, to, time, optional);
	}

	public static int rotateZ(GameObject gameObject, float to, float time)
	{
		return RotateAxis(gameObject, 2, to, time, null);
	}

	public static int rotateZ(GameObject gameObject, float to, float time, Hashtable optional)
	{
		return RotateAxis(gameObject, 2, to, time, optional);
	}

	// One world euler axis; the other axes keep their current values.
	static int RotateAxis(GameObject gameObject, int axis, float to, float time, Hashtable optional)
	{
		Transform tr = gameObject.transform;
		float from = 0f;
		return Add(gameObject, time, optional,
			delegate { from = tr.eulerAngles[axis]; },
			delegate(float r) { SetEulerAxis(tr, axis, from + PluginEasing.DeltaAngle(from, to) * r); },
			delegate { SetEulerAxis(tr, axis, to); });
	}

	static void SetEulerAxis(Transform tr, int axis, float angle)
	{
		Vector3 e = tr.eulerAngles;
		e[axis] = angle;
		tr.eulerAngles = e;
	}

	static Vector3 TurnEuler(Vector3 from, Vector3 to, float r)
	{
		return new Vector3(
			from.x + PluginEasing.DeltaAngle(from.x, to.x) * r,
			from.y + PluginEasing.DeltaAngle(from.y, to.y) * r,
			from.z + PluginEasing.DeltaAngle(from.z, to.z) * r);
	}

	// Turns by `add` degrees around a world point and axis.
	public static int rotateAround(GameObject gameObject, Vector3 point, Vector3 axis, float add, float time)
	{
		return rotateAround(gameObject, point, axis, add, time, null);
	}

	public static int rotateAround(GameObject gameObject, Vector3 point, Vector3 axis, float add, float time, Hashtable optional)
	{
		Transform tr = gameObject.transform;
		float done = 0f;
		return Add(gameObject, time, optional,
			delegate { done = 0f; },
			delegate(float r)
			{
				float angle = add * r;
				tr.RotateAround(point, axis, angle - done);
				done = angle;
			},
			delegate
			{
				tr.RotateAround(point, axis, add - done);
				done = add;
			});
	}

	// ---- scale, alpha, value ----

	public static int scale(GameObject gameObject, Vector3 to, float time)
	{
		return scale(gameObject, to, time, null);
	}

	public static int scale(GameObject gameObject, Vector3 to, float time, Hashtable optional)
	{
		Transform tr = gameObject.transform;
		Vector3 from = Vector3.zero;
		return Add(gameObject, time, optional,
			delegate { from = tr.localScale; },
			delegate(float r) { tr.localScale = from + (to - from) * r; },
			delegate { tr.localScale = to; });
	}

	// The alpha of the object's renderer material colour.
	public static int alpha(GameObject gameObject, float to, float time)
	{
		return alpha(gameObject, to, time, null);
	}

	public static int alpha(GameObject gameObject, float to, float time, Hashtable optional)
	{
		Renderer renderer = gameObject.GetComponent<Renderer>();
		float from = 0f;
		return Add(gameObject, time, optional,
			delegate
			{
				if (renderer != null)
				{
					from = renderer.material.color.a;
				}
			},
			delegate(float r) { SetAlpha(renderer, from + (to - from) * r); },
			delegate { SetAlpha(renderer, to); });
	}

	static void SetAlpha(Renderer renderer, float a)
	{
		if (renderer == null)
		{
			return;
		}
		Color c = renderer.material.color;
		c.a = a;
		renderer.material.color = c;
	}

	public static int value(GameObject gameObject, Action<float> callOnUpdate, float from, float to, float time)
	{
		return value(gameObject, callOnUpdate, from, to, time, null);
	}

	public static int value(GameObject gameObject, Action<float> callOnUpdate, float from, float to, float time, Hashtable optional)
	{
		return Add(gameObject, time, optional,
			null,
			delegate(float r) { callOnUpdate(from + (to - from) * r); },
			delegate { callOnUpdate(to); });
	}

	// The method is sent (SendMessage) to the tweened object with the value every frame.
	public static int value(GameObject gameObject, string callOnUpdate, float from, float to, float time)
	{
		return value(gameObject, callOnUpdate, from, to, time, null);
	}

	public static int value(GameObject gameObject, string callOnUpdate, float from, float to, float time, Hashtable optional)
	{
		return Add(gameObject, time, optional,
			null,
			delegate(float r) { gameObject.SendMessage(callOnUpdate, from + (to - from) * r); },
			delegate { gameObject.SendMessage(callOnUpdate, to); });
	}

	// ---- control ----

	public static void cancel(GameObject gameObject)
	{
		foreach (Tween t in tweens)
		{
			if (!t.removed && (object)t.target == (object)gameObject)
			{
				t.removed = true;
			}
		}
		tweens.RemoveAll(t => t.removed);
	}

	public static void pause(GameObject gameObject)
	{
		foreach (Tween t in tweens)
		{
			if ((object)t.target == (object)gameObject)
			{
				t.paused = true;
			}
		}
	}

	public static void resume(GameObject gameObject)
	{
		foreach (Tween t in tweens)
		{
			if ((object)t.target == (object)gameObject)
			{
				t.paused = false;
			}
		}
	}

	// True while the object has a tween, paused ones included.
	public static bool isTweening(GameObject gameObject)
	{
		foreach (Tween t in tweens)
		{
			if (!t.removed && (object)t.target == (object)gameObject && t.target != null)
			{
				return true;
			}
		}
		return false;
	}

	// ---- engine ----

	static int Add(GameObject gameObject, float time, Hashtable optional, Action begin, Action<float> apply, Action finish)
	{
		Tween t = new Tween();
		t.id = ++lastId;
		t.target = gameObject;
		t.time = time;
		t.delay = GetFloat(optional, "delay", 0f);
		t.begin = begin;
		t.apply = apply;
		t.finish = finish;
		object ease = Get(optional, "ease");
		if (ease is AnimationCurve)
		{
			t.curve = (AnimationCurve)ease;
		}
		else if (ease is LeanTweenType)
		{
			t.ease = (LeanTweenType)ease;
		}
		object loop = Get(optional, "loopType");
		t.pingPong = loop is LeanTweenType && (LeanTweenType)loop == LeanTweenType.pingPong;
		t.onComplete = Get(optional, "onComplete");
		object target = Get(optional, "onCompleteTarget");
		if (target is Component)
		{
			target = ((Component)target).gameObject;
		}
		t.onCompleteTarget = target as GameObject;
		t.onCompleteParam = Get(optional, "onCompleteParam") ?? Get(optional, "onCompleteParams");
		tweens.Add(t);
		return t.id;
	}

	static void Update(float dt)
	{
		foreach (Tween t in tweens.ToArray())
		{
			if (t.removed)
			{
				continue;
			}
			if (t.target == null)
			{
				t.removed = true;
				continue;
			}
			if (t.paused)
			{
				continue;
			}
			t.passed += dt;
			if (!t.started)
			{
				if (t.passed < t.delay)
				{
					continue;
				}
				t.passed -= t.delay;
				t.started = true;
				if (t.begin != null)
				{
					t.begin();
				}
			}
			if (t.pingPong && t.time > 0f)
			{
				float cycle = t.passed % (2f * t.time) / t.time;
				t.apply(Ease(t, cycle <= 1f ? cycle : 2f - cycle));
				continue;
			}
			if (t.passed < t.time)
			{
				t.apply(Ease(t, t.passed / t.time));
				continue;
			}
			t.removed = true;
			t.finish();
			Complete(t);
		}
		tweens.RemoveAll(t => t.removed);
	}

	static void Complete(Tween t)
	{
		if (t.onComplete is Action)
		{
			((Action)t.onComplete)();
			return;
		}
		string method = t.onComplete as string;
		if (string.IsNullOrEmpty(method))
		{
			return;
		}
		GameObject receiver = t.onCompleteTarget != null ? t.onCompleteTarget : t.target;
		if (receiver == null)
		{
			return;
		}
		if (t.onCompleteParam != null)
		{
			receiver.SendMessage(method, t.onCompleteParam);
		}
		else
		{
			receiver.SendMessage(method);
		}
	}

	static float Ease(Tween t, float r)
	{
		if (t.curve != null)
		{
			return t.curve.Evaluate(r);
		}
		switch (t.ease)
		{
			case LeanTweenType.easeInQuad: return PluginEasing.InQuad(r);
			case LeanTweenType.easeOutQuad: return PluginEasing.OutQuad(r);
			case LeanTweenType.easeInOutQuad: return PluginEasing.InOutQuad(r);
			case LeanTweenType.easeOutCubic: return PluginEasing.OutCubic(r);
			case LeanTweenType.easeInOutCubic: return PluginEasing.InOutCubic(r);
			case LeanTweenType.easeInOutQuart: return PluginEasing.InOutQuart(r);
			case LeanTweenType.easeInSine: return PluginEasing.InSine(r);
			case LeanTweenType.easeOutSine: return PluginEasing.OutSine(r);
			case LeanTweenType.easeInOutSine: return PluginEasing.InOutSine(r);
			case LeanTweenType.easeInBack: return PluginEasing.InBack(r);
			case LeanTweenType.easeOutBack: return PluginEasing.OutBack(r);
			case LeanTweenType.easeInOutBack: return PluginEasing.InOutBack(r);
			case LeanTweenType.easeOutBounce: return PluginEasing.OutBounce(r);
			// Ease types not listed here, such as easeInCubic, easeOutQuart, easeInBounce or the
			// elastic ones, run linear in this stub, unlike LeanTween, which eases them.
			default: return r;
		}
	}
}
