// Stand-in for the Unity engine: time, input, application, saved preferences, resources, physics,
// camera, animator state machines and the parts that draw or play (they only hold their values).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; private set; }
		public static float time { get; private set; }
		public static int frameCount { get; private set; }
		public static int captureFramerate;

		internal static void Reset() { deltaTime = time = 0; frameCount = captureFramerate = 0; }

		internal static void Advance()
		{
			frameCount++;
			// Each frame is a fixed 1/60 second unless captureFramerate is set, whereas Unity
			// measures real elapsed time when captureFramerate is 0.
			deltaTime = captureFramerate > 0 ? 1f / captureFramerate : 1f / 60f;
			time += deltaTime;
		}
	}

	public enum KeyCode { Escape }

	/// <summary>Fed by the host; presses and releases last one frame.</summary>
	public static class Input
	{
		public static Vector3 mousePosition;
		static bool down, up;
		static KeyCode? key;

		/// <summary>
		/// The button number is ignored, so any press answers for every button, where Unity tells
		/// buttons apart.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return down; }
		public static bool GetMouseButtonUp(int button) { return up; }
		public static bool GetKeyDown(KeyCode code) { return key == code; }

		public static void Press(Vector3 position) { mousePosition = position; down = true; }
		public static void Release(Vector3 position) { mousePosition = position; up = true; }
		/// <summary>
		/// Holds one key per frame: a second PressKey in the same frame replaces the first.
		/// </summary>
		public static void PressKey(KeyCode code) { key = code; }
		internal static void EndFrame() { down = up = false; key = null; }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 720 by 1280, where Unity reports the real window size.
		/// </summary>
		public static int width = 720;
		public static int height = 1280;
	}

	public static class Application
	{
		public static int loadedLevel { get; internal set; }
		public static bool quitRequested;

		/// <summary>Loads at the end of the frame.</summary>
		public static void LoadLevel(int index) { Engine.pendingLevel = index; }

		public static void Quit()
		{
			PlayerPrefs.Save();
			quitRequested = true;
		}

		/// <summary>
		/// Only prints the address, where Unity opens it with the system's handler.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }

		// There is no renderer: the shot is a blank one-pixel image.
		public static void CaptureScreenshot(string filename, int superSize)
		{
			File.WriteAllBytes(filename, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg=="));
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	/// <summary>Kept in memory and written to the file at path on Save (and on Quit).</summary>
	public static class PlayerPrefs
	{
		public static string path;
		static Dictionary<string, string> values;

		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null)
				{
					values = new Dictionary<string, string>();
					if (path != null && File.Exists(path))
						foreach (string line in File.ReadAllLines(path))
						{
							int i = line.IndexOf('=');
							if (i > 0) values[line.Substring(0, i)] = line.Substring(i + 1);
						}
				}
				return values;
			}
		}

		internal static void Reload() { values = null; }
		public static void SetInt(string key, int value) { Values[key] = value.ToString(); }
		public static int GetInt(string key, int defaultValue = 0) { return Values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue; }
		public static void SetString(string key, string value) { Values[key] = value; }
		public static string GetString(string key, string defaultValue = "") { return Values.TryGetValue(key, out string v) ? v : defaultValue; }
		public static void DeleteAll() { Values.Clear(); }

		public static void Save()
		{
			if (path == null) return;
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> kv in Values) lines.Add(kv.Key + "=" + kv.Value);
			File.WriteAllLines(path, lines);
		}
	}

	public class TextAsset : Object
	{
		public string text;
	}

	public static class Resources
	{
		/// <summary>The host's prefabs by name; anything else is src/Resources/NAME.txt beside the build.</summary>
		public static Func<string, Object> loader;

		public static Object Load(string name)
		{
			Object found = loader?.Invoke(name);
			if (!ReferenceEquals(found, null)) return found;
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", name + ".txt");
			return File.Exists(file) ? new TextAsset { name = name, text = File.ReadAllText(file) } : null;
		}
	}

	public struct RaycastHit
	{
		public Collider collider;
		public float distance;
	}

	public abstract class Collider : Component
	{
		internal abstract bool Hit(Ray ray, out float distance);
		internal abstract bool Overlaps(Vector3 point, float radius);
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;

		float WorldRadius { get { Vector3 s = transform.lossyScale; return radius * Mathf.Max(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)); } }

		internal override bool Hit(Ray ray, out float distance)
		{
			Vector3 toCenter = transform.TransformPoint(center) - ray.origin;
			float along = Vector3.Dot(toCenter, ray.direction);
			float r = WorldRadius;
			float miss = Vector3.Dot(toCenter, toCenter) - along * along;
			distance = along - (float)Math.Sqrt(Math.Max(0, r * r - miss));
			return miss <= r * r && along >= 0;
		}

		internal override bool Overlaps(Vector3 point, float r)
		{
			return Vector3.Distance(transform.TransformPoint(center), point) <= WorldRadius + r;
		}
	}

	/// <summary>An axis-aligned box in world space.</summary>
	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		void Bounds(out Vector3 min, out Vector3 max)
		{
			Vector3 c = transform.TransformPoint(center);
			Vector3 s = transform.lossyScale;
			Vector3 half = new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), Math.Abs(size.z * s.z)) * 0.5f;
			min = c - half;
			max = c + half;
		}

		internal override bool Hit(Ray ray, out float distance)
		{
			Bounds(out Vector3 min, out Vector3 max);
			float near = 0, far = float.MaxValue;
			float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
			float[] lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-9f)
				{
					if (o[i] < lo[i] || o[i] > hi[i]) { distance = 0; return false; }
					continue;
				}
				float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			distance = near;
			return near <= far;
		}

		internal override bool Overlaps(Vector3 point, float r)
		{
			Bounds(out Vector3 min, out Vector3 max);
			Vector3 nearest = new Vector3(Math.Clamp(point.x, min.x, max.x), Math.Clamp(point.y, min.y, max.y), Math.Clamp(point.z, min.z, max.z));
			return Vector3.Distance(nearest, point) <= r;
		}
	}

	public static class Physics
	{
		static List<Collider> Colliders()
		{
			List<Collider> all = new List<Collider>();
			foreach (GameObject go in Engine.objects)
				if (!go.destroyed && go.activeInHierarchy)
					foreach (Component c in go.components) if (c is Collider col) all.Add(col);
			return all;
		}

		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
		{
			hit = new RaycastHit { distance = float.MaxValue };
			foreach (Collider c in Colliders())
				if (c.Hit(ray, out float d) && d <= maxDistance && d < hit.distance) hit = new RaycastHit { collider = c, distance = d };
			return hit.collider != null;
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			return Colliders().FindAll(c => c.Overlaps(position, radius)).ToArray();
		}
	}

	/// <summary>Orthographic, looking along its forward axis.</summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 10;

		public static Camera main
		{
			get
			{
				// Takes the first object tagged MainCamera that has a Camera, without the check
				// that Unity makes that the camera is enabled.
				foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
					if (go.GetComponent<Camera>() is Camera c) return c;
				return null;
			}
		}

		float HalfWidth { get { return orthographicSize * Screen.width / Screen.height; } }

		public Ray ScreenPointToRay(Vector3 p)
		{
			Vector3 offset = new Vector3((p.x / Screen.width - 0.5f) * 2 * HalfWidth, (p.y / Screen.height - 0.5f) * 2 * orthographicSize, 0);
			return new Ray(transform.position + transform.rotation * offset, transform.rotation * Vector3.forward);
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			return new Vector3((local.x / (2 * HalfWidth) + 0.5f) * Screen.width, (local.y / (2 * orthographicSize) + 0.5f) * Screen.height, local.z);
		}
	}

	public struct AnimatorStateInfo { }

	public class StateMachineBehaviour : Object
	{
		public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
	}

	/// <summary>
	/// The host's definition of an animator: timed states (0 frames waits) that carry behaviours,
	/// and transitions on a trigger, a bool or both, from one state or from any.
	/// </summary>
	public class RuntimeAnimatorController : Object
	{
		public class State
		{
			public string name, next;
			public int frames;
			public StateMachineBehaviour[] behaviours;
		}

		public class Transition
		{
			public string from, to, trigger, boolName;
			public bool boolValue = true;
		}

		public string entry = "Idle";
		public List<State> states = new List<State>();
		public List<Transition> transitions = new List<Transition>();

		internal State Find(string name) { return states.Find(s => s.name == name); }
	}

	public class Animator : Behaviour
	{
		/// <summary>
		/// Never read by Tick, so states advance one frame per Tick whatever the speed, where Unity
		/// scales playback by it.
		/// </summary>
		public float speed = 1;
		public RuntimeAnimatorController runtimeAnimatorController;
		string state;
		int framesInState;
		HashSet<string> triggers = new HashSet<string>();
		Dictionary<string, bool> bools = new Dictionary<string, bool>();


		public bool GetBool(string name) { return bools.TryGetValue(name, out bool b) && b; }
		public void SetBool(string name, bool value) { bools[name] = value; }

		// A trigger is used up by its transition: set again while its state plays, it is dropped.
		public void SetTrigger(string name)
		{
			RuntimeAnimatorController.State s = runtimeAnimatorController?.Find(state ?? "");
			if (s != null && s.frames > 0 && runtimeAnimatorController.transitions.Exists(t => t.trigger == name && t.to == state)) return;
			triggers.Add(name);
		}

		internal override void Remap(Func<Object, Object> map)
		{
			triggers = new HashSet<string>();
			bools = new Dictionary<string, bool>();
			state = null;
		}

		internal void Tick()
		{
			RuntimeAnimatorController c = runtimeAnimatorController;
			if (c == null) return;
			if (state == null) state = c.entry;
			framesInState++;
			RuntimeAnimatorController.State s = c.Find(state);
			if (s != null && s.frames > 0 && framesInState >= s.frames)
			{
				Enter(s.next ?? c.entry);
				return;
			}
			foreach (RuntimeAnimatorController.Transition t in c.transitions)
			{
				if ((t.from != null && t.from != state) || t.to == state) continue;
				if (t.boolName != null && GetBool(t.boolName) != t.boolValue) continue;
				if (t.trigger != null)
				{
					if (!triggers.Remove(t.trigger)) continue;
				}
				else if (t.boolName == null) continue;
				Enter(t.to);
				return;
			}
		}

		void Enter(string next)
		{
			RuntimeAnimatorController.State old = runtimeAnimatorController.Find(state);
			state = next;
			framesInState = 0;
			if (old?.behaviours != null)
				foreach (StateMachineBehaviour b in old.behaviours) b.OnStateExit(this, new AnimatorStateInfo(), 0);
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material;
	}

	public class MeshRenderer : Renderer { }

	public class SpriteRenderer : Renderer
	{
		public Color color = Color.white;
	}

	public class MeshFilter : Component
	{
		public Mesh mesh;
	}

	public class Mesh : Object { }
	public class Material : Object { }
	public class Sprite : Object { }

	public class ParticleSystem : Component
	{
		public Color startColor;
		public float startDelay;
		public void Play() { }
		public void Stop() { }
	}

	public class AudioSource : Behaviour
	{
		public float pitch = 1;
		public void Play() { }
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	public enum TextAnchor { UpperLeft, MiddleLeft, MiddleCenter, MiddleRight }
	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
}
