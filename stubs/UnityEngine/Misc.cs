// Stand-in for Unity's engine (UnityEngine 4.x): time, screen, input, GUI, resources, saved prefs,
// the application, audio, animation, rendering and cameras, as plain records with nothing drawn.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine {
	public static class Time {
		public static float deltaTime;
		public static float timeScale = 1f;
	}

	/// <summary>A fixed screen.</summary>
	public static class Screen {
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
	}

	/// <summary>Set by the start program: a touch held this frame and its drag.</summary>
	public static class Input {
		public static bool held;
		public static float x, y;
		public static float GetAxis (string axisName) { return axisName == "Mouse X" ? x : axisName == "Mouse Y" ? y : 0; }
		public static bool GetMouseButton (int button) { return button == 0 && held; }
	}

	public class Texture : Object {
	}

	/// <summary>Records what each frame drew.</summary>
	public static class GUI {
		public static Color color = Color.white;
		public static List<KeyValuePair<Rect, Texture>> drawn = new List<KeyValuePair<Rect, Texture>>();
		public static void DrawTexture (Rect position, Texture image) { drawn.Add(new KeyValuePair<Rect, Texture>(position, image)); }
	}

	public static class Resources {
		/// <summary>A Texture for a file of that name under Resources/ beside the program, else null.</summary>
		public static Object Load (string path) {
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
			if (!Directory.Exists(dir) || Directory.GetFiles(dir, Path.GetFileName(path) + ".*").Length == 0) return null;
			return new Texture { name = Path.GetFileName(path) };
		}
	}

	/// <summary>Saved in a small text file of key=value lines at path.</summary>
	public static class PlayerPrefs {
		public static string path = "prefs.txt";
		static Dictionary<string, int> prefs;
		static string loaded;
		static Dictionary<string, int> Load () {
			if (loaded != path) {
				loaded = path;
				prefs = new Dictionary<string, int>();
				if (File.Exists(path)) {
					foreach (string line in File.ReadAllLines(path)) {
						string[] kv = line.Split('=');
						if (kv.Length == 2) prefs[kv[0]] = int.Parse(kv[1]);
					}
				}
			}
			return prefs;
		}
		public static int GetInt (string key) {
			int v;
			return Load().TryGetValue(key, out v) ? v : 0;
		}
		public static void SetInt (string key, int value) {
			Load()[key] = value;
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, int> kv in prefs) lines.Add(kv.Key + "=" + kv.Value);
			File.WriteAllLines(path, lines);
		}
	}

	/// <summary>Records what was asked, for the start program to act on.</summary>
	public static class Application {
		public static string levelToLoad, openedURL;
		public static bool quitRequested;
		public static void LoadLevel (string name) { levelToLoad = name; }
		public static void Quit () { quitRequested = true; }
		public static void OpenURL (string url) { openedURL = url; }
	}

	public static class AudioListener {
		public static float volume = 1f;
	}

	public class AudioSource : Behaviour {
	}

	public class Animator : Behaviour {
		Dictionary<string, bool> bools = new Dictionary<string, bool>();
		public void SetBool (string name, bool value) { bools[name] = value; }
		public bool GetBool (string name) { bool v; return bools.TryGetValue(name, out v) && v; }
	}

	public class AnimationState {
		public float speed = 1f, length;
	}

	public class Animation : Behaviour {
		Dictionary<string, AnimationState> clips = new Dictionary<string, AnimationState>();
		string playing;
		public void AddClip (string name, float length) { clips[name] = new AnimationState { length = length }; }
		public AnimationState this[string name] { get { AnimationState s; return clips.TryGetValue(name, out s) ? s : null; } }
		public void CrossFade (string name) { if (clips.ContainsKey(name)) playing = name; }
		public bool IsPlaying (string name) { return playing == name; }
	}

	public class Material {
		public Color color = Color.white;
	}

	public class Renderer : Component {
		public Material material = new Material();
		public bool isVisible { get { return gameObject.activeInHierarchy; } }
	}

	public class Camera : Behaviour {
		public float fieldOfView = 60f, orthographicSize = 1f;
		public Rect rect = new Rect(0, 0, 1, 1);
		/// <summary>The first active camera tagged "MainCamera".</summary>
		public static Camera main {
			get {
				GameObject g = Engine.Active(o => o.tag == "MainCamera" && o.GetComponent<Camera>() != null);
				return g == null ? null : g.GetComponent<Camera>();
			}
		}
		/// <summary>A plain perspective projection onto the fixed screen; z is the depth.</summary>
		public Vector3 WorldToScreenPoint (Vector3 position) {
			Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float f = Screen.height / 2f / (float)Math.Tan(fieldOfView * Math.PI / 360);
			return new Vector3(Screen.width / 2f + p.x * f / p.z, Screen.height / 2f + p.y * f / p.z, p.z);
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class RequireComponent : Attribute {
		public RequireComponent (Type type) { }
	}

	public class AddComponentMenu : Attribute {
		public AddComponentMenu (string menuName) { }
	}

	public class ExecuteInEditMode : Attribute {
	}
}
