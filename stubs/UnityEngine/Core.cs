// Stand-in for the Unity engine (no renderer, no sound): objects, components, the scene, the frame
// loop, deferred Destroy, scene loads and coroutines, written from what the game's scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		public virtual string name { get; set; }

		// A destroyed object compares equal to null, as in the engine.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = ReferenceEquals(a, null) || a.destroyed;
			bool bNull = ReferenceEquals(b, null) || b.destroyed;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return base.GetHashCode(); }
		/// <summary>
		/// Gives the bare name, where Unity's ToString adds the type in brackets after it.
		/// </summary>
		public override string ToString() { return name; }

		/// <summary>
		/// Only a GameObject is queued; passing a component does nothing in this stub, whereas
		/// Unity removes that component from its object.
		/// </summary>
		public static void Destroy(Object obj)
		{
			GameObject go = obj as GameObject;
			if (!ReferenceEquals(go, null) && !go.destroyed && !Engine.pendingDestroy.Contains(go)) Engine.pendingDestroy.Add(go);
		}

		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
			go.transform.root.gameObject.keepOnLoad = true;
		}

		// Components of active scene objects.
		public static T[] FindObjectsOfType<T>() where T : Component
		{
			List<T> found = new List<T>();
			foreach (GameObject go in Engine.objects)
				if (!go.destroyed && go.activeInHierarchy)
					foreach (Component c in go.components) if (c is T t) found.Add(t);
			return found.ToArray();
		}

		/// <summary>
		/// Both overloads cast the original to GameObject, so passing a component throws an
		/// InvalidCastException here, whereas Unity clones the component's whole object and returns
		/// the copied component.
		/// </summary>
		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)(Object)Engine.Clone((GameObject)(Object)original, null);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			GameObject clone = Engine.Clone((GameObject)(Object)original, null);
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			return (T)(Object)clone;
		}
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool inScene;
		internal bool keepOnLoad;
		internal bool activeSelf_ = true;
		public string tag = "Untagged";
		public int layer;

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			inScene = !Engine.prefabMode;
			Transform t = Engine.cloningRect || Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
			t.gameObject = this;
			this.components.Add(t);
			if (inScene) Engine.objects.Add(this);
			foreach (Type type in components)
				if (!typeof(Transform).IsAssignableFrom(type)) AddComponent(type);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return activeSelf_; } }
		public bool activeInHierarchy
		{
			get { return activeSelf_ && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		/// <summary>
		/// Only Awake is sent when an object wakes: this stub never sends OnEnable or OnDisable,
		/// which Unity sends when activation changes.
		/// </summary>
		public void SetActive(bool value)
		{
			activeSelf_ = value;
			if (value && inScene && activeInHierarchy) Engine.AwakeTree(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			if (inScene && activeInHierarchy && !Engine.building) Engine.Wake(c);
			return c;
		}

		public T GetComponent<T>() where T : class { return GetComponent(typeof(T)) as T; }

		public Component GetComponent(Type type)
		{
			foreach (Component c in components) if (type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T GetComponentInChildren<T>() where T : class
		{
			T[] all = GetComponentsInChildren<T>();
			return all.Length > 0 ? all[0] : null;
		}

		// Includes the object itself and skips inactive objects.
		public T[] GetComponentsInChildren<T>() where T : class
		{
			List<T> found = new List<T>();
			Collect(this, found);
			return found.ToArray();
		}

		static void Collect<T>(GameObject go, List<T> found) where T : class
		{
			if (!go.activeSelf_) return;
			foreach (Component c in go.components) if (c is T t) found.Add(t);
			foreach (Transform child in go.transform.children) Collect(child.gameObject, found);
		}

		// Active scene objects only.
		public static GameObject Find(string name)
		{
			// Matches the whole name only, so a path with a slash, which Unity follows down the
			// hierarchy, finds nothing here.
			foreach (GameObject go in Engine.objects)
				if (!go.destroyed && go.name == name && go.activeInHierarchy) return go;
			return null;
		}

		/// <summary>
		/// A tag with no match gives an empty array, even a tag that was never defined, where Unity
		/// throws for an undefined tag.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> found = new List<GameObject>();
			foreach (GameObject go in Engine.objects)
				if (!go.destroyed && go.tag == tag && go.activeInHierarchy) found.Add(go);
			return found.ToArray();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		internal bool awoken;
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() where T : class { return gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() where T : class { return gameObject.GetComponentsInChildren<T>(); }

		internal Component CloneFor(GameObject owner)
		{
			Component c = (Component)MemberwiseClone();
			c.gameObject = owner;
			c.awoken = false;
			return c;
		}

		// Lets a clone point its own references at the clone hierarchy.
		internal virtual void Remap(Func<Object, Object> map) { }
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// A plain field here: setting it sends no OnEnable or OnDisable, unlike Unity's property.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;
		Action update;
		bool updateLooked;

		internal void Call(string message)
		{
			MethodInfo m = Engine.Message(GetType(), message);
			if (m != null) m.Invoke(this, null);
		}

		internal void Update_()
		{
			if (!updateLooked)
			{
				MethodInfo m = Engine.Message(GetType(), "Update");
				if (m != null) update = (Action)Delegate.CreateDelegate(typeof(Action), this, m);
				updateLooked = true;
			}
			update?.Invoke();
		}

		internal override void Remap(Func<Object, Object> map) { started = false; update = null; updateLooked = false; }

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = this, routine = routine };
			if (c.Step()) Engine.coroutines.Add(c);
			return c;
		}
	}

	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal float resumeAt;

		// Runs to the next yield; false when the routine has ended.
		internal bool Step()
		{
			if (!routine.MoveNext()) return false;
			// Only WaitForSeconds delays; any other yielded value, including a nested IEnumerator
			// or Coroutine, resumes on the next frame instead of being waited for as in Unity.
			resumeAt = routine.Current is WaitForSeconds w ? Time.time + w.seconds : Time.time;
			return true;
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform parent_;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent { get { return parent_; } }
		public Transform root { get { return parent_ == null ? this : parent_.root; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		public Vector3 lossyScale
		{
			get { return parent_ == null ? localScale : Vector3.Scale(parent_.lossyScale, localScale); }
		}

		public Vector3 position
		{
			get { return parent_ == null ? localPosition : parent_.TransformPoint(localPosition); }
			set { localPosition = parent_ == null ? value : parent_.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parent_ == null ? localRotation : parent_.rotation * localRotation; }
			set { localRotation = parent_ == null ? value : Quaternion.Inverse(parent_.rotation) * value; }
		}

		public Vector3 up { get { return rotation * Vector3.up; } }

		public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 s = lossyScale;
			Vector3 local = Quaternion.Inverse(rotation) * (p - position);
			return new Vector3(local.x / s.x, local.y / s.y, local.z / s.z);
		}

		public void Rotate(float x, float y, float z) { localRotation = localRotation * Quaternion.Euler(x, y, z); }

		public void SetParent(Transform p) { SetParent(p, true); }

		public void SetParent(Transform p, bool worldPositionStays)
		{
			Vector3 pos = position;
			Quaternion rot = rotation;
			Vector3 scale = lossyScale;
			parent_?.children.Remove(this);
			parent_ = p;
			p?.children.Add(this);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				localScale = new Vector3(scale.x / ps.x, scale.y / ps.y, scale.z / ps.z);
			}
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta;
		public Vector2 offsetMin;
		public Vector2 anchoredPosition { get { return localPosition; } set { localPosition = new Vector3(value.x, value.y, localPosition.z); } }
		public Vector3 anchoredPosition3D { get { return localPosition; } set { localPosition = value; } }
		/// <summary>
		/// Always placed at 0,0 with the size of sizeDelta, whereas Unity's rect starts at minus
		/// the pivot times the size and adds the anchors' spread to the size.
		/// </summary>
		public Rect rect { get { return new Rect(0, 0, sizeDelta.x, sizeDelta.y); } }
	}

	/// <summary>
	/// The stand-in's own loop, driven by the host: frames, scene loads through registered
	/// builders, deferred destruction and coroutines.
	/// </summary>
	public static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<GameObject> pendingDestroy = new List<GameObject>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static bool building;
		internal static int pendingLevel = -1;
		static Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

		/// <summary>Objects created while set stay out of the scene: templates and prefabs.</summary>
		public static bool prefabMode;
		internal static bool cloningRect;

		/// <summary>Forgets every object and all engine state, as a new start of the program.</summary>
		public static void Reset(int seed)
		{
			foreach (GameObject go in objects)
			{
				go.destroyed = true;
				foreach (Component c in go.components) c.destroyed = true;
			}
			objects.Clear();
			pendingDestroy.Clear();
			coroutines.Clear();
			pendingLevel = -1;
			prefabMode = building = false;
			Application.loadedLevel = 0;
			Application.quitRequested = false;
			Time.Reset();
			Input.EndFrame();
			Random.Seed(seed);
			PlayerPrefs.Reload();
			AudioListener.volume = 1;
		}

		internal static MethodInfo Message(Type type, string name)
		{
			if (!messages.TryGetValue((type, name), out MethodInfo m))
			{
				for (Type t = type; t != null && m == null; t = t.BaseType)
					m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				messages[(type, name)] = m;
			}
			return m;
		}

		internal static void Wake(Component c)
		{
			if (c.awoken) return;
			c.awoken = true;
			(c as MonoBehaviour)?.Call("Awake");
		}

		internal static void AwakeTree(GameObject go)
		{
			if (!go.activeSelf_ || go.destroyed) return;
			foreach (Component c in go.components.ToArray()) Wake(c);
			foreach (Transform child in go.transform.children.ToArray()) AwakeTree(child.gameObject);
		}

		/// <summary>Runs one frame: Start, Update, coroutines, animators, then the end of frame.</summary>
		public static void Frame()
		{
			Time.Advance();
			List<MonoBehaviour> live = new List<MonoBehaviour>();
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && go.activeInHierarchy)
					foreach (Component c in go.components.ToArray())
						if (c is MonoBehaviour b && b.enabled && b.awoken) live.Add(b);
			foreach (MonoBehaviour b in live)
				if (!b.started && !b.gameObject.destroyed) { b.started = true; b.Call("Start"); }
			foreach (MonoBehaviour b in live)
				if (b.started && !b.gameObject.destroyed && b.enabled && b.gameObject.activeInHierarchy) b.Update_();
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.owner.gameObject.destroyed) { coroutines.Remove(c); continue; }
				if (Time.time >= c.resumeAt && c.owner.gameObject.activeInHierarchy && !c.Step()) coroutines.Remove(c);
			}
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && go.activeInHierarchy)
					foreach (Component c in go.components)
						if (c is Animator a && a.enabled) a.Tick();
			Input.EndFrame();
			EndOfFrame();
		}

		/// <summary>Destroys what was destroyed and loads the scene asked for.</summary>
		public static void EndOfFrame()
		{
			while (pendingDestroy.Count > 0 || pendingLevel >= 0)
			{
				while (pendingDestroy.Count > 0)
				{
					GameObject go = pendingDestroy[0];
					pendingDestroy.RemoveAt(0);
					DestroyNow(go);
				}
				if (pendingLevel >= 0)
				{
					int level = pendingLevel;
					pendingLevel = -1;
					foreach (GameObject go in objects.ToArray())
						if (!go.destroyed && go.transform.parent == null && !go.keepOnLoad) DestroyNow(go);
					Application.loadedLevel = level;
					int first = objects.Count;
					building = true;
					SceneManagement.SceneManager.builders[level]();
					building = false;
					foreach (GameObject go in objects.GetRange(first, objects.Count - first))
						if (go.transform.parent == null && go.inScene) AwakeTree(go);
				}
			}
		}

		static void DestroyNow(GameObject go)
		{
			if (go.destroyed) return;
			foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
			foreach (Component c in go.components)
				if (c is MonoBehaviour b && b.awoken) b.Call("OnDestroy");
			go.destroyed = true;
			foreach (Component c in go.components) c.destroyed = true;
			go.transform.parent_?.children.Remove(go.transform);
			objects.Remove(go);
		}

		internal static GameObject Clone(GameObject original, Transform parent)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject clone = CloneTree(original, parent, map);
			clone.name = original.name + "(Clone)";
			Func<Object, Object> lookup = o => !ReferenceEquals(o, null) && map.TryGetValue(o, out Object m) ? m : o;
			foreach (Object o in new List<Object>(map.Values))
			{
				if (!(o is Component c)) continue;
				for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (typeof(Object).IsAssignableFrom(f.FieldType) && f.GetValue(c) is Object v && map.TryGetValue(v, out Object to))
							f.SetValue(c, to);
				c.Remap(lookup);
			}
			if (clone.inScene && clone.activeInHierarchy) AwakeTree(clone);
			return clone;
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			cloningRect = src.transform is RectTransform;
			GameObject go = new GameObject(src.name);
			cloningRect = false;
			go.tag = src.tag;
			go.layer = src.layer;
			go.activeSelf_ = src.activeSelf_;
			map[src] = go;
			Transform t = go.transform;
			map[src.transform] = t;
			t.localPosition = src.transform.localPosition;
			t.localRotation = src.transform.localRotation;
			t.localScale = src.transform.localScale;
			if (src.transform is RectTransform sr)
			{
				((RectTransform)t).sizeDelta = sr.sizeDelta;
				((RectTransform)t).offsetMin = sr.offsetMin;
			}
			for (int i = 1; i < src.components.Count; i++)
			{
				Component c = src.components[i].CloneFor(go);
				go.components.Add(c);
				map[src.components[i]] = c;
			}
			if (parent != null) { t.parent_ = parent; parent.children.Add(t); }
			foreach (Transform child in src.transform.children) CloneTree(child.gameObject, t, map);
			return go;
		}
	}

	public class HideInInspector : Attribute { }
}

namespace UnityEngine.SceneManagement
{
	/// <summary>The scenes in build order: each index has the builder that the host registers.</summary>
	public static class SceneManager
	{
		public static Dictionary<int, Action> builders = new Dictionary<int, Action>();
	}
}
