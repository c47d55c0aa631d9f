// Stand-in for the iTween tweening library: each call adds a tween component to the target that
// waits its delay, moves one value linearly over its time, repeats for a loop or ping-pong, then
// sends its oncomplete message and removes itself.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	/// <summary>What a tween does when its time is up: ends (none) or starts again.</summary>
	public enum LoopType { none, loop, pingPong }

	/// <summary>Easing curves. Every tween of the stand-in is linear.</summary>
	public enum EaseType { linear }

	private enum Kind { MoveTo, MoveBy, ScaleTo, ScaleBy, RotateBy, FadeTo }

	private Kind kind;
	private float duration = 1f;
	private float delay;
	private LoopType loopType = LoopType.none;
	private string onComplete;
	// Per-axis amounts; an axis without a value is left alone.
	private bool hasX, hasY, hasZ;
	private float amountX, amountY, amountZ;
	private float alpha;

	private float elapsed;
	private bool started;
	private bool finished;
	private Vector3 from;
	private float fromAlpha;
	private float lastProgress;

	/// <summary>Builds the argument table from key/value pairs.</summary>
	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		if (args.Length % 2 != 0)
		{
			Debug.LogError("iTween.Hash needs pairs of keys and values.");
			return table;
		}
		for (int i = 0; i < args.Length; i += 2)
		{
			table[args[i]] = args[i + 1];
		}
		return table;
	}

	/// <summary>Moves the world position to the given x, y, z (axes not given keep their value).</summary>
	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, Kind.MoveTo); }

	/// <summary>Adds x, y, z to the world position.</summary>
	public static void MoveBy(GameObject target, Hashtable args) { Launch(target, args, Kind.MoveBy); }

	/// <summary>Scales the local scale to "scale" (a Vector3) or to the given x, y, z.</summary>
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, Kind.ScaleTo); }

	/// <summary>Scales the local scale to the given vector over the given time.</summary>
	public static void ScaleTo(GameObject target, Vector3 scale, float time)
	{
		Launch(target, Hash("scale", scale, "time", time), Kind.ScaleTo);
	}

	/// <summary>Multiplies the local scale by x, y, z per axis.</summary>
	public static void ScaleBy(GameObject target, Hashtable args) { Launch(target, args, Kind.ScaleBy); }

	/// <summary>Rotates by x, y, z whole turns (1 = 360 degrees) about the object's own axes.</summary>
	public static void RotateBy(GameObject target, Hashtable args) { Launch(target, args, Kind.RotateBy); }

	/// <summary>Fades the alpha of the object's Renderer material color to "alpha".</summary>
	public static void FadeTo(GameObject target, Hashtable args) { Launch(target, args, Kind.FadeTo); }

	private static void Launch(GameObject target, Hashtable args, Kind kind)
	{
		if (target == null)
		{
			Debug.LogWarning("iTween." + kind + ": no target object.");
			return;
		}
		iTween tween = target.AddComponent<iTween>();
		tween.Setup(kind, args ?? new Hashtable());
	}

	private void Setup(Kind tweenKind, Hashtable args)
	{
		kind = tweenKind;
		if (args.ContainsKey("time")) duration = Convert.ToSingle(args["time"]);
		if (args.ContainsKey("delay")) delay = Convert.ToSingle(args["delay"]);
		if (args.ContainsKey("looptype")) loopType = ToLoopType(args["looptype"]);
		if (args.ContainsKey("oncomplete") && args["oncomplete"] != null) onComplete = args["oncomplete"].ToString();
		if (args.ContainsKey("alpha")) alpha = Convert.ToSingle(args["alpha"]);
		if (args.ContainsKey("scale") && args["scale"] is Vector3)
		{
			Vector3 scale = (Vector3)args["scale"];
			hasX = hasY = hasZ = true;
			amountX = scale.x;
			amountY = scale.y;
			amountZ = scale.z;
		}
		if (args.ContainsKey("x")) { hasX = true; amountX = Convert.ToSingle(args["x"]); }
		if (args.ContainsKey("y")) { hasY = true; amountY = Convert.ToSingle(args["y"]); }
		if (args.ContainsKey("z")) { hasZ = true; amountZ = Convert.ToSingle(args["z"]); }
	}

	private static LoopType ToLoopType(object value)
	{
		if (value is LoopType) return (LoopType)value;
		LoopType parsed;
		if (value != null && Enum.TryParse(value.ToString(), true, out parsed)) return parsed;
		return LoopType.none;
	}

	private void Update()
	{
		if (finished) return;
		elapsed += Time.deltaTime;
		if (elapsed < delay) return;
		if (!started)
		{
			started = true;
			Begin();
		}

		float run = elapsed - delay;
		float progress;
		bool ends = false;
		if (duration <= 0f)
		{
			progress = 1f;
			ends = loopType == LoopType.none;
		}
		else if (loopType == LoopType.loop)
		{
			progress = (run % duration) / duration;
		}
		else if (loopType == LoopType.pingPong)
		{
			float cycles = run / duration;
			float whole = (float)Math.Floor(cycles);
			float part = cycles - whole;
			progress = ((long)whole % 2 == 0) ? part : 1f - part;
		}
		else
		{
			progress = Mathf.Min(run / duration, 1f);
			ends = run >= duration;
		}

		Apply(progress);

		if (ends)
		{
			finished = true;
			if (!string.IsNullOrEmpty(onComplete))
			{
				gameObject.SendMessage(onComplete, SendMessageOptions.DontRequireReceiver);
			}
			Destroy(this);
		}
	}

	// Takes the starting value once the delay is over.
	private void Begin()
	{
		switch (kind)
		{
			case Kind.MoveTo:
				from = transform.position;
				break;
			case Kind.ScaleTo:
			case Kind.ScaleBy:
				from = transform.localScale;
				break;
			case Kind.FadeTo:
				Renderer r = GetComponent<Renderer>();
				fromAlpha = r != null ? r.material.color.a : 1f;
				break;
		}
	}

	private void Apply(float p)
	{
		switch (kind)
		{
			case Kind.MoveTo:
			{
				Vector3 pos = transform.position;
				transform.position = new Vector3(
					hasX ? Lerp(from.x, amountX, p) : pos.x,
					hasY ? Lerp(from.y, amountY, p) : pos.y,
					hasZ ? Lerp(from.z, amountZ, p) : pos.z);
				break;
			}
			case Kind.MoveBy:
			{
				// Adds the share of the amounts since the last frame, so other movers are kept.
				float step = p - lastProgress;
				Vector3 pos = transform.position;
				transform.position = new Vector3(
					pos.x + (hasX ? amountX * step : 0f),
					pos.y + (hasY ? amountY * step : 0f),
					pos.z + (hasZ ? amountZ * step : 0f));
				break;
			}
			case Kind.ScaleTo:
			{
				Vector3 scale = transform.localScale;
				transform.localScale = new Vector3(
					hasX ? Lerp(from.x, amountX, p) : scale.x,
					hasY ? Lerp(from.y, amountY, p) : scale.y,
					hasZ ? Lerp(from.z, amountZ, p) : scale.z);
				break;
			}
			case Kind.ScaleBy:
			{
				Vector3 scale = transform.localScale;
				transform.localScale = new Vector3(
					hasX ? from.x * Lerp(1f, amountX, p) : scale.x,
					hasY ? from.y * Lerp(1f, amountY, p) : scale.y,
					hasZ ? from.z * Lerp(1f, amountZ, p) : scale.z);
				break;
			}
			case Kind.RotateBy:
			{
				float step = (p - lastProgress) * 360f;
				transform.Rotate(
					hasX ? amountX * step : 0f,
					hasY ? amountY * step : 0f,
					hasZ ? amountZ * step : 0f);
				break;
			}
			case Kind.FadeTo:
			{
				Renderer r = GetComponent<Renderer>();
				if (r != null)
				{
					Color c = r.material.color;
					r.material.color = new Color(c.r, c.g, c.b, Lerp(fromAlpha, alpha, p));
				}
				break;
			}
		}
		lastProgress = p;
	}

	private static float Lerp(float a, float b, float t)
	{
		return a + (b - a) * t;
	}
}
