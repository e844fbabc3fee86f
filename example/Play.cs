/*
 * Runs a session in fixed frame steps. Start clears Ended, resets the host, registers the scenes,
 * loads the first scene and runs one frame. Do parses one typed line and sends it to host calls,
 * most of which end by running frames of Step. It returns text for the caller to print. Find, Tap,
 * Hold and Touch turn control names and coordinates into button events and touches, and Screen
 * describes what is visible. The caller watches Ended to stop reading input.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

// The host's loop: a new engine session with the game's scenes, one frame per step, typed commands.
public static class Play
{
	public const float Step = 1f / 30f;
	public const string FirstScene = "Intro";
	/// <summary>
	/// Set by "quit" or when the game asks to quit, so each session ends once; Start clears it.
	/// </summary>
	public static bool Ended;

	public static void Start(string dataPath)
	{
		Ended = false;
		Host.Reset(dataPath);
		Scenes.Register();
		Host.LoadLevel(FirstScene);
		Host.Frame(Step);
	}

	public static string Do(string line)
	{
		// A null separator splits on any whitespace, and empty entries are dropped, so "tap
		// Play" gives two tokens.
		string[] a = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (a.Length == 0 || a[0].StartsWith("#")) return "";
		string output = "";
		switch (a[0])
		{
			case "load": Host.LoadLevel(a[1]); Host.Frame(Step); break;
			case "wait": Host.Run(F(a[1]), Step); break;
			case "tap": output = Tap(a[1]); break;
			case "hold": output = Hold(a[1], F(a[2])); break;
			case "touch": Touch(a); break;
			// The key name is matched ignoring case, so "key escape" gives KeyCode.Escape.
			case "key": Host.KeyDown((KeyCode)Enum.Parse(typeof(KeyCode), a[1], true)); Host.Frame(Step); break;
			case "pause": Host.Pause(true); break;
			case "resume": Host.Pause(false); Host.Frame(Step); break;
			case "screen": return Screen();
			case "quit": Host.Quit(); Ended = true; return "bye\n";
			default: return "unknown command: " + a[0] + "\n";
		}
		// Only commands that break out of the switch reach this check; "screen", "quit" and
		// unknown commands return before it.
		if (Host.QuitRequested && !Ended)
		{
			Host.Quit();
			Ended = true;
			output += "the game quit\n";
		}
		return output;
	}

	/// <summary>
	/// The invariant culture makes "0.5" parse the same on every system locale.
	/// </summary>
	static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	public static string PathOf(Transform t)
	{
		return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
	}

	// A control by name or by the end of its path; "name#k" takes the k-th of several.
	public static UIButton Find(string spec)
	{
		// "Count#2" gives k = 2 and spec "Count". Because hash must be greater than 0, a leading
		// '#' stays part of the name.
		int k = 1, hash = spec.LastIndexOf('#');
		if (hash > 0) { k = int.Parse(spec.Substring(hash + 1)); spec = spec.Substring(0, hash); }
		var found = Host.Objects.Where(o => o.activeInHierarchy && o.GetComponent<UIButton>() != null)
			.Where(o => { string p = PathOf(o.transform); return p == spec || p.EndsWith("/" + spec); }).ToList();
		// Matches keep Host.Objects order; fewer than k matches gives null.
		return found.Count >= k ? found[k - 1].GetComponent<UIButton>() : null;
	}

	static string Tap(string spec)
	{
		UIButton b = Find(spec);
		if (b == null) return "no control " + spec + "\n";
		b.HostInput(POINTER_INFO.INPUT_EVENT.PRESS);
		Host.Frame(Step);
		// The frame may destroy the button, and Unity's bool test skips a destroyed one.
		if (b) b.HostInput(POINTER_INFO.INPUT_EVENT.TAP);
		if (b) b.HostInput(POINTER_INFO.INPUT_EVENT.RELEASE);
		Host.Frame(Step);
		return "";
	}

	static string Hold(string spec, float seconds)
	{
		UIButton b = Find(spec);
		if (b == null) return "no control " + spec + "\n";
		b.HostInput(POINTER_INFO.INPUT_EVENT.PRESS);
		Host.Frame(Step);
		for (float t = 0; t < seconds && b; t += Step)
		{
			b.HostInput(POINTER_INFO.INPUT_EVENT.NO_CHANGE);
			Host.Frame(Step);
		}
		if (b) b.HostInput(POINTER_INFO.INPUT_EVENT.RELEASE);
		Host.Frame(Step);
		return "";
	}

	// touch x y [x2 y2] seconds: one finger held, or dragged from (x,y) to (x2,y2).
	static void Touch(string[] a)
	{
		Vector2 from = new Vector2(F(a[1]), F(a[2]));
		Vector2 to = a.Length > 4 ? new Vector2(F(a[3]), F(a[4])) : from;
		float seconds = F(a[a.Length - 1]);
		// With 0 seconds, steps is 1: "touch 0 0 30 0 0" sends Began at (0,0), Moved to (30,0)
		// with delta (30,0), then Ended.
		int steps = Math.Max(1, (int)(seconds / Step));
		Vector2 last = from;
		for (int i = 0; i <= steps; i++)
		{
			float f = (float)i / steps;
			Vector2 p = new Vector2(from.x + (to.x - from.x) * f, from.y + (to.y - from.y) * f);
			// A touch without a second point never moves, so every frame after the first is
			// Stationary.
			TouchPhase phase = i == 0 ? TouchPhase.Began : p.x != last.x || p.y != last.y ? TouchPhase.Moved : TouchPhase.Stationary;
			Host.SetTouches(new Touch(0, p, p - last, phase));
			Host.Frame(Step);
			last = p;
		}
		Host.SetTouches(new Touch(0, last, Vector2.zero, TouchPhase.Ended));
		Host.Frame(Step);
		// Calling this with no touches clears the finger after its Ended frame.
		Host.SetTouches();
	}

	// The text view of the screen: the active labels and the buttons with their state.
	public static string Screen()
	{
		var sb = new StringBuilder("scene " + Application.loadedLevelName + "\n");
		foreach (GameObject o in Host.Objects.ToList())
		{
			if (!o.activeInHierarchy) continue;
			SpriteText label = o.GetComponent<SpriteText>();
			if (label != null && !string.IsNullOrEmpty(label.Text)) sb.Append("  " + PathOf(o.transform) + ": " + label.Text + "\n");
			UIButton b = o.GetComponent<UIButton>();
			if (b != null) sb.Append("  [" + PathOf(o.transform) + "]" + (b.controlState == UIButton.CONTROL_STATE.DISABLED ? " (disabled)" : "") + "\n");
		}
		return sb.ToString();
	}
}
