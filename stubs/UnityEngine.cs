// Stand-in for the Unity engine: not the engine, only the members that src/ and the example call,
// plus Host, which lets a console program build scenes and run frames. It renders nothing: each change
// of a Text, an Image's fill, an object's active state or the quality level is printed as one line.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine {

	//what the host needs to drive the engine: the scenes it can build, the active scene's objects and the frames
	public static class Host {
		public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<(IEnumerator routine, float wait)> coroutines = new List<(IEnumerator, float)>();
		internal static string sceneName = "";
		internal static bool building;

		//one line on the screen; the scene's saved state is not a change, so nothing is printed while it is built
		internal static void Show(string line) {
			if( !building ) Console.WriteLine(line);
		}

		internal static void Load(string name) {
			if( !scenes.TryGetValue(name, out Action build) ) throw new ArgumentException("no scene named " + name);
			objects = new List<GameObject>();
			coroutines.Clear();
			sceneName = name;
			building = true;
			try { build(); } finally { building = false; }
			foreach( MonoBehaviour script in Scripts() ) script.Call("Start");
		}

		static IEnumerable<MonoBehaviour> Scripts() {
			return objects.ToList().Where(o => o.activeSelf).SelectMany(o => o.components.OfType<MonoBehaviour>());
		}

		//one frame of the given length: Update on the active scripts, then the coroutines
		public static void Frame(float seconds) {
			Time.deltaTime = seconds;
			foreach( MonoBehaviour script in Scripts() ) script.Call("Update");
			foreach( var c in coroutines.ToList() ) {
				coroutines.Remove(c);
				if( c.wait - seconds > 0 ) coroutines.Add((c.routine, c.wait - seconds));
				else Step(c.routine);
			}
		}

		internal static void Step(IEnumerator routine) {
			if( routine.MoveNext() ) coroutines.Add((routine, (routine.Current as WaitForSeconds)?.seconds ?? 0));
		}
	}

	public class Object {
		public string name;

		public static Object Instantiate(Object original) {
			GameObject source = (GameObject)original;
			GameObject copy = new GameObject(source.name + "(Clone)");
			foreach( Component component in source.components.Where(c => !(c is Transform)) ) {
				Component clone = (Component)component.MemberwiseClone();
				clone.gameObject = copy;
				copy.components.Add(clone);
			}
			Host.Show(copy.name + ": shown");
			return copy;
		}

		public static void Destroy(Object obj) {
			if( obj is GameObject go ) Host.objects.Remove(go);
		}
	}

	public class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		public Transform transform { get; }
		public bool activeSelf { get; private set; } = true;

		public GameObject(string name) : this(name, true) { }

		//a prefab is an asset, not part of the scene
		internal GameObject(string name, bool inScene) {
			this.name = name;
			transform = AddComponent<Transform>();
			if( inScene ) Host.objects.Add(this);
		}

		public void SetActive(bool value) {
			if( activeSelf == value ) return;
			activeSelf = value;
			Host.Show(name + (value ? ": shown" : ": hidden"));
		}

		public T AddComponent<T>() where T : Component, new() {
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type) {
			Component component = (Component)Activator.CreateInstance(type);
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() {
			return components.OfType<T>().FirstOrDefault();
		}

		public T[] GetComponents<T>() {
			return components.OfType<T>().ToArray();
		}

		public Component GetComponent(Type type) {
			return components.FirstOrDefault(type.IsInstanceOfType);
		}

		public static GameObject Find(string name) {
			return Host.objects.FirstOrDefault(o => o.name == name && o.activeSelf);
		}

		//calls the method, public or private, on each script of this object; gives the host the last value returned
		public object SendMessage(string methodName, object value = null) {
			object result = null;
			foreach( MonoBehaviour script in GetComponents<MonoBehaviour>() ) {
				MethodInfo method = script.Method(methodName);
				if( method != null ) result = method.Invoke(script, method.GetParameters().Length == 0 ? null : new[] { value });
			}
			return result;
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;

		public T GetComponent<T>() {
			return gameObject.GetComponent<T>();
		}
	}

	public class Behaviour : Component { }

	public class MonoBehaviour : Behaviour {
		public MethodInfo Method(string methodName) {
			return GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		}

		internal void Call(string methodName) {
			Method(methodName)?.Invoke(this, null);
		}

		//runs to the first yield now, and on in the frames after
		public void StartCoroutine(IEnumerator routine) {
			Host.Step(routine);
		}
	}

	public class Transform : Component {
		public Vector3 position;
		public Transform parent;

		public void SetParent(Transform parent, bool worldPositionStays) {
			this.parent = parent;
		}
	}

	public class Collider : Component { }

	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z) {
			this.x = x; this.y = y; this.z = z;
		}

		public static float Distance(Vector3 a, Vector3 b) {
			return (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z));
		}
	}

	public struct Color {
		public float r, g, b, a;

		public Color(float r, float g, float b) {
			this.r = r; this.g = g; this.b = b; a = 1f;
		}
	}

	public static class Random {
		static readonly System.Random random = new System.Random();

		public static float Range(float min, float max) {
			return min + (float)random.NextDouble() * (max - min);
		}
	}

	public static class Mathf {
		public static float Floor(float f) { return (float)Math.Floor(f); }
		public static int RoundToInt(float f) { return (int)Math.Round(f); }
		public static int FloorToInt(float f) { return (int)Math.Floor(f); }
	}

	public static class Time {
		public static float deltaTime;
	}

	public static class AudioListener {
		public static float volume = 1f;
	}

	public static class QualitySettings {
		static int level = 3;

		public static int GetQualityLevel() { return level; }
		public static void IncreaseLevel() { SetLevel(level + 1); }
		public static void DecreaseLevel() { SetLevel(level - 1); }

		static void SetLevel(int value) {
			value = Math.Clamp(value, 0, 5);
			if( value == level ) return;
			level = value;
			Host.Show("quality: " + level);
		}
	}

	public class WaitForSeconds {
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class HeaderAttribute : Attribute {
		public HeaderAttribute(string header) { }
	}

	//no sign-in service here: every attempt fails
	public static class Social {
		public class LocalUser {
			public void Authenticate(Action<bool> callback) { callback(false); }
		}
		public static readonly LocalUser localUser = new LocalUser();
	}

	//kept in a file between launches, as the engine keeps them
	public static class PlayerPrefs {
		const string File = "PlayerPrefs.txt";
		static readonly Dictionary<string, string> prefs = System.IO.File.Exists(File)
			? System.IO.File.ReadAllLines(File).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1])
			: new Dictionary<string, string>();

		public static int GetInt(string key) { return int.TryParse(GetString(key), out int v) ? v : 0; }
		public static float GetFloat(string key) { return float.TryParse(GetString(key), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float v) ? v : 0f; }
		public static string GetString(string key) { return prefs.TryGetValue(key, out string v) ? v : ""; }
		public static void SetInt(string key, int value) { SetString(key, value.ToString()); }
		public static void SetFloat(string key, float value) { SetString(key, value.ToString("R", System.Globalization.CultureInfo.InvariantCulture)); }

		public static void SetString(string key, string value) {
			prefs[key] = value;
			System.IO.File.WriteAllLines(File, prefs.Select(p => p.Key + "=" + p.Value));
		}

		public static void DeleteAll() {
			prefs.Clear();
			System.IO.File.Delete(File);
		}
	}

	//a prefab for each JSON file in Resources/<path>/, which names component classes and their field values
	public static class Resources {
		public static Object[] LoadAll(string path, Type systemTypeInstance) {
			string folder = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			if( !Directory.Exists(folder) ) return new Object[0];
			return Directory.GetFiles(folder, "*.json").OrderBy(f => f, StringComparer.Ordinal).Select(file => {
				GameObject prefab = new GameObject(Path.GetFileNameWithoutExtension(file), false);
				foreach( JsonProperty component in JsonDocument.Parse(System.IO.File.ReadAllText(file)).RootElement.EnumerateObject() ) {
					Type type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(component.Name)).First(t => t != null);
					Component script = prefab.AddComponent(type);
					foreach( JsonProperty field in component.Value.EnumerateObject() ) {
						FieldInfo info = type.GetField(field.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
						info.SetValue(script, field.Value.Deserialize(info.FieldType));
					}
				}
				return (Object)prefab;
			}).ToArray();
		}
	}
}

namespace UnityEngine.UI {
	public class Text : MonoBehaviour {
		string value = "";
		public string text {
			get { return value; }
			set { if( this.value != value ) Host.Show(gameObject.name + ": " + value); this.value = value; }
		}
	}

	public class Image : MonoBehaviour {
		float fill = 1f;
		public float fillAmount {
			get { return fill; }
			set { if( fill != value ) Host.Show(gameObject.name + ": " + value); fill = value; }
		}
	}

	public class Toggle : MonoBehaviour {
		public bool isOn { get; set; } = true;
	}
}

namespace UnityEngine.SceneManagement {
	public struct Scene {
		public string name;
	}

	public static class SceneManager {
		//drops the active scene's objects, has the host build the named scene, and starts its scripts
		public static void LoadScene(string sceneName) { Host.Load(sceneName); }
		public static Scene GetActiveScene() { return new Scene { name = Host.sceneName }; }
	}
}
