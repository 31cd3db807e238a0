// Stand-in for the Unity player's runtime: the scene, messages by reflection, the player loop, coroutines, Destroy at frame end,
// Instantiate and level loading. Host is the part the Unity player plays: only the example (and the tests, through it) call it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		internal static List<GameObject> roots = new List<GameObject>();
		internal static List<GameObject> allObjects = new List<GameObject>();
		internal static List<Component> allComponents = new List<Component>();
		internal static List<Object> pendingDestroy = new List<Object>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static Dictionary<string, Action> levels = new Dictionary<string, Action>();
		internal static Dictionary<GameObject, GameObject> prefabOf = new Dictionary<GameObject, GameObject>();
		internal static bool building, assetMode;
		internal static string pendingLevel;
		static Action afterLoad, afterStarts;
		static bool afterStartsArmed;
		static Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

		/// <summary>What Debug wrote, in order.</summary>
		public static List<string> Log = new List<string>();
		/// <summary>Exceptions thrown by the game's messages (Unity logs them and goes on).</summary>
		public static List<string> Errors = new List<string>();
		/// <summary>Touches of the next frame.</summary>
		public static Touch[] touches = new Touch[0];
		public static bool QuitRequested;
		/// <summary>Input the host delivers in the next frame, after the Updates (as NGUI's UICamera does in its Update).</summary>
		public static Action input;

		public static void Seed(int seed) { Random.rng = new System.Random(seed); }

		/// <summary>Registers a level builder and loads it now.</summary>
		public static void LoadLevel(string name, Action builder)
		{
			levels[name] = builder;
			Load(name);
		}

		/// <summary>Objects created inside build are assets (prefabs): outside the scene until instantiated.</summary>
		public static GameObject Prefab(Func<GameObject> build)
		{
			bool was = assetMode;
			assetMode = true;
			try { return build(); }
			finally { assetMode = was; }
		}

		public static IEnumerable<GameObject> SceneObjects()
		{
			return allObjects.Where(g => !g.destroyed && g.IsInScene).ToList();
		}

		internal static bool IsLevelObject(GameObject g) { return g.fromLevel; }

		/// <summary>A prefab (an asset at the root) by name.</summary>
		internal static GameObject FindPrefab(string name)
		{
			return allObjects.FirstOrDefault(g => g.asset && !g.destroyed && g.transform.parentT == null && g.name == name);
		}

		/// <summary>Loads a level at the end of the frame, then runs afterLoad; afterStarts runs once its objects have had Start.</summary>
		internal static void LoadLevelThen(string name, Action afterLoad, Action afterStarts)
		{
			pendingLevel = name;
			Host.afterLoad = afterLoad;
			Host.afterStarts = afterStarts;
		}

		public static GameObject SourcePrefab(GameObject clone)
		{
			GameObject p;
			return prefabOf.TryGetValue(clone, out p) ? p : null;
		}

		internal static void Load(string name)
		{
			// Every non-asset root is destroyed on load, so nothing carries over to the next
			// level, whereas Unity keeps objects marked with DontDestroyOnLoad.
			foreach (GameObject g in roots.ToList()) if (!g.asset) DestroyNow(g);
			coroutines.Clear();
			pendingDestroy.Clear();
			Application.loadedLevelName = name;
			building = true;
			try { levels[name](); }
			finally { building = false; }
			foreach (Component c in allComponents.ToList())
				if (!c.IsDead && c.go.IsInScene && c.go.activeInHierarchy) WakeComponent(c);
		}

		/// <summary>Runs one frame of the player loop with the given delta time.</summary>
		public static void Frame(float dt)
		{
			Time.deltaTime = dt;
			Time.time += dt;
			Input.current = touches;
			RunStarts();
			if (afterStartsArmed)
			{
				afterStartsArmed = false;
				Action a = afterStarts;
				afterStarts = null;
				a();
			}
			// Each frame sends FixedUpdate exactly once and then Update, and never sends
			// LateUpdate. Unity instead runs FixedUpdate on its own fixed timestep, zero or more
			// times a frame, and calls LateUpdate after every Update.
			foreach (string msg in new[] { "FixedUpdate", "Update" })
				foreach (Component c in allComponents.ToList())
					if (c is Behaviour b && b.started && b.isOn && !b.IsDead && b.go.activeInHierarchy && b.go.IsInScene) Call(b, msg);
			if (input != null)
			{
				Action a = input;
				input = null;
				a();
			}
			foreach (Coroutine co in coroutines.ToList())
			{
				if (co.done || co.owner.IsDead || !co.owner.go.activeInHierarchy) { coroutines.Remove(co); continue; }
				if ((co.waitFor != null && !co.waitFor.done) || Time.time < co.waitUntil) continue;
				co.waitFor = null;
				Step(co);
				if (co.done) coroutines.Remove(co);
			}
			EndOfFrame();
		}

		static void RunStarts()
		{
			for (int pass = 0; pass < 10; pass++)
			{
				var todo = allComponents.OfType<Behaviour>().Where(b => !b.started && b.isOn && !b.IsDead && b.go.IsInScene && b.go.activeInHierarchy).ToList();
				if (todo.Count == 0) return;
				foreach (Behaviour b in todo)
				{
					if (b.started || b.IsDead) continue;
					b.started = true;
					Call(b, "Start");
				}
			}
		}

		static void EndOfFrame()
		{
			while (pendingDestroy.Count > 0)
			{
				var list = pendingDestroy.ToList();
				pendingDestroy.Clear();
				foreach (Object o in list) DestroyNow(o);
			}
			if (pendingLevel != null)
			{
				string l = pendingLevel;
				pendingLevel = null;
				Load(l);
				if (afterLoad != null)
				{
					Action a = afterLoad;
					afterLoad = null;
					a();
					afterStartsArmed = afterStarts != null;
				}
			}
		}

		/// <summary>Sends a message to every component in the scene (OnApplicationQuit, OnApplicationPause).</summary>
		public static void Broadcast(string msg, params object[] args)
		{
			foreach (Component c in allComponents.ToList())
				if (!c.IsDead && c.go.IsInScene) Call(c, msg, args.Length == 0 ? null : args);
		}

		internal static void DestroyNow(Object o)
		{
			if (o is Transform t) o = t.go;
			if (o is GameObject g)
			{
				if (g.destroyed) return;
				foreach (GameObject d in g.SelfAndDescendants().ToList())
				{
					d.destroyed = true;
					foreach (Component c in d.components) { c.destroyed = true; allComponents.Remove(c); }
					allObjects.Remove(d);
					prefabOf.Remove(d);
				}
				if (g.transform.parentT != null) g.transform.parentT.children.Remove(g.transform);
				else roots.Remove(g);
			}
			else if (o is Component c)
			{
				c.destroyed = true;
				c.go.components.Remove(c);
				allComponents.Remove(c);
			}
			else o.destroyed = true;
		}

		internal static void Activated(GameObject g, bool value)
		{
			if (!value)
			{
				foreach (GameObject d in g.SelfAndDescendants())
					foreach (Component c in d.components) if (c is Behaviour b) b.isOn = false;
				return;
			}
			if (building || !g.IsInScene || !g.activeInHierarchy) return;
			foreach (GameObject d in g.SelfAndDescendants().ToList())
				if (d.activeInHierarchy)
					foreach (Component c in d.components.ToList()) WakeComponent(c);
		}

		internal static void WakeComponent(Component c)
		{
			if (c.IsDead || !c.go.activeInHierarchy) return;
			if (!c.awoken)
			{
				c.awoken = true;
				Call(c, "Awake");
			}
			if (c is Behaviour b && b.enabled && !b.isOn && !b.IsDead && b.go.activeInHierarchy)
			{
				b.isOn = true;
				Call(b, "OnEnable");
			}
		}

		internal static MethodInfo FindMethod(Type type, string name, int argc)
		{
			var key = (type, name, argc);
			MethodInfo m;
			if (methods.TryGetValue(key, out m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length == argc);
			methods[key] = m;
			return m;
		}

		/// <summary>Calls a message on a component, as Unity does: any access level, logging what it throws.</summary>
		public static void Call(Component c, string name, object[] args = null)
		{
			MethodInfo m = FindMethod(c.GetType(), name, args == null ? 0 : args.Length);
			if (m == null) return;
			try
			{
				object r = m.Invoke(c, args);
				if (r is IEnumerator e && c is MonoBehaviour mb) StartCoroutine(mb, e);
			}
			catch (TargetInvocationException ex)
			{
				Report(ex.InnerException);
			}
		}

		static void Report(Exception ex)
		{
			string s = ex.GetType().Name + ": " + ex.Message + "\n" + ex.StackTrace;
			Errors.Add(s);
			Debug.LogError(string.Join("\n", s.Split('\n').Take(3)));
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var co = new Coroutine { owner = owner };
			co.stack.Push(routine);
			Step(co);
			if (!co.done) coroutines.Add(co);
			return co;
		}

		static void Step(Coroutine co)
		{
			while (co.stack.Count > 0)
			{
				IEnumerator top = co.stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception ex) { Report(ex); co.stack.Clear(); break; }
				if (!moved) { co.stack.Pop(); continue; }
				object cur = top.Current;
				if (cur is WaitForSeconds w) { co.waitUntil = Time.time + w.seconds; return; }
				if (cur is Coroutine c) { if (c.done) continue; co.waitFor = c; return; }
				if (cur is IEnumerator e) { co.stack.Push(e); continue; }
				return;
			}
			co.done = true;
		}

		internal static bool PathEndsWith(GameObject g, string path)
		{
			string[] parts = path.Split('/');
			Transform t = g.transform;
			for (int i = parts.Length - 1; i >= 0; i--)
			{
				if (t == null || t.go.name != parts[i]) return false;
				t = t.parentT;
			}
			return true;
		}

		// Instantiate: copies the hierarchy; Unity-serialized fields (public ones) of the game's components are copied and
		// references into the copied hierarchy point at the copies; the stand-ins' own components copy all their fields.
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original is Component oc ? oc.go : (GameObject)original;
			var map = new Dictionary<object, object>();
			bool was = assetMode;
			assetMode = false;
			GameObject copy;
			try { copy = CopyTree(src, map); }
			finally { assetMode = was; }
			copy.name = src.name + "(Clone)";
			copy.transform.localPosition = position ?? src.transform.position;
			copy.transform.localRotation = rotation ?? src.transform.rotation;
			foreach (var pair in map)
				if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
			prefabOf[copy] = src.asset ? src : SourcePrefab(src);
			if (copy.activeInHierarchy) Activated(copy, true);
			return original is Component ? (Object)map[original] : copy;
		}

		static GameObject CopyTree(GameObject src, Dictionary<object, object> map)
		{
			var g = new GameObject(src.name) { tag = src.tag, layer = src.layer };
			g.activeSelf = src.activeSelf;
			map[src] = g;
			map[src.transform] = g.transform;
			g.transform.localPosition = src.transform.localPosition;
			g.transform.localRotation = src.transform.localRotation;
			g.transform.localScale = src.transform.localScale;
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				var n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.go = g;
				g.components.Add(n);
				allComponents.Add(n);
				map[c] = n;
			}
			foreach (Transform ch in src.transform.children)
				CopyTree(ch.go, map).transform.parent = g.transform;
			return g;
		}

		static void CopyFields(Component from, Component to, Dictionary<object, object> map)
		{
			bool stub = from.GetType().Assembly == typeof(Host).Assembly || from.GetType().Assembly.GetName().Name == "Stubs";
			for (Type t = from.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
			{
				if (t == typeof(Behaviour) || t == typeof(MonoBehaviour)) continue;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// Only public fields of the game's types are copied, whereas Unity also copies
					// private fields marked SerializeField. Remap rebuilds only arrays and
					// List<T>, so any other reference a field holds is shared by the original and
					// the clone; Unity gives the clone its own copy of a serializable class
					// instance.
					if (f.IsInitOnly || f.IsNotSerialized || !(stub || f.IsPublic)) continue;
					f.SetValue(to, Remap(f.GetValue(from), map));
				}
			}
			if (from is Behaviour fb) ((Behaviour)to).enabled = fb.enabled;
		}

		static object Remap(object v, Dictionary<object, object> map)
		{
			if (v == null) return null;
			object m;
			if (v is Object && map.TryGetValue(v, out m)) return m;
			if (v is Array a)
			{
				var n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(Remap(a.GetValue(i), map), i);
				return n;
			}
			if (v is IList l && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				var n = (IList)Activator.CreateInstance(v.GetType());
				foreach (object o in l) n.Add(Remap(o, map));
				return n;
			}
			return v;
		}
	}
}
