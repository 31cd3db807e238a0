// Stand-in for Unity's static engine services (Time, Screen, Input, Application, Debug, PlayerPrefs, Resources, Physics)
// and its built-in components and assets (Camera, Renderer, Material, Texture, AudioSource, BoxCollider, GUIText, GUITexture,
// TextAsset, CanvasGroup). No rendering, no sound device: components keep their state.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		/// <summary>
		/// Unlike Unity, nothing in this stub advances deltaTime or time; they hold whatever is
		/// assigned.
		/// </summary>
		public static float deltaTime;
		public static float time;
	}

	public static class Screen
	{
		public static int width = 1024;
		public static int height = 768;
		public static int sleepTimeout;
	}

	public static class Input
	{
		internal static Touch[] current = new Touch[0];
		public static int touchCount { get { return current.Length; } }
		public static Touch[] touches { get { return current; } }
		public static Touch GetTouch(int index) { return current[index]; }
		/// <summary>
		/// Always 0 and false here, while Unity reads the real axes and keys.
		/// </summary>
		public static float GetAxis(string axis) { return 0f; }
		public static bool GetKeyDown(KeyCode key) { return false; }
	}

	public static class Application
	{
		public static RuntimePlatform platform = Environment.OSVersion.Platform == PlatformID.Win32NT ? RuntimePlatform.WindowsPlayer
			: OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;
		public static string loadedLevelName = "";
		/// <summary>
		/// Unity loads the named scene, but this stub only stores the name in Host.pendingLevel.
		/// </summary>
		public static void LoadLevel(string name) { Host.pendingLevel = name; }
		public static void Quit() { Host.QuitRequested = true; }
	}

	public static class Debug
	{
		public static void Log(object message) { Write(message); }
		public static void LogWarning(object message) { Write(message); }
		public static void LogError(object message) { Write(message); }

		static void Write(object message)
		{
			string s = message == null ? "Null" : message.ToString();
			Host.Log.Add(s);
			Console.WriteLine(s);
		}
	}

	/// <summary>PlayerPrefs kept in a JSON file (Host sets the file).</summary>
	public static class PlayerPrefs
	{
		static string file;
		static Dictionary<string, string> prefs = new Dictionary<string, string>();

		public static string File
		{
			get { return file; }
			set
			{
				file = value;
				prefs = System.IO.File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string>>(System.IO.File.ReadAllText(file)) : new Dictionary<string, string>();
			}
		}

		static void Save() { if (file != null) System.IO.File.WriteAllText(file, JsonSerializer.Serialize(prefs)); }

		public static bool HasKey(string key) { return prefs.ContainsKey(key); }
		public static int GetInt(string key) { string v; int i; return prefs.TryGetValue(key, out v) && int.TryParse(v, out i) ? i : 0; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { string v; return prefs.TryGetValue(key, out v) ? v : defaultValue; }
		/// <summary>
		/// Each setter rewrites the whole JSON file at once, whereas Unity writes prefs to disk on
		/// quit or on PlayerPrefs.Save.
		/// </summary>
		public static void SetInt(string key, int value) { prefs[key] = value.ToString(); Save(); }
		public static void SetString(string key, string value) { prefs[key] = value; Save(); }
		public static void DeleteKey(string key) { if (prefs.Remove(key)) Save(); }
		public static void DeleteAll() { prefs.Clear(); Save(); }
	}

	/// <summary>Assets under the output's Resources folder (case-insensitive), and prefabs the host registers.</summary>
	public static class Resources
	{
		static Dictionary<string, Object> loaded = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
		static Dictionary<string, string> files;

		public static void Register(string path, Object asset) { loaded[path] = asset; }

		internal static string PathOf(Object asset) { return loaded.Where(p => ReferenceEquals(p.Value, asset)).Select(p => p.Key).FirstOrDefault(); }

		internal static IEnumerable<Object> Loaded() { return loaded.Values; }

		static Dictionary<string, string> Files()
		{
			if (files != null) return files;
			files = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			string root = Path.Combine(AppContext.BaseDirectory, "Resources");
			if (Directory.Exists(root))
				foreach (string f in Directory.GetFiles(root, "*", SearchOption.AllDirectories))
				{
					string rel = Path.GetRelativePath(root, f).Replace('\\', '/');
					string key = rel.Substring(0, rel.Length - Path.GetExtension(rel).Length);
					if (!files.ContainsKey(key)) files[key] = f;
				}
			return files;
		}

		public static Object Load(string path)
		{
			Object o;
			if (loaded.TryGetValue(path, out o)) return o;
			string f;
			if (!Files().TryGetValue(path, out f)) return null;
			string name = Path.GetFileNameWithoutExtension(f), ext = Path.GetExtension(f).ToLowerInvariant();
			// Only .xml and .txt become TextAssets and .mat a Material. Any other file loads as an
			// empty Texture2D, unlike Unity, which returns the real asset type.
			if (ext == ".xml" || ext == ".txt") o = new TextAsset { text = Encoding.UTF8.GetString(System.IO.File.ReadAllBytes(f)) };
			else if (ext == ".mat") o = new Material(new Shader()) { mainTexture = new Texture2D { name = name } };
			else o = new Texture2D();
			o.name = name;
			o.asset = true;
			loaded[path] = o;
			return o;
		}

		public static Object Load(string path, Type type)
		{
			Object o = Load(path);
			return o != null && type.IsInstanceOfType(o) ? o : null;
		}

		public static Object[] LoadAll(string path)
		{
			string prefix = path.TrimEnd('/') + "/";
			return Files().Keys.Where(k => k.StartsWith(prefix, StringComparison.OrdinalIgnoreCase)).OrderBy(k => k)
				.Select(Load).Concat(loaded.Where(p => p.Key.StartsWith(prefix, StringComparison.OrdinalIgnoreCase)).Select(p => p.Value))
				.Distinct().ToArray();
		}
	}

	public static class Physics
	{
		/// <summary>The nearest active BoxCollider hit (axis-aligned box around its object's world position).</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit)
		{
			hit = new RaycastHit();
			Vector3 d = direction.normalized;
			float best = float.MaxValue;
			// Only enabled BoxColliders are tested, with no layer mask or distance limit, while
			// Unity's Raycast hits every collider type.
			foreach (BoxCollider b in Object.FindObjectsOfType(typeof(BoxCollider)).Cast<BoxCollider>())
			{
				if (!b.enabled) continue;
				Vector3 c = b.transform.position + b.center, h = b.size * 0.5f;
				float tmin = 0, tmax = float.MaxValue;
				bool miss = false;
				for (int i = 0; i < 3 && !miss; i++)
				{
					float o = i == 0 ? origin.x : i == 1 ? origin.y : origin.z, dd = i == 0 ? d.x : i == 1 ? d.y : d.z;
					float lo = (i == 0 ? c.x - h.x : i == 1 ? c.y - h.y : c.z - h.z), hi = (i == 0 ? c.x + h.x : i == 1 ? c.y + h.y : c.z + h.z);
					if (Math.Abs(dd) < 1e-8f) { if (o < lo || o > hi) miss = true; continue; }
					float t1 = (lo - o) / dd, t2 = (hi - o) / dd;
					if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
					tmin = Math.Max(tmin, t1);
					tmax = Math.Min(tmax, t2);
					if (tmin > tmax) miss = true;
				}
				if (!miss && tmin < best)
				{
					best = tmin;
					hit = new RaycastHit { point = origin + d * tmin, transform = b.transform, distance = tmin };
				}
			}
			return best < float.MaxValue;
		}
	}

	/// <summary>A pinhole camera looking straight down from its position: one world unit per pixel at the ground (y = 0).</summary>
	public class Camera : Behaviour
	{
		public static Camera main
		{
			get { return Object.FindObjectsOfType(typeof(Camera)).Cast<Camera>().FirstOrDefault(c => c.tag == "MainCamera"); }
		}

		public Ray ScreenPointToRay(Vector3 p)
		{
			Vector3 cam = transform.position;
			// Camera rotation and field of view are ignored here, while Unity projects through the
			// camera's real transform.
			var ground = new Vector3(cam.x + p.x - Screen.width / 2f, 0, cam.z + p.y - Screen.height / 2f);
			return new Ray(cam, ground - cam);
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 cam = transform.position;
			float t = Math.Abs(cam.y - p.y) < 1e-5f ? 1 : cam.y / (cam.y - p.y);
			Vector3 ground = cam + (p - cam) * t;
			return new Vector3(ground.x - cam.x + Screen.width / 2f, ground.z - cam.z + Screen.height / 2f, Vector3.Distance(cam, p));
		}
	}

	public class Texture : Object { }
	public class Texture2D : Texture { }
	public class AudioClip : Object { }
	public class TextAsset : Object { public string text; }

	public class Shader : Object
	{
		/// <summary>
		/// Unity returns null for an unknown shader name, but this stub always makes one.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		public Vector2 mainTextureScale = new Vector2(1, 1);
		public Vector2 mainTextureOffset;

		/// <summary>
		/// The shader argument is dropped, and HasProperty is always true, unlike Unity, which
		/// checks the shader's properties.
		/// </summary>
		public Material(Shader shader) { }
		internal Material Copy() { var m = (Material)MemberwiseClone(); m.destroyed = false; return m; }
		public bool HasProperty(string property) { return true; }
		public void SetTextureOffset(string property, Vector2 offset) { mainTextureOffset = offset; }
		public void SetTextureScale(string property, Vector2 scale) { mainTextureScale = scale; }
	}

	/// <summary>As in Unity, reading material gives this renderer its own copy of a shared one.</summary>
	public class Renderer : Component
	{
		public Material sharedMaterial;
		[NonSerialized] bool own;

		public Material material
		{
			get
			{
				if (!own && sharedMaterial != null) sharedMaterial = sharedMaterial.Copy();
				own = true;
				return sharedMaterial;
			}
			set { sharedMaterial = value; own = true; }
		}
	}

	public class BoxCollider : Component
	{
		public Vector3 size = Vector3.one;
		public Vector3 center;
		public bool enabled = true;
	}

	/// <summary>Records what it plays; no sound device.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool isPlaying;
		public AudioClip lastOneShot;

		/// <summary>
		/// isPlaying stays true until Stop, whereas Unity clears it when a non-looping clip ends.
		/// </summary>
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip c) { lastOneShot = c; }
	}

	public static class AudioListener
	{
		public static float volume = 1f;
	}

	public class GUITexture : Behaviour
	{
		public Rect pixelInset;
		public Texture texture;
	}

	public class GUIText : Behaviour
	{
		public string text = "";
		public int fontSize;
	}

	public class CanvasGroup : Component
	{
		public float alpha = 1f;
		public bool blocksRaycasts = true;
	}
}

namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour { public Color color = Color.white; }
	public class Image : Graphic { }
	public class Text : Graphic { public string text = ""; }

	/// <summary>A uGUI button: the host runs onClick when the player clicks it.</summary>
	public class Button : MonoBehaviour
	{
		public List<Action> onClick = new List<Action>();
		public void Click() { foreach (Action a in onClick.ToList()) a(); }
	}
}
