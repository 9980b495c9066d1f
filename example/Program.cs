// Unity's part, played by a console program: builds the placeholder scene (Scene.cs), runs the stand-in's
// frame loop at 60 fps and reads one command a line from stdin, doing what a player and the physics engine
// would. Tests call Program.Do(line) for the same commands.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Program and the tests share the static fields below, and Start resets them, so each run or test
/// begins without earlier errors and with the wheels grounded.
/// </summary>
public static class Program
{
	/// <summary>
	/// Printed as it stands by "help". Every entry except quit is a case in Run; quit is handled
	/// only by Main's loop, so Do("quit") falls to Run's default.
	/// </summary>
	const string Help = @"commands:
  wait N | frames N            run N seconds (60 fps) | N frames
  click PATH|NAME              pointer down, up and click on a GUI object (e.g. GUI/Titlescreen/Canvas/ButtonPlay)
  press NAME | release NAME    pointer down | pointer up only
  toggle PATH on|off           set a toggle as a click would
  slider PATH VALUE            move an on-screen slider (-1..1)
  key NAME down|up             hold/release a key (space, LeftArrow, w, return, escape...)
  axis NAME VALUE              set an input axis
  pad CONTROL VALUE            set a gamepad control (Action1, LeftStickX, DPadUp, RightBumper...)
  trigger A B [exit]           trigger contact between two named objects (enter, or exit)
  collide A B [exit]           collision contact between two named objects
  break-joint                  break the rider's joint
  grounded on|off              the wheels touch the ground or not
  goto NAME                    the vehicle (with its rider) arrives at a named object
  where NAME                   where an active object is
  show                         game state, interface and the texts on screen
  pref KEY                     a save value
  quit";

	/// <summary>
	/// Exceptions that Engine reports during frames. Do prints them after each command and then
	/// clears them, so each one appears under the command whose frames raised it.
	/// </summary>
	static List<Exception> errors = new List<Exception>();
	/// <summary>
	/// The host's say on whether the wheels touch the ground. Ground copies it into every
	/// WheelCollider on the vehicle each frame.
	/// </summary>
	static bool grounded = true;
	/// <summary>
	/// A name's index is its joystick button number in "pad", e.g. RightBumper is 5, giving
	/// "joystick 1 button 5".
	/// </summary>
	static readonly string[] padButtons = { "Action1", "Action2", "Action3", "Action4", "LeftBumper", "RightBumper" };	// as PadController reads them

	/// <summary>
	/// Runs one second of frames before reading stdin, so the scene's scripts have started before
	/// the first command.
	/// </summary>
	public static int Main(string[] args)
	{
		string save = Path.GetFullPath("save");
		// The loop bound makes sure a value follows the flag, so a trailing "--save" is ignored;
		// if the flag is given twice, the last one wins.
		for (int i = 0; i + 1 < args.Length; i++) if (args[i] == "--save") save = Path.GetFullPath(args[i + 1]);
		Console.WriteLine("save folder: " + save);
		Start(save);
		Console.Write(Do("wait 1"));
		string line;
		while ((line = Console.ReadLine()) != null) {
			line = line.Trim();
			if (line == "" || line.StartsWith("#")) continue;
			if (line == "quit") break;
			Console.Write(Do(line));
		}
		return 0;
	}

	// Builds the scene with its save in saveFolder (no frames run yet).
	public static Game Start(string saveFolder)
	{
		errors.Clear();
		grounded = true;
		Game g = Scene.Build(saveFolder);
		Engine.OnException = e => errors.Add(e);
		return g;
	}

	// Runs one command; returns what it prints (lines ending in newline).
	public static string Do(string line)
	{
		StringBuilder o = new StringBuilder();
		// Splits on runs of spaces. Extra spaces are harmless, but tabs do not separate words.
		string[] a = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (a.Length == 0) return "";
		// A missing word (a[2] out of range), a bad number or a failing call becomes one "error:"
		// line instead of ending the program.
		try { Run(a, o); }
		catch (Exception e) { o.Append("error: " + Describe(e) + "\n"); }
		// Engine exceptions come after Run's own error, in the order they were raised.
		foreach (Exception e in errors) o.Append("exception: " + Describe(e) + "\n");
		errors.Clear();
		return o.ToString();
	}

