// Stand-in for the iTween tweening library: one iTween component per running tween on the moved GameObject.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	/// <summary>
	/// Only six of iTween's ease types exist here. Any other name passed as a string makes
	/// Enum.Parse throw, where iTween also offers spring, bounce, elastic and others.
	/// </summary>
	public enum EaseType { linear, easeInQuad, easeOutQuad, easeInOutQuad, easeInOutSine, easeOutExpo }

	enum Kind { Move, Rotate, Shake }

	Kind kind;
	Hashtable args;
	bool started, done;
	bool isLocal;
	float time, delay, elapsed;
	EaseType ease = EaseType.easeOutExpo;
	Vector3 from, to;

	public static void MoveTo(GameObject target, Hashtable args)
	{
		Launch(target, args, Kind.Move);
	}

	public static void RotateTo(GameObject target, Hashtable args)
	{
		Launch(target, args, Kind.Rotate);
	}

	public static void ShakeRotation(GameObject target, Hashtable args)
	{
		Launch(target, args, Kind.Shake);
	}

	// One step (this frame) of easing toward "position", as if a tween of length "time" was under way.
	public static void MoveUpdate(GameObject target, Hashtable args)
	{
		bool local = Bool(args, "islocal");
		Transform t = target.transform;
		Vector3 goal = Position(args["position"], ref local);
		float f = Step(args);
		if (local)
		{
			t.localPosition = t.localPosition + (goal - t.localPosition) * f;
		}
		else
		{
			t.position = t.position + (goal - t.position) * f;
		}
	}

	public static void RotateUpdate(GameObject target, Hashtable args)
	{
		bool local = Bool(args, "islocal");
		Transform t = target.transform;
		Vector3 goal = Euler(args["rotation"], ref local);
		Vector3 now = local ? t.localEulerAngles : t.eulerAngles;
		Vector3 v = Angles(now, goal, Step(args));
		if (local)
		{
			t.localEulerAngles = v;
		}
		else
		{
			t.eulerAngles = v;
		}
	}

	static float Step(Hashtable args)
	{
		float time = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
		return time <= 0f ? 1f : Math.Min(1f, Time.deltaTime / time);
	}

	static void Launch(GameObject target, Hashtable args, Kind kind)
	{
		foreach (iTween old in target.GetComponents<iTween>())
		{
			if (old != null && old.kind == kind && !old.done)
			{
				old.done = true;
				Destroy(old);
			}
		}
		iTween tw = target.AddComponent<iTween>();
		tw.kind = kind;
		tw.args = (Hashtable)args.Clone();
		tw.isLocal = Bool(args, "islocal");
		tw.time = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
		tw.delay = args.ContainsKey("delay") ? Convert.ToSingle(args["delay"]) : 0f;
		if (args.ContainsKey("easetype"))
		{
			object e = args["easetype"];
			tw.ease = e is EaseType et ? et : (EaseType)Enum.Parse(typeof(EaseType), e.ToString(), true);
		}
		if (tw.delay <= 0f)
		{
			tw.Begin();
		}
	}

	static bool Bool(Hashtable args, string key)
	{
		return args.ContainsKey(key) && Convert.ToBoolean(args[key]);
	}

	static Vector3 Position(object v, ref bool local)
	{
		if (v is Transform tr)
		{
			local = false;
			return tr.position;
		}
		return (Vector3)v;
	}

	static Vector3 Euler(object v, ref bool local)
	{
		if (v is Transform tr)
		{
			local = false;
			return tr.eulerAngles;
		}
		if (v is Quaternion q)
		{
			return q.eulerAngles;
		}
		return (Vector3)v;
	}

	static float DeltaAngle(float a, float b)
	{
		float d = (b - a) % 360f;
		if (d > 180f)
		{
			d -= 360f;
		}
		else if (d < -180f)
		{
			d += 360f;
		}
		return d;
	}

	static Vector3 Angles(Vector3 a, Vector3 b, float f)
	{
		return new Vector3(a.x + DeltaAngle(a.x, b.x) * f, a.y + DeltaAngle(a.y, b.y) * f, a.z + DeltaAngle(a.z, b.z) * f);
	}

	void Begin()
	{
		started = true;
		Transform t = transform;
		switch (kind)
		{
			case Kind.Move:
				// No target given: the tween stays where it is and still completes (as iTween does).
				to = args.ContainsKey("position") ? Position(args["position"], ref isLocal) : isLocal ? t.localPosition : t.position;
				from = isLocal ? t.localPosition : t.position;
				break;
			case Kind.Rotate:
				to = args.ContainsKey("rotation") ? Euler(args["rotation"], ref isLocal) : isLocal ? t.localEulerAngles : t.eulerAngles;
				from = isLocal ? t.localEulerAngles : t.eulerAngles;
				break;
			case Kind.Shake:
				from = isLocal ? t.localEulerAngles : t.eulerAngles;
				to = args.ContainsKey("amount") ? (Vector3)args["amount"] : Vector3.zero;
				break;
		}
	}

	void Update()
	{
		if (done)
		{
			return;
		}
		if (args == null)
		{
			// A copy made by Instantiate: the running tween stays with the original.
			done = true;
			Destroy(this);
			return;
		}
		if (!started)
		{
			delay -= Time.deltaTime;
			if (delay > 0f)
			{
				return;
			}
			Begin();
		}
		elapsed += Time.deltaTime;
		float p = time <= 0f ? 1f : Math.Min(1f, elapsed / time);
		Apply(p);
		if (p >= 1f)
		{
			Complete();
		}
	}

	void Apply(float p)
	{
		Transform t = transform;
		switch (kind)
		{
			case Kind.Move:
				Vector3 pos = p >= 1f ? to : from + (to - from) * Ease(ease, p);
				if (isLocal)
				{
					t.localPosition = pos;
				}
				else
				{
					t.position = pos;
				}
				break;
			case Kind.Rotate:
				SetEuler(p >= 1f ? to : Angles(from, to, Ease(ease, p)));
				break;
			case Kind.Shake:
				float k = 1f - p;
				SetEuler(p >= 1f ? from : from + new Vector3(UnityEngine.Random.Range(-to.x, to.x) * k,
					UnityEngine.Random.Range(-to.y, to.y) * k, UnityEngine.Random.Range(-to.z, to.z) * k));
				break;
		}
	}

	void SetEuler(Vector3 v)
	{
		if (isLocal)
		{
			transform.localEulerAngles = v;
		}
		else
		{
			transform.eulerAngles = v;
		}
	}

	/// <summary>
	/// Only oncomplete is sent. iTween's onstart and onupdate callbacks and its looptype are
	/// ignored in this stub, so every tween plays once.
	/// </summary>
	void Complete()
	{
		done = true;
		Destroy(this);
		if (args.ContainsKey("oncomplete"))
		{
			GameObject target = args.ContainsKey("oncompletetarget") ? args["oncompletetarget"] as GameObject : gameObject;
			if (target != null)
			{
				if (args.ContainsKey("oncompleteparams"))
				{
					target.SendMessage((string)args["oncomplete"], args["oncompleteparams"], SendMessageOptions.DontRequireReceiver);
				}
				else
				{
					target.SendMessage((string)args["oncomplete"], SendMessageOptions.DontRequireReceiver);
				}
			}
		}
	}

	static float Ease(EaseType e, float t)
	{
		switch (e)
		{
			case EaseType.linear: return t;
			case EaseType.easeInQuad: return t * t;
			case EaseType.easeOutQuad: return t * (2f - t);
			case EaseType.easeInOutQuad: return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
			case EaseType.easeInOutSine: return 0.5f - 0.5f * (float)Math.Cos(t * Math.PI);
			default: return t >= 1f ? 1f : 1f - (float)Math.Pow(2, -10 * t);
		}
	}
}
