// Stand-in for Unity's UnityEngine object model (Object, Component, Behaviour, MonoBehaviour, GameObject, Transform).
// A plain stand-in: enough engine for the game's scripts to run; no rendering. Written from the game's calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string _name = "";
		internal bool destroyed;
		internal bool asset;

		public virtual string name { get { return _name; } set { _name = value; } }

		internal virtual bool IsDead { get { return destroyed; } }

		public static implicit operator bool(Object o) { return !(o is null) && !o.IsDead; }

		public static bool operator ==(Object a, Object b)
		{
			bool an = a is null || a.IsDead, bn = b is null || b.IsDead;
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object other ? this == other : o is null && IsDead; }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static void Destroy(Object o) { if (o) Host.pendingDestroy.Add(o); }
		public static void DestroyImmediate(Object o) { if (o) Host.DestroyNow(o); }

		public static Object Instantiate(Object original) { return Host.Clone(original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Host.Clone(original, position, rotation); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Host.Clone(original, null, null); }

		public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
		public static Object[] FindObjectsOfType(Type type)
		{
			if (type == typeof(GameObject)) return Host.SceneObjects().Where(g => g.activeInHierarchy).ToArray();
			// typed like Unity's, so that `as T[]` works
			Object[] found = Host.SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components).Where(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray();
			var typed = (Object[])Array.CreateInstance(type, found.Length);
			Array.Copy(found, typed, found.Length);
			return typed;
		}
		public static Object[] FindSceneObjectsOfType(Type type) { return FindObjectsOfType(type); }
	}

	public class Component : Object
	{
		internal GameObject go;
		internal bool awoken;

		internal override bool IsDead { get { return destroyed || go == null || go.IsDead; } }
		public override string name { get { return go != null ? go.name : base.name; } set { if (go != null) go.name = value; } }
		public Transform transform { get { return go.transform; } }
		public GameObject gameObject { get { return go; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }

		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(); }
		public void SendMessage(string method, object arg = null) { go.SendMessage(method, arg); }
	}

	public class Behaviour : Component
	{
		bool _enabled = true;
		internal bool started, isOn;

		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if (_enabled == value) return;
				_enabled = value;
				if (!value) isOn = false;
				else if (awoken && go.activeInHierarchy && go.IsInScene) { isOn = true; Host.Call(this, "OnEnable"); }
			}
		}
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal float waitUntil;
		internal Coroutine waitFor;
		internal bool done;
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartCoroutine(this, routine); }

		public Coroutine StartCoroutine(string methodName)
		{
			MethodInfo m = Host.FindMethod(GetType(), methodName, 0);
			return StartCoroutine((IEnumerator)m.Invoke(this, null));
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool activeSelf = true;
		internal bool fromLevel = Host.building;
		Transform _transform;

		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			_transform = new Transform();
			_transform.go = this;
			components.Add(_transform);
			Host.allObjects.Add(this);
			Host.roots.Add(this);
			if (Host.assetMode) asset = true;
		}

		public Transform transform { get { return _transform; } }
		public GameObject gameObject { get { return this; } }

		internal bool IsInScene
		{
			get { GameObject r = _transform.root.go; return !r.asset && !r.destroyed; }
		}

		public bool activeInHierarchy
		{
			get { for (Transform t = _transform; t != null; t = t.parentT) if (!t.go.activeSelf) return false; return true; }
		}

		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

		public void SetActive(bool value)
		{
			activeSelf = value;
			Host.Activated(this, value);
		}

		public void SetActiveRecursively(bool value)
		{
			SetAll(value);
			Host.Activated(this, value);
		}

		void SetAll(bool value)
		{
			activeSelf = value;
			foreach (Transform c in _transform.children) c.go.SetAll(value);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(rc.type) == null) AddComponent(rc.type);
			var c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			components.Add(c);
			Host.allComponents.Add(c);
			if (!Host.building && IsInScene && activeInHierarchy) Host.WakeComponent(c);
			return c;
		}

		internal List<Component> AllComponents() { return components.Where(c => !c.destroyed).ToList(); }

		internal Component GetComponent(Type type) { return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c)); }

		public T GetComponent<T>() { return (T)(object)components.FirstOrDefault(c => !c.destroyed && c is T); }

		public T GetComponentInChildren<T>()
		{
			return GetComponentsInChildren<T>().FirstOrDefault();
		}

		public T[] GetComponentsInChildren<T>()
		{
			var list = new List<T>();
			if (_transform.parentT == null || _transform.parentT.go.activeInHierarchy) Collect(list);
			return list.ToArray();
		}

		void Collect<T>(List<T> list)
		{
			if (!activeSelf) return;
			foreach (Component c in components) if (!c.destroyed && c is T t) list.Add(t);
			foreach (Transform ch in _transform.children) ch.go.Collect(list);
		}

		internal IEnumerable<GameObject> SelfAndDescendants()
		{
			yield return this;
			foreach (Transform ch in _transform.children.ToList())
				foreach (GameObject g in ch.go.SelfAndDescendants()) yield return g;
		}

		/// <summary>
		/// Here a message with no receiver is skipped without a word, whereas Unity's SendMessage,
		/// with its default RequireReceiver option, logs an error.
		/// </summary>
		public void SendMessage(string method, object arg = null)
		{
			foreach (Component c in components.ToList())
				if (!c.destroyed) Host.Call(c, method, arg == null ? null : new[] { arg });
		}

		public static GameObject Find(string name)
		{
			return Host.SceneObjects().FirstOrDefault(g => g.activeInHierarchy && Host.PathEndsWith(g, name));
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			return Host.SceneObjects().FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Host.SceneObjects().Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
		}
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform parentT;
		internal List<Transform> children = new List<Transform>();

		public Vector3 localPosition = Vector3.zero;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return parentT; }
			set
			{
				if (parentT == value) return;
				if (parentT != null) parentT.children.Remove(this); else Host.roots.Remove(go);
				parentT = value;
				if (value != null) value.children.Add(this); else Host.roots.Add(go);
			}
		}

		public Transform root { get { Transform t = this; while (t.parentT != null) t = t.parentT; return t; } }

		public Quaternion rotation
		{
			get { return parentT == null ? localRotation : parentT.rotation * localRotation; }
			set { localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
		}

		public Vector3 position
		{
			get { return parentT == null ? localPosition : parentT.TransformPoint(localPosition); }
			set { localPosition = parentT == null ? value : parentT.InverseTransformPoint(value); }
		}

		public Vector3 localEulerAngles
		{
			get { return localRotation.eulerAngles; }
			set { localRotation = Quaternion.Euler(value.x, value.y, value.z); }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }

		Vector3 LossyScale { get { return parentT == null ? localScale : Vector3.Scale(parentT.LossyScale, localScale); } }

		internal Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(LossyScale, p); }

		internal Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 v = Quaternion.Inverse(rotation) * (p - position), s = LossyScale;
			return new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);
		}

		public int GetChildCount() { return children.Count; }
		public Transform GetChild(int index) { return children[index]; }

		public Transform Find(string name)
		{
			string[] parts = name.Split('/');
			Transform t = this;
			foreach (string p in parts)
			{
				t = t.children.FirstOrDefault(c => c.go.name == p);
				if (t == null) return null;
			}
			return t;
		}

		public void Translate(float x, float y, float z) { localPosition = localPosition + rotation * new Vector3(x, y, z); }

		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		internal Type type;
		public RequireComponent(Type type) { this.type = type; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }
}
