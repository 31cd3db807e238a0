// Stand-in for UnitySerializer (its LevelSerializer and attributes), written from the game's calls. SerializeLevel writes, for every
// scene object, the serialized members of its components: public and [SerializeThis] fields, all fields of [SerializeAll] classes,
// and public properties that can be read and written, never [DoNotSerialize], [NonSerialized] or static ones; components of
// [DoNotSerialize] classes are skipped. Plain objects are
// written field by field by the same rules, scene objects by path, assets by name, and for each object instantiated at the scene's
// root from a prefab, that prefab. LoadSavedLevel reloads the level at the end of the frame, instantiates those objects again,
// writes the saved values once the new objects have had Awake and Start, then sends OnDeserialized.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json.Nodes;
using UnityEngine;

[AttributeUsage(AttributeTargets.Class)]
public sealed class SerializeAll : Attribute { }

[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
public sealed class SerializeThis : Attribute { }

[AttributeUsage(AttributeTargets.Class | AttributeTargets.Field | AttributeTargets.Property)]
public sealed class DoNotSerialize : Attribute { }

public static class LevelSerializer
{
	static List<string> prefabPaths = new List<string>();
	const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

	public static bool IsDeserializing { get; private set; }

	/// <summary>
	/// In this stub the path is only added to prefabPaths, and nothing reads that list; loading
	/// finds prefabs through Resources.Load and Host.FindPrefab. UnitySerializer, unlike this stub,
	/// searches the added paths for prefabs when it recreates saved objects.
	/// </summary>
	public static void AddPrefabPath(string path)
	{
		if (!prefabPaths.Contains(path)) prefabPaths.Add(path);
	}

	// ---- saving ----

	public static string SerializeLevel()
	{
		var keys = Keys();
		var ids = new Dictionary<object, int>(ReferenceEqualityComparer.Instance);
		var clones = new JsonArray();
		var comps = new JsonArray();
		foreach (GameObject g in Host.SceneObjects())
		{
			GameObject prefab = Host.SourcePrefab(g);
			if (prefab != null && g.transform.parent == null && !Host.IsLevelObject(g))
				clones.Add(new JsonObject
				{
					["prefab"] = Resources.PathOf(prefab) ?? prefab.name,
					["key"] = keys[g],
					["position"] = Write(g.transform.position, typeof(Vector3), keys, ids),
					["rotation"] = Write(g.transform.rotation, typeof(Quaternion), keys, ids),
				});
			foreach (Component c in g.AllComponents())
			{
				if ((c.GetType().Namespace ?? "").StartsWith("UnityEngine") || c.GetType().IsDefined(typeof(DoNotSerialize), true)) continue;
				var fields = new JsonObject();
				foreach (Member m in SavedMembers(c.GetType(), typeof(MonoBehaviour)))
					fields[m.Name] = Write(m.Get(c), m.Type, keys, ids);
				comps.Add(new JsonObject { ["object"] = keys[g], ["type"] = c.GetType().FullName, ["index"] = IndexOf(c), ["fields"] = fields });
			}
		}
		return new JsonObject { ["level"] = Application.loadedLevelName, ["clones"] = clones, ["components"] = comps }.ToJsonString();
	}

	/// <summary>The fields UnitySerializer keeps, declared by the type and its bases up to (not including) the given one.</summary>
	static IEnumerable<FieldInfo> SavedFields(Type type, Type stop)
	{
		for (Type t = type; t != null && t != stop && t != typeof(object) && t != typeof(Component); t = t.BaseType)
		{
			bool all = t.IsDefined(typeof(SerializeAll), false) || type.IsDefined(typeof(SerializeAll), false);
			foreach (FieldInfo f in t.GetFields(Fields))
			{
				if (f.IsDefined(typeof(DoNotSerialize), false) || f.IsNotSerialized || f.IsLiteral) continue;
				if (f.IsPublic || all || f.IsDefined(typeof(SerializeThis), false)) yield return f;
			}
		}
	}

	/// <summary>A saved field or property.</summary>
	sealed class Member
	{
		public string Name;
		public Type Type;
		public Func<object, object> Get;
		public Action<object, object> Set;
	}

	static IEnumerable<Member> SavedMembers(Type type, Type stop)
	{
		foreach (FieldInfo f in SavedFields(type, stop))
			yield return new Member { Name = f.Name, Type = f.FieldType, Get = f.GetValue, Set = f.SetValue };
		for (Type t = type; t != null && t != stop && t != typeof(object) && t != typeof(Component); t = t.BaseType)
			foreach (PropertyInfo p in t.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
			{
				if (p.IsDefined(typeof(DoNotSerialize), false) || p.GetIndexParameters().Length > 0 || p.GetMethod == null || p.SetMethod == null || !p.SetMethod.IsPublic) continue;
				PropertyInfo q = p;
				yield return new Member { Name = "." + p.Name, Type = p.PropertyType, Get = o => q.GetValue(o), Set = (o, v) => q.SetValue(o, v) };
			}
	}

	static int IndexOf(Component c)
	{
		return c.gameObject.AllComponents().Where(x => x.GetType() == c.GetType()).ToList().IndexOf(c);
	}

	/// <summary>A path of "name[k]" steps, k counting same-named siblings, for every scene object.</summary>
	static Dictionary<GameObject, string> Keys()
	{
		var keys = new Dictionary<GameObject, string>();
		var count = new Dictionary<string, int>();
		foreach (GameObject g in Host.SceneObjects())
		{
			string parent = g.transform.parent == null ? "" : keys[g.transform.parent.gameObject] + "/";
			string k = parent + g.name;
			int n;
			count.TryGetValue(k, out n);
			count[k] = n + 1;
			keys[g] = k + "[" + n + "]";
		}
		return keys;
	}

	static JsonNode Write(object v, Type declared, Dictionary<GameObject, string> keys, Dictionary<object, int> ids)
	{
		if (v == null) return null;
		Type t = v.GetType();
		if (t.IsEnum) return JsonValue.Create(Convert.ToInt64(v));
		if (v is string s) return JsonValue.Create(s);
		if (v is bool b) return JsonValue.Create(b);
		if (t.IsPrimitive || v is decimal)
		{
			double d = Convert.ToDouble(v);
			return double.IsFinite(d) ? JsonValue.Create(d) : JsonValue.Create(d.ToString(System.Globalization.CultureInfo.InvariantCulture));
		}
		if (v is UnityEngine.Object o)
		{
			if (!o) return null;
			GameObject g = o as GameObject ?? (o as Component)?.gameObject;
			if (g != null && keys.ContainsKey(g))
				return new JsonObject { ["$ref"] = keys[g], ["$c"] = o is Component ? t.FullName : null, ["$i"] = o is Component c ? IndexOf(c) : 0 };
			return new JsonObject { ["$asset"] = o.name, ["$t"] = t.FullName };
		}
		if (v is Delegate || v is IEnumerator || v is YieldInstruction || v is System.Xml.XmlNode) return null;
		if (v is IList list && (t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))))
		{
			Type e = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
			var a = new JsonArray();
			foreach (object x in list) a.Add(Write(x, e, keys, ids));
			return a;
		}
		if (v is IEnumerable) return null;
		var obj = new JsonObject();
		if (!t.IsValueType)
		{
			int id;
			if (ids.TryGetValue(v, out id)) return new JsonObject { ["$oid"] = id };
			ids[v] = id = ids.Count;
			obj["$id"] = id;
		}
		if (t != declared) obj["$type"] = t.FullName;
		if (t.IsValueType) foreach (FieldInfo f in AllFields(t)) obj[f.Name] = Write(f.GetValue(v), f.FieldType, keys, ids);
		else foreach (Member m in SavedMembers(t, null)) obj[m.Name] = Write(m.Get(v), m.Type, keys, ids);
		return obj;
	}

	static IEnumerable<FieldInfo> AllFields(Type t) { return t.GetFields(Fields); }

	// ---- loading ----

	public static void LoadSavedLevel(string data)
	{
		JsonObject doc = JsonNode.Parse(data).AsObject();
		IsDeserializing = true;
		Host.LoadLevelThen((string)doc["level"], () =>
		{
			foreach (JsonNode c in doc["clones"].AsArray())
			{
				var prefab = Resources.Load((string)c["prefab"]) as GameObject ?? Host.FindPrefab(Tail((string)c["prefab"]));
				if (prefab == null) continue;
				var ids0 = new Dictionary<int, object>();
				UnityEngine.Object.Instantiate(prefab, (Vector3)Read(c["position"], typeof(Vector3), null, ids0), (Quaternion)Read(c["rotation"], typeof(Quaternion), null, ids0));
			}
		}, () => Restore(doc));
	}

	static string Tail(string path) { return path.Substring(path.LastIndexOf('/') + 1); }

	static void Restore(JsonObject doc)
	{
		Dictionary<string, GameObject> objects = Keys().ToDictionary(p => p.Value, p => p.Key);
		var ids = new Dictionary<int, object>();
		assets = LoadedAssets();
		foreach (JsonNode entry in doc["components"].AsArray())
		{
			GameObject g;
			if (!objects.TryGetValue((string)entry["object"], out g)) continue;
			Component c = g.AllComponents().Where(x => x.GetType().FullName == (string)entry["type"]).ElementAtOrDefault((int)entry["index"]);
			if (c == null) continue;
			var members = SavedMembers(c.GetType(), typeof(MonoBehaviour)).ToList();
			foreach (var pair in entry["fields"].AsObject())
			{
				Member m = members.FirstOrDefault(x => x.Name == pair.Key);
				if (m != null) m.Set(c, Read(pair.Value, m.Type, objects, ids));
			}
		}
		IsDeserializing = false;
		Host.Broadcast("OnDeserialized");
	}

	static List<UnityEngine.Object> assets = new List<UnityEngine.Object>();

	/// <summary>The assets in memory, as Resources.FindObjectsOfTypeAll sees them: those loaded from Resources, the prefabs with
	/// their components, and every other asset (clip, material, texture) that a component of the scene or of a prefab holds.</summary>
	static List<UnityEngine.Object> LoadedAssets()
	{
		var found = Resources.Loaded().ToList();
		foreach (GameObject g in Host.allObjects.Where(g => g.asset && !g.destroyed)) { found.Add(g); found.AddRange(g.AllComponents()); }
		foreach (Component c in Host.allComponents.Where(c => c))
			for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Fields))
				{
					object v = f.GetValue(c);
					IEnumerable held = v is UnityEngine.Object ? new[] { v } : v as IList;
					if (held != null) found.AddRange(held.OfType<UnityEngine.Object>().Where(x => x && !(x is GameObject) && !(x is Component)));
				}
		return found;
	}

	static object Read(JsonNode n, Type declared, Dictionary<string, GameObject> objects, Dictionary<int, object> ids)
	{
		if (n == null) return declared.IsValueType ? Activator.CreateInstance(declared) : null;
		if (declared.IsEnum) return Enum.ToObject(declared, (long)n.GetValue<double>());
		if (declared == typeof(string)) return (string)n;
		if (declared == typeof(bool)) return (bool)n;
		if (declared.IsPrimitive || declared == typeof(decimal))
		{
			double d = n.GetValueKind() == System.Text.Json.JsonValueKind.String ? double.Parse((string)n, System.Globalization.CultureInfo.InvariantCulture) : n.GetValue<double>();
			return Convert.ChangeType(d, declared);
		}
		if (n is JsonArray a)
		{
			Type e = declared.IsArray ? declared.GetElementType() : declared.GetGenericArguments()[0];
			if (declared.IsArray)
			{
				Array arr = Array.CreateInstance(e, a.Count);
				for (int i = 0; i < a.Count; i++) arr.SetValue(Read(a[i], e, objects, ids), i);
				return arr;
			}
			var list = (IList)Activator.CreateInstance(declared);
			foreach (JsonNode x in a) list.Add(Read(x, e, objects, ids));
			return list;
		}
		JsonObject o = n.AsObject();
		if (o.ContainsKey("$ref"))
		{
			GameObject g;
			if (objects == null || !objects.TryGetValue((string)o["$ref"], out g)) return null;
			if (o["$c"] == null) return declared.IsInstanceOfType(g) ? g : null;
			Component c = g.AllComponents().Where(x => x.GetType().FullName == (string)o["$c"]).ElementAtOrDefault((int)o["$i"]);
			return c != null && declared.IsInstanceOfType(c) ? c : null;
		}
		if (o.ContainsKey("$asset"))
		{
			return assets.FirstOrDefault(x => x.name == (string)o["$asset"] && declared.IsInstanceOfType(x));
		}
		if (o.ContainsKey("$oid"))
		{
			object seen;
			return ids.TryGetValue((int)o["$oid"], out seen) ? seen : null;
		}
		Type t = o.ContainsKey("$type") ? FindType((string)o["$type"]) ?? declared : declared;
		object v = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
			? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
		if (o.ContainsKey("$id")) ids[(int)o["$id"]] = v;
		if (t.IsValueType)
		{
			foreach (FieldInfo f in AllFields(t))
				if (o.ContainsKey(f.Name)) f.SetValue(v, Read(o[f.Name], f.FieldType, objects, ids));
		}
		else
			foreach (Member m in SavedMembers(t, null))
				if (o.ContainsKey(m.Name)) m.Set(v, Read(o[m.Name], m.Type, objects, ids));
		return v;
	}

	static Type FindType(string name)
	{
		return AppDomain.CurrentDomain.GetAssemblies().Select(asm => asm.GetType(name)).FirstOrDefault(x => x != null);
	}
}
