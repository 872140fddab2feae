// Tweens of the GUI sprites: an alpha, a scale or a move from one value to another over a time,
// on real time (the menus animate while the game's time is frozen). A move is relative: the
// sprite goes by the tweened offset from wherever it is, so moves add up. A new alpha or scale
// tween of a sprite replaces the one it has. THUMP and SHORTTHUMP add a pulse on the way (a
// scale from 1 to 1 swells and settles); ELASTIC overshoots and settles. csGameManager advances
// them every frame.
using UnityEngine;
using System.Collections.Generic;

public static class SelrolinGUIInterpolation
{
	public enum ModTypes { ALPHA, POSITION, SCALE }
	public enum InterpolationTypes { LINEAR, EASEIN, EASEOUT, EASEINOUT, ELASTIC, THUMP, SHORTTHUMP }

	class Tween
	{
		public Sprite Target;
		public ModTypes Mod;
		public InterpolationTypes Curve;
		public Vector3 From;
		public Vector3 To;
		public Vector3 Moved;
		public float Start;
		public float Duration;
	}

	static readonly List<Tween> Tweens = new List<Tween>();

	public static void InterpolateGUI(Sprite target, ModTypes mod, InterpolationTypes curve, Vector3 from, Vector3 to, float duration)
	{
		if (mod != ModTypes.POSITION)
			Tweens.RemoveAll(t => t.Target == target && t.Mod == mod);
		Tween tween = new Tween { Target = target, Mod = mod, Curve = curve, From = from, To = to, Start = Time.realtimeSinceStartup, Duration = duration };
		Tweens.Add(tween);
		Apply(tween, 0f);
	}

	public static void Advance()
	{
		foreach (Tween t in Tweens.ToArray())
		{
			float p = t.Duration > 0f ? (Time.realtimeSinceStartup - t.Start) / t.Duration : 1f;
			Apply(t, Mathf.Clamp01(p));
			if (p >= 1f)
				Tweens.Remove(t);
		}
	}

	static void Apply(Tween t, float p)
	{
		Vector3 v = (t.From + (t.To - t.From) * Ease(t.Curve, p)) * (1f + Pulse(t.Curve, p));
		switch (t.Mod)
		{
			case ModTypes.ALPHA:
				t.Target.Alpha = v.x;
				break;
			case ModTypes.SCALE:
				t.Target.Scale = v.x;
				break;
			default:
				Rect r = t.Target.ScreenPosition;
				t.Target.ScreenPosition = new Rect(r.x + v.x - t.Moved.x, r.y + v.y - t.Moved.y, r.width, r.height);
				t.Moved = v;
				break;
		}
	}

	static float Ease(InterpolationTypes curve, float p)
	{
		switch (curve)
		{
			case InterpolationTypes.EASEIN:
				return p * p;
			case InterpolationTypes.EASEOUT:
				return 1f - (1f - p) * (1f - p);
			case InterpolationTypes.EASEINOUT:
				return p * p * (3f - 2f * p);
			case InterpolationTypes.ELASTIC:
				return p >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * p) * Mathf.Cos(p * 6f * Mathf.PI);
			default:
				return p;
		}
	}

	static float Pulse(InterpolationTypes curve, float p)
	{
		if (curve == InterpolationTypes.THUMP)
			return 0.3f * Mathf.Sin(p * Mathf.PI);
		if (curve == InterpolationTypes.SHORTTHUMP)
			return 0.2f * Mathf.Sin(Mathf.Min(1f, p * 4f) * Mathf.PI);
		return 0f;
	}
}