	static void Run(string[] a, StringBuilder o)
	{
		Game game = Scene.game;
		// Null when the command has no argument. Commands that need a second argument then throw,
		// and Do reports it.
		string arg = a.Length > 1 ? a[1] : null;
		switch (a[0]) {
			case "help": o.Append(Help + "\n"); break;
			// Seconds become a rounded frame count: "wait 0.5" runs 30 frames, and "wait 0.01"
			// rounds 0.6 up to 1 frame.
			case "wait": Frames((int)Math.Round(F(arg) * 60f)); break;
			case "frames": Frames(int.Parse(arg)); break;
			case "click": Pointer(arg, o, true, true, true); break;
			case "press": Pointer(arg, o, true, false, false); break;
			case "release": Pointer(arg, o, false, true, false); break;
			case "toggle": {
				GameObject go = Gui(arg, o);
				if (go == null) return;
				Toggle t = go.GetComponent<Toggle>();
				bool on = a[2] == "on";
				// A click flips the toggle only when it is interactable, so the check below finds
				// an unchanged state and reports it.
				if (t.isOn != on) t.OnPointerClick(new PointerEventData(EventSystem.current));	// the toggle alone, not a button beside it
				if (t.isOn != on) o.Append(arg + " did not change (not interactable)\n");
				break;
			}
			case "slider": {
				GameObject go = Gui(arg, o);
				if (go != null) go.GetComponent<Slider>().value = F(a[2]);
				break;
			}
			case "key": Input.SetKey(arg, a[2] == "down"); break;
			case "axis": Input.SetAxis(arg, F(a[2])); break;
			case "pad": {
				InControl.InputManager.ActiveDevice.GetControl(arg).SetValue(F(a[2]));
				int button = Array.IndexOf(padButtons, arg);	// a pad's button reaches Unity's Input as a joystick button too
				// The button counts as held above 0.5: "pad Action1 1" holds joystick 1 button 0,
				// and "pad Action1 0" releases it.
				if (button >= 0) Input.SetButton("joystick 1 button " + button, F(a[2]) > 0.5f);
				break;
			}
			case "trigger":
			case "collide": {
				GameObject x = Named(arg, o), y = Named(a[2], o);
				if (x == null || y == null) return;
				// Only a fourth word of exactly "exit" ends a contact; any other fourth word still
				// starts one.
				bool enter = !(a.Length > 3 && a[3] == "exit");
				if (a[0] == "trigger") Engine.Trigger(x, y, enter);
				else Engine.Collide(x, y, enter);
				break;
			}
			case "break-joint": {
				// The rider's joint is looked for as a FixedJoint on the vehicle itself; a missing
				// vehicle and a missing joint give the same message.
				FixedJoint j = game.goVehicle == null ? null : game.goVehicle.GetComponent<FixedJoint>();
				if (j == null) o.Append("no rider joint\n");
				else Engine.BreakJoint(j);
				break;
			}
			// Any word other than "on" means off. Ground runs at once, so the wheels show the new
			// state before any frame.
			case "grounded": grounded = arg == "on"; Ground(); break;
			case "goto": {
				GameObject to = Named(arg, o);
				// Only the vehicle's position is set; its velocity and rotation stay as they were.
				if (to != null && game.goVehicle != null) game.goVehicle.transform.position = to.transform.position;
				else if (to != null) o.Append("no vehicle\n");
				break;
			}
			case "where": {
				GameObject g = Named(arg, o);
				if (g != null) o.Append(string.Format("{0} at ({1:F1}, {2:F1}, {3:F1})\n", PathOf(g.transform), g.transform.position.x, g.transform.position.y, g.transform.position.z));
				break;
			}
			case "show": Show(o); break;
			case "pref": o.Append(arg + " = " + Pref(arg) + "\n"); break;
			default: o.Append("unknown command: " + a[0] + " (try help)\n"); break;
		}
	}

	/// <summary>
	/// Parses with the invariant culture, so "0.5" reads the same in any locale; bad text throws to
	/// Do.
	/// </summary>
	static float F(string s) { return float.Parse(s, System.Globalization.CultureInfo.InvariantCulture); }

	static void Frames(int n)
	{
		// Ground follows every frame, so bodies are back on the ground before the next frame; n of
		// 0 or less runs nothing.
		for (int i = 0; i < n; i++) {
			Engine.Frame(1f / 60f);
			Ground();
		}
	}

	// The physics engine's part that the stand-in leaves out, on flat ground at y = 0: every body rests on it
	// and rolling friction slows it there; while the wheels touch it (the host says so), the ground holds the
	// vehicle level in pitch and roll and turns it and its velocity by the front wheels' steer angle.
	const float rollingFriction = 5f;	// m/s per second lost along the ground
	const float wheelbase = 1.4f;	// Scene.cs puts the front wheels 1.4 ahead of the rear ones

