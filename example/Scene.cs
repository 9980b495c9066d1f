// Unity's part, played by a console program: the placeholder scene (the scene file was not written),
// built in code with only the objects the scripts look up; the GUI made blank on first look-up; blank
// art and placeholder prefabs that carry the parts and project scripts the real ones would. Tests reuse it.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public static class Scene
{
	public static Game game;
	public static GameObject camera, gui;
	static HashSet<GameObject> made = new HashSet<GameObject>();	// GUI objects made by the look-up rule

	// Button names the scene wires to another handler name than "object name without Button"
	// (read off the handlers in src/: Button_OnClick/OnDown/OnUp and the buttons ChangeInterface moves).
	static readonly Dictionary<string, string> aliases = new Dictionary<string, string> {
		{ "ButtonHelp", "Endless" }, { "ButtonCoins", "Store" }, { "ButtonReplay", "Restart" },
		{ "ButtonLevelSelect", "Back" }, { "ButtonHome", "Titlescreen" }, { "ButtonNextLevel", "Next" },
		{ "ButtonLeft", "PreviousWorld" }, { "ButtonRight", "NextWorld" }, { "ButtonRightCrown", "Crown" },
		{ "ButtonSound", "ToggleSound" }, { "ControlBasic", "ControlStyleBasic" }, { "ControlPrecision", "ControlStylePrecision" },
		{ "SliderLeft", "LeftSlider" }, { "SliderRight", "RightSlider" },
	};

	// Resets the engine and builds the scene; the save lives in saveFolder. Run frames to start it.
	public static Game Build(string saveFolder)
	{
		Engine.Reset();
		InControl.InputManager.Reset();
		made.Clear();
		Application.persistentDataPath = saveFolder;
		Resources.Loader = Load;
		Engine.FindMissing = MakeGui;
		Engine.MissingComponent = AddGuiComponent;

		EventSystem.current = new GameObject("EventSystem").AddComponent<EventSystem>();
		GameObject positions = new GameObject("CameraPositions");
		foreach (string n in new[] { "TitleScreen", "LevelSelect", "Stats", "Coins" }) {
			Child(positions, "CameraPosition" + n, new Vector3(0, 10, -20));
			Child(positions, "CameraLookAtTarget" + n, Vector3.zero);
		}
		foreach (string c in new[] { "Gold", "Red", "Purple" })
			for (int i = 1; i <= 3; i++) new GameObject(c + "Star" + i).AddComponent<Star>();
		new GameObject("ParticleSystemLava").AddComponent<ParticleSystem>();
		new GameObject("ParticleSystemWater").AddComponent<ParticleSystem>();

		gui = new GameObject("GUI");
		made.Add(gui);
		// The on-screen controls are found by name under the Playing interface, not by path.
		foreach (string p in new[] { "TheRowan/SliderLeft", "TheRowan/SliderRight", "TheMilo/SliderLeft" }) {
			Slider s = MakeGui("GUI/Playing/" + p).GetComponent<Slider>();
			s.minValue = -1f;
			s.maxValue = 1f;
		}
		MakeGui("GUI/Playing/TheMilo/ButtonForward").GetComponent<Button>();
		MakeGui("GUI/Playing/TheMilo/ButtonReverse").GetComponent<Button>();

		camera = new GameObject("Main Camera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		camera.AddComponent<AudioSource>();
		camera.AddComponent<AudioListener>();
		camera.AddComponent<Rigidbody>().useGravity = false;
		camera.AddComponent<SphereCollider>().isTrigger = true;
		GameObject music = Child(camera, "Music", Vector3.zero);
		music.AddComponent<AudioSource>();
		music.AddComponent<MusicController>();
		game = camera.AddComponent<Game>();
		// The inspector's sound slots.
		foreach (FieldInfo f in typeof(Game).GetFields(BindingFlags.Public | BindingFlags.Instance))
			if (f.FieldType == typeof(AudioClip)) f.SetValue(game, Blank<AudioClip>(f.Name));
		return game;
	}

	static T Blank<T>(string name) where T : UnityEngine.Object
	{
		T o = (T)Activator.CreateInstance(typeof(T), true);
		o.name = name;
		return o;
	}

	static GameObject Child(GameObject parent, string name, Vector3 localPosition, params Type[] components)
	{
		GameObject g = new GameObject(name);
		g.transform.SetParent(parent.transform, false);
		g.transform.localPosition = localPosition;
		foreach (Type t in components) g.AddComponent(t);
		return g;
	}

	// ---- The GUI: an object under GUI/ that the scripts look up is made blank when first looked up.

	static GameObject MakeGui(string path)
	{
		string[] parts = path.Trim('/').Split('/');
		if (parts[0] != "GUI" || gui == null || !gui.activeSelf) return null;
		GameObject at = gui;
		for (int i = 1; i < parts.Length; i++) {
			Transform t = at.transform.Find(parts[i]);
			if (t == null) {
				t = Child(at, parts[i], Vector3.zero).transform;
				made.Add(t.gameObject);
				// What its name says it is (the player and the menu navigation reach it before any script asks).
				if (parts[i].StartsWith("ToggleGroup")) t.GetComponent<ToggleGroup>();
				else if (parts[i].StartsWith("Toggle")) t.GetComponent<Toggle>();
				else if (parts[i].StartsWith("Button")) t.GetComponent<Button>();
			}
			else if (!t.gameObject.activeSelf) return null;	// there, but inactive: Unity's Find misses it
			at = t.gameObject;
		}
		return at;
	}

	// GetComponent of a UI type on a made object adds it, wired as the scene wires it.
	static Component AddGuiComponent(GameObject go, Type type)
	{
		if (!made.Contains(go) || type.IsAbstract) return null;
		if (type != typeof(RectTransform) && type.Namespace != "UnityEngine.UI") return null;
		if (type == typeof(Selectable) || type == typeof(Graphic) || type == typeof(MaskableGraphic)) return null;
		Component c = go.AddComponent(type);
		if (c is Button b) {
			string n = HandlerName(go.name);
			b.onClick.AddListener(() => game.Button_OnClick(n));
			go.AddComponent<ScenePointer>().handlerName = n;
			go.AddComponent<GUISelectionPulse>();
		}
		if (c is Toggle tg) {
			tg.onValueChanged.AddListener(v => game.Toggle_ValueChange(go));
			Transform p = go.transform.parent;
			if (p != null && p.name.StartsWith("ToggleGroup")) tg.group = p.GetComponent<ToggleGroup>();
			go.AddComponent<GUISelectionPulse>();
		}
		if (c is Slider)
			go.AddComponent<ScenePointer>().handlerName = HandlerName(go.name);
		return c;
	}

	public static string HandlerName(string objectName)
	{
		string n;
		if (aliases.TryGetValue(objectName, out n)) return n;
		return objectName.StartsWith("Button") ? objectName.Substring(6) : objectName;
	}

	// ---- Missing art: a blank of the asked type; a prefab placeholder with the parts the scripts use.

	static UnityEngine.Object Load(string path, Type type)
	{
		string name = path.Substring(path.LastIndexOf('/') + 1);
		if (type == typeof(UnityEngine.Object)) type = path.StartsWith("music/") ? typeof(AudioClip) : typeof(GameObject);
		if (type != typeof(GameObject)) {
			UnityEngine.Object o = (UnityEngine.Object)Activator.CreateInstance(type, true);
			o.name = name;
			return o;
		}
		GameObject p = Engine.NewPrefab(name);
		if (path.StartsWith("Prefabs/Player/Transport_")) {
			// The game's forces are sized for this weight: one rocket use (3.5e5-4.5e5 over one 0.0268 s
			// fixed step, Equipment.cs) adds about the wheels' top speed (60-80).
			p.AddComponent<Rigidbody>().mass = 150f;
			p.tag = "Transport";	// CameraManager's visibility check sees the vehicle by it
			p.AddComponent<BoxCollider>();
			p.AddComponent<AudioSource>();
			p.AddComponent<Transport>();
			Child(p, "WheelFrontLeft", new Vector3(-0.5f, -0.4f, 0.7f));
			Child(p, "WheelFrontRight", new Vector3(0.5f, -0.4f, 0.7f));
			Child(p, "WheelRearRight", new Vector3(0.5f, -0.4f, -0.7f));
			Child(p, "WheelRearLeft", new Vector3(-0.5f, -0.4f, -0.7f));
			Child(p, "ParticleSystemWheelDust", Vector3.zero, typeof(ParticleSystem));
		}
		else if (path.StartsWith("Prefabs/Player/Wheel_")) {
			Child(p, "Mesh", Vector3.zero);
			Child(p, "WheelCollider", Vector3.zero, typeof(WheelCollider));
		}
		else if (path.StartsWith("Prefabs/Player/Hero_")) {
			p.tag = "Player";
			p.AddComponent<Rigidbody>();
			p.AddComponent<BoxCollider>();
			p.AddComponent<SkinnedMeshRenderer>();
			p.AddComponent<AudioSource>();
			p.AddComponent<Hero>();
			GameObject root = Child(p, "Root", Vector3.zero);
			Child(root, "Spine", Vector3.zero, typeof(Rigidbody), typeof(BoxCollider), typeof(HeroRagdoll)).GetComponent<Rigidbody>().useGravity = false;
			Child(p, "Hat", new Vector3(0, 1.5f, 0));
		}
		else if (path.StartsWith("Prefabs/Player/Spring_")) {
			p.AddComponent<AudioSource>();
			Child(p, "Spring", Vector3.zero, typeof(AudioSource));
			Child(p, "ParticleSystemRocketSmokeRight", Vector3.zero, typeof(ParticleSystem));
			Child(p, "ParticleSystemRocketSmokeLeft", Vector3.zero, typeof(ParticleSystem));
		}
		else if (path.StartsWith("Prefabs/Player/Rocket_")) p.AddComponent<AudioSource>();
		else if (path.StartsWith("Prefabs/Player/Parachute_")) {
			p.AddComponent<AudioSource>();
			Child(p, "Clockhand", Vector3.zero);
		}
		else if (path.StartsWith("Prefabs/Particles/")) p.AddComponent<ParticleSystem>();
		else if (path.StartsWith("Prefabs/Levels/") || path.StartsWith("Prefabs/Endless/Grass/Segment_")) Segment(p, path);
		else if (path.StartsWith("Prefabs/Endless/")) Child(p, name + "_LOD0", Vector3.zero);
		return p;
	}

	// A level segment: start, end point 300 ahead, coins; a level's last one has the finish and its targets.
	static void Segment(GameObject p, string path)
	{
		bool level = path.StartsWith("Prefabs/Levels/");
		// Flat ground on the root (Level.cs casts rays down onto it) from the start to the Endpoint, as wide as
		// GridPopulateSegment's grid (140) about the middle, where the rocks and trees fall too.
		BoxCollider ground = p.AddComponent<BoxCollider>();
		ground.center = new Vector3(0, -0.5f, 150);
		ground.size = new Vector3(140, 1, 300);
		Child(p, "GameObjectPlayerStartPosition", new Vector3(0, 0, 10));
		Child(p, "Endpoint", new Vector3(0, 0, 300));
		for (int i = 1; i <= 3; i++) {
			GameObject coin = Child(p, "Coin" + i, new Vector3(0, 1, 50 * i), typeof(BoxCollider), typeof(Coin));
			coin.GetComponent<BoxCollider>().isTrigger = true;
		}
		if (level || path.EndsWith("/Segment_Finish")) {
			GameObject finish = Child(p, "Finish", new Vector3(0, 0, 250), typeof(BoxCollider), typeof(FinishLine));
			finish.GetComponent<BoxCollider>().isTrigger = true;
			GameObject target = Child(p, "Target", new Vector3(0, 0, 280));
			foreach (string t in new[] { "Red", "White1", "Black1", "White2", "Black2" }) {
				Child(target, "TargetCollider_" + t + "_Off", Vector3.zero, typeof(BoxCollider), typeof(FinishTargetCollider)).GetComponent<BoxCollider>().isTrigger = true;
				Child(target, "TargetCollider_" + t + "_On", Vector3.zero).SetActive(false);
			}
		}
		if (level && !path.Contains("Tutorial"))
			Child(p, "GrandStar", new Vector3(0, 20, 285), typeof(GrandStar));
		if (path.EndsWith("World1/Flatland")) {
			// The world's scripted scenery, as a World 1 level has it.
			Child(p, "Lava", new Vector3(10, 0, 100), typeof(SkinnedMeshRenderer), typeof(BoxCollider), typeof(Lava)).GetComponent<BoxCollider>().isTrigger = true;
			Child(Child(p, "Fish", new Vector3(-10, -2, 120), typeof(SkinnedMeshRenderer), typeof(BoxCollider), typeof(Fish)), "Target", new Vector3(0, 4, 0));
			Child(Child(p, "Bird", new Vector3(0, 20, 140), typeof(SkinnedMeshRenderer), typeof(BoxCollider), typeof(Bird)), "Target", new Vector3(5, 0, 0));
			Child(p, "Cow", new Vector3(8, 0, 160), typeof(BoxCollider), typeof(Cow));
			Child(p, "Foliage", new Vector3(-8, 0, 170), typeof(AudioSource), typeof(BoxCollider), typeof(Foliage));
			TimedMover mover = Child(p, "TimedMover", new Vector3(0, 0, 180), typeof(BoxCollider), typeof(TimedMover)).GetComponent<TimedMover>();
			mover.targetPosition = new Vector3(0, 5, 180);
			mover.timeToTargetPosition = 2f;
			mover.timeToWaitBeforeReturn = 1f;
			Child(p, "GroundDisc", new Vector3(0, 0, 190), typeof(BoxCollider), typeof(GroundDisc));
			foreach (Type cube in new[] { typeof(AngryCube), typeof(ScaredCube) }) {
				GameObject g = Child(p, cube.Name, new Vector3(cube == typeof(AngryCube) ? 4 : -4, 0, 200), typeof(Rigidbody), typeof(BoxCollider), cube);
				BaseEnemyCube c = (BaseEnemyCube)g.GetComponent(cube);
				c.MovementForce = 3f;
				c.proximityDistanceToActivate = 15f;
				c.proximityProgram = cube == typeof(AngryCube) ? BaseEnemyCube.EnemyProgram.attack : BaseEnemyCube.EnemyProgram.idle;	// the programs each script has
			}
		}
	}
}

// The scene's pointer wiring of a button (or slider): pointer down/up call Game.Button_OnDown/OnUp.
public class ScenePointer : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
	public string handlerName;
	public void OnPointerDown(PointerEventData eventData) { Scene.game.Button_OnDown(handlerName); }
	public void OnPointerUp(PointerEventData eventData) { Scene.game.Button_OnUp(handlerName); }
}
