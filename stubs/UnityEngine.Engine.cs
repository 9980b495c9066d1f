// Plain stand-in for the Unity engine (not Unity's code), written from this project's calls:
// the stand-in's own host API (Engine: frame loop, contacts, joint breaks) and its object bookkeeping.
// Unity has no such class; the host (example, tests) plays Unity's part through it.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public static class Engine
	{
		static List<GameObject> all = new List<GameObject>();
		static List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		// When set, exceptions thrown by scripts are passed here (as Unity logs them) instead of thrown.
		public static Action<Exception> OnException;

		// Host hooks (the example's scene): FindMissing(path) is asked when GameObject.Find finds nothing
		// (it may make the object, or return null); MissingComponent(go, type) when GetComponent finds none.
		public static Func<string, GameObject> FindMissing;
		public static Func<GameObject, Type, Component> MissingComponent;

		// Host: the live scene objects (not prefabs), in creation order.
		public static List<GameObject> Objects()
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject g in all) if (!g.isDestroyed && !g.transform.root.gameObject.asset) list.Add(g);
			return list;
		}

		public static void Reset()
		{
			foreach (GameObject g in new List<GameObject>(all))
				if (!g.isDestroyed && g.transform.parent == null) DestroyNow(g);
			all.Clear();
			pendingDestroy.Clear();
			Time.Reset();
			Input.Reset();
			PlayerPrefs.DeleteAll();
			Resources.Reset();
			AudioListener.volume = 1f;
			AudioListener.pause = false;
			EventSystems.EventSystem.current = null;
			FindMissing = null;
			MissingComponent = null;
		}

		public static void Run(float seconds)
		{
			int frames = (int)Math.Round(seconds * 60f);
			for (int i = 0; i < frames; i++) Frame(1f / 60f);
		}

		public static void Frame(float deltaTime)
		{
			FlushDestroys(false);
			Input.BeginFrame();
			Time.BeginFrame(deltaTime);
			List<MonoBehaviour> scripts = new List<MonoBehaviour>();
			foreach (GameObject g in Live())
				if (g.activeInHierarchy)
					foreach (Component c in g.components.ToArray())
						if (c is MonoBehaviour m) scripts.Add(m);
			foreach (MonoBehaviour m in scripts) EnsureStarted(m);
			while (Time.fixedTimeInternal + Time.fixedDeltaTime <= Time.timeInternal && Time.fixedDeltaTime > 0f)
			{
				Time.fixedTimeInternal += Time.fixedDeltaTime;
				Time.inFixed = true;
				try
				{
					foreach (MonoBehaviour m in scripts)
						if (EnsureStarted(m)) Send(m, "FixedUpdate");
					foreach (GameObject g in Live())
						if (g.activeInHierarchy)
							foreach (Component c in g.components.ToArray())
								if (c is Rigidbody rb && !rb.isDestroyed) rb.Step(Time.fixedDeltaTime);
				}
				finally { Time.inFixed = false; }
			}
			foreach (MonoBehaviour m in scripts)
				if (EnsureStarted(m)) Send(m, "Update");
			foreach (MonoBehaviour m in scripts)
				if (EnsureStarted(m)) Send(m, "LateUpdate");
			FlushDestroys(true);
		}

		static bool EnsureStarted(MonoBehaviour m)
		{
			if (m.isDestroyed || !m.enabledFlag || !m.gameObject.activeInHierarchy) return false;
			if (!m.started)
			{
				m.started = true;
				// A Start declared to return IEnumerator is only invoked here, which by C# rules
				// builds the iterator without running its body; Unity runs such a Start as a
				// coroutine.
				Send(m, "Start");
			}
			return !m.isDestroyed && m.enabledFlag && m.gameObject.activeInHierarchy;
		}

		/// <summary>
		/// Messages are sent once both objects have a Collider, with no Rigidbody check; Unity
		/// sends trigger messages only when at least one of the pair has a Rigidbody.
		/// </summary>
		public static void Trigger(GameObject a, GameObject b, bool enter)
		{
			string msg = enter ? "OnTriggerEnter" : "OnTriggerExit";
			Collider ca = a.GetComponent<Collider>(), cb = b.GetComponent<Collider>();
			if (ca == null || cb == null) throw new ArgumentException("Engine.Trigger: " + (ca == null ? a.name : b.name) + " has no Collider");
			SendAll(a, msg, cb);
			SendAll(b, msg, ca);
		}

		/// <summary>
		/// No Collider or Rigidbody is checked here; Unity sends collision messages only between
		/// colliders where at least one object has a non-kinematic Rigidbody.
		/// </summary>
		public static void Collide(GameObject a, GameObject b, bool enter)
		{
			string msg = enter ? "OnCollisionEnter" : "OnCollisionExit";
			SendAll(a, msg, new Collision(b, a));
			SendAll(b, msg, new Collision(a, b));
		}

		public static void BreakJoint(Joint j)
		{
			if (j == null) return;
			// The argument passed is the joint's breakForce setting; Unity passes the force that
			// was applied when the joint broke.
			SendAll(j.gameObject, "OnJointBreak", j.breakForce);
			DestroyNow(j);
		}

		// A GameObject kept out of the scene (a prefab): Find does not see it, its scripts do not wake;
		// objects parented under it belong to it. Instantiate puts a copy into the scene.
		public static GameObject NewPrefab(string name) { return new GameObject(name, true); }

		static void SendAll(GameObject g, string msg, object arg)
		{
			if (g == null || !g.activeInHierarchy) return;
			foreach (Component c in g.components.ToArray())
				if (c is MonoBehaviour m && !m.isDestroyed) Send(m, msg, arg);
		}

		internal static void Send(Component c, string name) { Send(c, name, null); }
		internal static void Send(Component c, string name, object arg)
		{
			MethodInfo mi = FindMethod(c.GetType(), name);
			if (mi == null) return;
			try
			{
				mi.Invoke(c, mi.GetParameters().Length == 0 ? null : new object[] { arg });
			}
			catch (TargetInvocationException e)
			{
				if (OnException != null) OnException(e.InnerException);
				else ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
		}

		static MethodInfo FindMethod(Type type, string name)
		{
			string key = type.FullName + ":" + name;
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (mi.Name != name || mi.IsGenericMethodDefinition) continue;
					int n = mi.GetParameters().Length;
					bool unityShape = (name == "Awake" || name == "Start" || name == "Update" || name == "FixedUpdate" || name == "LateUpdate"
						|| name == "OnEnable" || name == "OnDisable" || name == "OnDestroy") ? n == 0 : n <= 1;
					if (unityShape && (found == null || n > found.GetParameters().Length)) found = mi;
				}
				if (found != null) break;
			}
			methods[key] = found;
			return found;
		}

		internal static void Register(GameObject g) { all.Add(g); }

		internal static List<GameObject> Live()
		{
			List<GameObject> list = new List<GameObject>(all.Count);
			foreach (GameObject g in all) if (!g.isDestroyed) list.Add(g);
			return list;
		}

		internal static GameObject Find(string path)
		{
			GameObject found = FindLive(path);
			return found == null && FindMissing != null ? FindMissing(path) : found;
		}
		static GameObject FindLive(string path)
		{
			bool rooted = path.StartsWith("/");
			string[] parts = path.Trim('/').Split('/');
			foreach (GameObject g in all)
			{
				if (g.isDestroyed || g.name != parts[parts.Length - 1] || !g.activeInHierarchy) continue;
				Transform t = g.transform;
				bool ok = true;
				for (int i = parts.Length - 2; i >= 0 && ok; i--)
				{
					t = t.parent;
					ok = t != null && t.name == parts[i];
				}
				if (ok && rooted && t.parent != null) ok = false;
				if (ok) return g;
			}
			return null;
		}

		internal static List<Component> SubtreeComponents(GameObject g, bool includeInactive)
		{
			List<Component> list = new List<Component>();
			Collect(g, includeInactive, list);
			return list;
		}
		static void Collect(GameObject g, bool includeInactive, List<Component> list)
		{
			if (g.isDestroyed || (!includeInactive && !g.ActiveChain)) return;
			foreach (Component c in g.components) if (!c.isDestroyed) list.Add(c);
			foreach (Transform ch in g.transform.children) Collect(ch.gameObject, includeInactive, list);
		}

		// Brings the lifecycle of a subtree in line with its state: Awake, OnEnable, OnDisable.
		internal static void Refresh(GameObject g)
		{
			if (g == null || g.isDestroyed) return;
			bool activeHere = g.activeInHierarchy;
			foreach (Component c in g.components.ToArray())
			{
				if (!(c is MonoBehaviour m) || m.isDestroyed || m.go != g) continue;
				if (activeHere && !m.awoken)
				{
					m.awoken = true;
					Send(m, "Awake");
				}
				bool shouldLive = !m.isDestroyed && m.enabledFlag && g.activeInHierarchy;
				if (shouldLive && !m.live) { m.live = true; Send(m, "OnEnable"); }
				else if (!shouldLive && m.live) { m.live = false; Send(m, "OnDisable"); }
			}
			foreach (Transform ch in g.transform.children.ToArray()) Refresh(ch.gameObject);
		}

		internal static void ScheduleDestroy(Object o, float at)
		{
			pendingDestroy.Add(new KeyValuePair<Object, float>(o, at));
		}

		static void FlushDestroys(bool endOfFrame)
		{
			if (pendingDestroy.Count == 0) return;
			List<KeyValuePair<Object, float>> due = new List<KeyValuePair<Object, float>>();
			foreach (var p in pendingDestroy) if (p.Value <= Time.timeInternal) due.Add(p);
			foreach (var p in due) pendingDestroy.Remove(p);
			foreach (var p in due) if (!p.Key.isDestroyed) DestroyNow(p.Key);
		}

		internal static void DestroyNow(Object o)
		{
			if (o.isDestroyed) return;
			// A Transform passed in destroys its whole GameObject in this stub, whereas Unity
			// refuses to destroy a Transform component and logs an error instead.
			if (o is GameObject g)
			{
				if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
				g.transform.parentTr = null;
				DestroyTree(g);
			}
			else if (o is Transform t) DestroyNow(t.gameObject);
			else if (o is Component c)
			{
				Retire(c);
				if (c.go != null) c.go.components.Remove(c);
			}
			else o.isDestroyed = true;
		}
		static void DestroyTree(GameObject g)
		{
			foreach (Transform ch in g.transform.children.ToArray()) DestroyTree(ch.gameObject);
			foreach (Component c in g.components.ToArray()) Retire(c);
			g.isDestroyed = true;
			all.Remove(g);
		}
		static void Retire(Component c)
		{
			if (c is MonoBehaviour m)
			{
				if (m.live) { m.live = false; Send(m, "OnDisable"); }
				if (m.awoken) Send(m, "OnDestroy");
			}
			c.isDestroyed = true;
		}

		// Instantiate: deep copy of a GameObject tree (or of the tree of a component, returning its copy).
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject srcRoot = original as GameObject ?? (original as Component)?.gameObject;
			if (srcRoot == null)
			{
				Object copy = (Object)CloneMember.Invoke(original, null);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<object, object> map = new Dictionary<object, object>();
			GameObject root = CopyTree(srcRoot, map);
			root.name = srcRoot.name + "(Clone)";
			foreach (KeyValuePair<object, object> p in new List<KeyValuePair<object, object>>(map))
				if (p.Key is Component sc && !(sc is Transform && sc.GetType() == typeof(Transform)))
					CopyFields(sc, (Component)p.Value, map);
			root.transform.localPosition = position ?? srcRoot.transform.position;
			root.transform.localRotation = rotation ?? srcRoot.transform.rotation;
			root.transform.localScale = srcRoot.transform.lossyScale;
			Refresh(root);
			return (Object)map[original];
		}
		static MethodInfo CloneMember = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		static GameObject CopyTree(GameObject src, Dictionary<object, object> map)
		{
			GameObject dst = new GameObject(src.name, false);
			dst.tag = src.tag; dst.layer = src.layer; dst.active = src.active;
			map[src] = dst;
			foreach (Component c in src.components)
			{
				if (c.isDestroyed) continue;
				Component n;
				if (c is Transform)
				{
					if (c is RectTransform) dst.AddComponent(typeof(RectTransform));
					n = dst.transform;
					Transform st = (Transform)c;
					dst.transform.lpos = st.lpos; dst.transform.lrot = st.lrot; dst.transform.lscale = st.lscale;
				}
				else
				{
					n = (Component)Activator.CreateInstance(c.GetType(), true);
					n.go = dst;
					dst.components.Add(n);
				}
				map[c] = n;
			}
			foreach (Transform ch in src.transform.children)
			{
				if (ch.isDestroyed) continue;
				GameObject cc = CopyTree(ch.gameObject, map);
				cc.transform.parentTr = dst.transform;
				dst.transform.children.Add(cc.transform);
			}
			return dst;
		}

		static readonly HashSet<Type> engineBases = new HashSet<Type> { typeof(Object), typeof(Component), typeof(Transform) };

		static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
		{
			for (Type t = src.GetType(); t != null && !engineBases.Contains(t); t = t.BaseType)
			{
				// Every non-readonly instance field is copied, private ones included; Unity's
				// Instantiate copies only serialized fields, so there a private field without
				// SerializeField keeps the value its constructor and initializers give it.
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly) continue;
					f.SetValue(dst, CopyValue(f.GetValue(src), map));
				}
			}
		}

		static object CopyValue(object v, Dictionary<object, object> map)
		{
			if (v == null) return null;
			object mapped;
			if (v is Object && map.TryGetValue(v, out mapped)) return mapped;
			if (v is Events.UnityEventBase ue) return ue.Copy();
			if (v is Array a)
			{
				Array copy = (Array)a.Clone();
				if (!a.GetType().GetElementType().IsValueType)
					for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map), i);
				return copy;
			}
			Type vt = v.GetType();
			if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
			{
				System.Collections.IList src = (System.Collections.IList)v;
				System.Collections.IList copy = (System.Collections.IList)Activator.CreateInstance(vt);
				foreach (object e in src) copy.Add(CopyValue(e, map));
				return copy;
			}
			return v;
		}
	}
}