	static void Ground()
	{
		// Null before a scene is built or while there is no vehicle; then only the resting and
		// friction part below runs.
		GameObject v = Scene.game == null ? null : Scene.game.goVehicle;
		float steer = 0f;
		if (v != null)
			foreach (WheelCollider w in v.GetComponentsInChildren<WheelCollider>(true)) {
				w.isGrounded = grounded;
				// Keeps the steer angle of largest size with its sign: wheels at 10 and -20 give
				// -20.
				if (Mathf.Abs(w.steerAngle) > Mathf.Abs(steer)) steer = w.steerAngle;
			}
		foreach (GameObject g in Engine.Objects()) {
			Rigidbody rb = g.activeInHierarchy ? g.GetComponent<Rigidbody>() : null;
			// Only active, non-kinematic bodies at or below y = 0 are handled; a body in the air
			// is left alone.
			if (rb == null || rb.isKinematic || g.transform.position.y > 0f) continue;
			Vector3 p = g.transform.position, s = rb.velocity;
			g.transform.position = new Vector3(p.x, 0f, p.z);
			// This factor shrinks the horizontal speed by the friction of one frame. At 10 m/s and
			// dt 1/60 it is (10 - 5/60) / 10 ≈ 0.9917. At speeds below 5/60 it is 0, and a speed
			// of 0 skips the division.
			float along = new Vector2(s.x, s.z).magnitude, slower = along <= 0f ? 0f : Math.Max(0f, along - rollingFriction * Time.deltaTime) / along;
			// Downward speed is removed, so the body stays on the ground; upward speed is kept, so
			// it can still leave.
			rb.velocity = new Vector3(s.x * slower, Math.Max(s.y, 0f), s.z * slower);
			if (g != v || !grounded) continue;
			// Forward is flattened onto the ground. Building the rotation from it alone drops
			// pitch and roll, which keeps the vehicle level.
			Vector3 heading = new Vector3(v.transform.forward.x, 0f, v.transform.forward.z).normalized;
			// Turn angle = forward speed × dt / wheelbase × tan(steer). At 14 m/s, 30° and dt
			// 1/60: 14/60/1.4 × 0.577 ≈ 0.096 rad ≈ 5.5°. Reversing gives a negative speed, so the
			// turn goes the other way.
			float turn = Vector3.Dot(rb.velocity, heading) * Time.deltaTime / wheelbase * (float)Math.Tan(steer * Mathf.Deg2Rad) * Mathf.Rad2Deg;
			Quaternion yaw = Quaternion.AngleAxis(turn, Vector3.up);
			v.transform.rotation = yaw * Quaternion.LookRotation(heading);
			// The velocity turns by the same yaw, so the vehicle keeps moving the way it now
			// points.
			rb.velocity = yaw * rb.velocity;
			// Only spin about the vertical axis is kept, matching the level rotation set above.
			rb.angularVelocity = new Vector3(0f, rb.angularVelocity.y, 0f);
		}
	}

	static void Pointer(string path, StringBuilder o, bool down, bool up, bool click)
	{
		GameObject go = Gui(path, o);
		if (go == null) return;
		// Asking a made GUI object for a Button makes the scene's missing-component hook add one,
		// wired to Game's handlers, before any event is sent.
		if (go.GetComponents<Selectable>().Length == 0) go.GetComponent<Button>();	// a scene button never looked up yet
		PointerEventData d = new PointerEventData(EventSystem.current);
		// Sent in the order a real tap gives: down, up, then click. "press" sends only the first
		// and "release" only the second.
		if (down) ExecuteEvents.Execute(go, d, ExecuteEvents.pointerDownHandler);
		if (up) ExecuteEvents.Execute(go, d, ExecuteEvents.pointerUpHandler);
		if (click) ExecuteEvents.Execute(go, d, ExecuteEvents.pointerClickHandler);
	}

	// A GUI object by path (the scene makes it if the scripts would find it) or by name among active objects.
	static GameObject Gui(string path, StringBuilder o)
	{
		// Only a path with a slash goes to GameObject.Find, whose scene hook can make missing
		// objects under GUI. A bare name searches existing active objects, and null for the output
		// stops a second message.
		GameObject go = path.Contains("/") ? GameObject.Find(path) : Named(path, null);
		if (go == null) o.Append("not found or not active: " + path + "\n");
		return go;
	}

	// An active object by name (or path), exact name first, then by prefix ("Hero_1" finds "Hero_1(Clone)").
	static GameObject Named(string name, StringBuilder o)
	{
		GameObject found = name.Contains("/") ? GameObject.Find(name) : null;
		List<GameObject> live = Engine.Objects().Where(g => g.activeInHierarchy).ToList();
		if (found == null) found = live.FirstOrDefault(g => g.name == name);
		// When several objects match, the first one in Engine.Objects order wins; e.g. "Coin"
		// finds whichever of Coin1 to Coin3 comes first.
		if (found == null) found = live.FirstOrDefault(g => g.name.StartsWith(name));
		if (found == null && o != null) o.Append("not found or not active: " + name + "\n");
		return found;
	}

	static object Field(object target, string name)
	{
		// Also reads non-public fields. It returns null when the field is absent, and Show then
		// prints nothing after the label.
		FieldInfo f = target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		return f == null ? null : f.GetValue(target);
	}

	static void Show(StringBuilder o)
	{
		Game game = Scene.game;
		o.Append("state: " + game.stateGameCurrent + "  interface: " + Field(game, "stateInterface"));
		if (game.level != null && game.level.currentLevel != null) o.Append("  level: " + game.level.currentLevel.key);
		// Expects the camera's "Music" child that Scene.Build makes.
		AudioSource music = Scene.camera.transform.Find("Music").GetComponent<AudioSource>();
		if (Time.timeScale != 1.34f) o.Append("  time scale: " + Time.timeScale.ToString("0.##"));
		o.Append(string.Format("  music: {0} {1:F2}\n", music.clip == null ? "(none)" : music.clip.name == "" ? "(silence)" : music.clip.name, music.volume));
		if (game.goVehicle != null && game.score != null) {
			Rigidbody rb = game.goVehicle.GetComponent<Rigidbody>();
			Vector3 p = game.goVehicle.transform.position;
			o.Append(string.Format("vehicle: {0} at ({1:F1}, {2:F1}, {3:F1}) speed {4:F1}  rider: {5}\n",
				game.goVehicle.name, p.x, p.y, p.z, rb == null ? 0f : rb.velocity.magnitude, game.stateCharacter));
			// The round's stars appear as one mark per slot, e.g. true, false, true prints "*-*".
			o.Append(string.Format("score: {0}  coins this round: {1}  star group: {2}  stars this round: {3}\n", game.score.points,
				game.score.countCoinsThisRound, game.score.starGroupOnPlay, string.Join("", game.score.boolStarsThisRound.Select(b => b ? "*" : "-"))));
		}
		List<Transform> shown = new List<Transform>();
		// Only direct children of GUI that are themselves active count as shown interfaces.
		foreach (Transform t in Scene.gui.transform) if (t.gameObject.activeSelf) shown.Add(t);
		GameObject sel = EventSystem.current == null ? null : EventSystem.current.currentSelectedGameObject;
		o.Append("GUI: " + (shown.Count == 0 ? "(none)" : string.Join(", ", shown.Select(t => t.name))) + (sel == null ? "" : "  selected: " + PathOf(sel.transform)) + "\n");
		foreach (Transform t in shown)
			foreach (Text text in t.GetComponentsInChildren<Text>())
				if (!string.IsNullOrEmpty(text.text)) o.Append(PathOf(text.transform) + ": " + text.text.Replace("\n", "\\n") + "\n");
	}

	static string PathOf(Transform t)
	{
		string p = t.name;
		// Walks up to the root, putting each parent in front, e.g.
		// "GUI/Playing/TheMilo/ButtonForward".
		for (t = t.parent; t != null; t = t.parent) p = t.name + "/" + p;
		return p;
	}

	static string Pref(string key)
	{
		// Tries the three stored types in turn. The null default tells a stored string apart from
		// a missing one, and int.MinValue does the same for ints.
		if (!LanvoTia.PlayerPrefs.HasKey(key)) return "(none)";
		string s = LanvoTia.PlayerPrefs.GetString(key, null);
		if (s != null) return "\"" + s + "\"";
		int i = LanvoTia.PlayerPrefs.GetInt(key, int.MinValue);
		if (i != int.MinValue) return i.ToString();
		return LanvoTia.PlayerPrefs.GetFloat(key).ToString(System.Globalization.CultureInfo.InvariantCulture);
	}

	static string Describe(Exception e)
	{
		// Takes the first stack line that carries a file location.
		string where = (e.StackTrace ?? "").Split('\n').Select(s => s.Trim()).FirstOrDefault(s => s.Contains(" in ")) ?? "";
		int at = where.IndexOf(" in ");
		if (at >= 0) where = where.Substring(3, at - 3) + " (" + Path.GetFileName(where.Substring(at + 4).Replace(":line ", ":")) + ")";
		return e.GetType().Name + ": " + e.Message + (where == "" ? "" : " at " + where);
	}
}
