// Plain stand-in for the Unity engine (not Unity's code): objects, components, transforms, messages, the frame
// loop, time, levels, prefs, the log, and the host calls (Engine) that make objects, step frames and read results.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum Space { World, Self }
	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, OSXWebPlayer, OSXDashboardPlayer, WindowsWebPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute { public RequireComponent(Type type) { } }
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	public class Object
	{
		static int nextId;
		readonly int id = ++nextId;
		string objectName = "";
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }
		public int GetInstanceID() { return id; }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed;
			bool bNull = (object)b == null || b.destroyed;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }
		public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }
		public override int GetHashCode() { return id; }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		/// <summary>Marks for destruction at the end of the frame (after t seconds).</summary>
		public static void Destroy(Object obj, float t) { if (obj != null) Engine.destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }

		public static Object Instantiate(Object original)
		{
			// Only a GameObject or a Component can be cloned in this stub; anything else, such as
			// a Material, fails the cast and throws, whereas Unity's Instantiate clones any
			// Object.
			Transform t = original is GameObject g ? g.transform : ((Component)original).transform;
			return Instantiate(original, t.position, t.rotation);
		}

		/// <summary>Clones the object, its children and component fields; references inside the copied tree point
		/// at the copies. Returns the copy of what was given (a GameObject or the matching component).</summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = original is GameObject g ? g : ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			GameObject clone = CloneTree(source, map);
			clone.name = source.name + "(Clone)";
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			foreach (var pair in map.ToList())
				if (pair.Key is Component && !(pair.Key is Transform))
					CopyFields(pair.Key, pair.Value, map);
			Engine.AwakeTree(clone);
			return map[original];
		}

		static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(source.name) { tag = source.tag, layer = source.layer };
			copy.SetActive(source.activeSelf);
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components)
				if (!(c is Transform) && !c.destroyed)
					map[c] = copy.Attach((Component)Activator.CreateInstance(c.GetType(), true), false);
			foreach (Transform child in source.transform.children)
				if (!child.gameObject.destroyed) {
					GameObject childCopy = CloneTree(child.gameObject, map);
					childCopy.transform.SetParentLocal(copy.transform);
				}
			return copy;
		}

		static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
		{
			Assembly engine = typeof(Object).Assembly;
			for (Type t = from.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					// Only fields of Object type and their arrays and generic lists are remapped;
					// any other reference, such as an instance of a serializable plain class, is
					// shared by the original and the clone, whereas Unity serializes such a field
					// and gives the clone its own copy.
					bool serialized = t.Assembly == engine || (f.IsPublic && !f.IsDefined(typeof(NonSerializedAttribute), false)) || f.IsDefined(typeof(SerializeField), false);
					if (serialized) f.SetValue(to, Remap(f.GetValue(from), map));
				}
			}
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o) return map.TryGetValue(o, out Object m) ? m : o;
			if (value is Array a) {
				Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) copy.SetValue(Remap(a.GetValue(i), map), i);
				return copy;
			}
			if (value is IList list && value.GetType().IsGenericType) {
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) copy.Add(Remap(item, map));
				return copy;
			}
			return value;
		}

		/// <summary>Live components (or GameObjects) of that type on active objects.</summary>
		public static Object[] FindObjectsOfType(Type type)
		{
			if (type == typeof(GameObject)) return Engine.objects.Where(g => g.activeInHierarchy).ToArray();
			return Engine.objects.Where(g => g.activeInHierarchy)
				.SelectMany(g => g.components).Where(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray();
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		readonly Transform trans;
		bool active = true;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			trans = (Transform)Attach(new Transform(), false);
			Engine.objects.Add(this);
		}

		public Transform transform { get { return trans; } }
		public GameObject gameObject { get { return this; } }
		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && !destroyed && (trans.parent == null || trans.parent.gameObject.activeInHierarchy); } }
		public void SetActive(bool value) { active = value; }

		internal Component Attach(Component c, bool awake)
		{
			c.owner = this;
			components.Add(c);
			// Only Awake is sent here: this stub never calls OnEnable or OnDisable, here or
			// anywhere else, whereas Unity calls OnEnable right after Awake on an active object.
			if (awake && activeInHierarchy && c is MonoBehaviour b) Engine.Awake(b);
			return c;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type) { return Attach((Component)Activator.CreateInstance(type, true), true); }

		public Component GetComponent(Type type) { return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c)); }
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(string type) { return components.FirstOrDefault(c => !c.destroyed && c.GetType().Name == type); }
		public Component[] GetComponents(Type type) { return components.Where(c => !c.destroyed && type.IsInstanceOfType(c)).ToArray(); }
		public T[] GetComponents<T>() { return GetComponents(typeof(T)).Cast<T>().ToArray(); }
		public Component[] GetComponentsInChildren(Type type)
		{
			var found = new List<Component>();
			Engine.Walk(this, g => found.AddRange(g.GetComponents(type)));
			return found.ToArray();
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren(typeof(T)).Cast<T>().ToArray(); }

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Light light { get { return GetComponent<Light>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }

		public void SendMessage(string methodName) { Engine.Send(this, methodName, Engine.NoValue, SendMessageOptions.RequireReceiver, false); }
		public void SendMessage(string methodName, object value) { Engine.Send(this, methodName, value, SendMessageOptions.RequireReceiver, false); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { Engine.Send(this, methodName, value, options, false); }
		public void SendMessage(string methodName, SendMessageOptions options) { Engine.Send(this, methodName, Engine.NoValue, options, false); }
		public void BroadcastMessage(string methodName) { Engine.Send(this, methodName, Engine.NoValue, SendMessageOptions.RequireReceiver, true); }
		public void BroadcastMessage(string methodName, object value) { Engine.Send(this, methodName, value, SendMessageOptions.RequireReceiver, true); }
		public void BroadcastMessage(string methodName, object value, SendMessageOptions options) { Engine.Send(this, methodName, value, options, true); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { Engine.Send(this, methodName, Engine.NoValue, options, true); }

		/// <summary>
		/// The name must match exactly; a path with slashes finds nothing in this stub, whereas
		/// Unity's Find walks a path such as "Parent/Child" down the hierarchy.
		/// </summary>
		public static GameObject Find(string name) { return Engine.objects.FirstOrDefault(g => g.activeInHierarchy && g.name == name); }
		/// <summary>
		/// Any tag string is accepted, and one no object carries gives null (or an empty array
		/// below), whereas Unity throws for a tag that is not defined in the project.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) { return Engine.objects.FirstOrDefault(g => g.activeInHierarchy && g.tag == tag); }
		public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.objects.Where(g => g.activeInHierarchy && g.tag == tag).ToArray(); }
	}

	public class Component : Object
	{
		internal GameObject owner;

		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		public override string name { get { return owner.name; } set { owner.name = value; } }
		public string tag { get { return owner.tag; } set { owner.tag = value; } }

		public Component GetComponent(Type type) { return owner.GetComponent(type); }
		public T GetComponent<T>() { return owner.GetComponent<T>(); }
		public Component GetComponent(string type) { return owner.GetComponent(type); }
		public Component[] GetComponents(Type type) { return owner.GetComponents(type); }
		public T[] GetComponents<T>() { return owner.GetComponents<T>(); }
		public Component[] GetComponentsInChildren(Type type) { return owner.GetComponentsInChildren(type); }
		public T[] GetComponentsInChildren<T>() { return owner.GetComponentsInChildren<T>(); }

		public Rigidbody rigidbody { get { return owner.rigidbody; } }
		public Collider collider { get { return owner.collider; } }
		public Renderer renderer { get { return owner.renderer; } }
		public AudioSource audio { get { return owner.audio; } }
		public Light light { get { return owner.light; } }
		public Camera camera { get { return owner.camera; } }
		public ParticleEmitter particleEmitter { get { return owner.particleEmitter; } }

		public void SendMessage(string methodName) { owner.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { owner.SendMessage(methodName, value); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { owner.SendMessage(methodName, value, options); }
		public void SendMessage(string methodName, SendMessageOptions options) { owner.SendMessage(methodName, options); }
		public void BroadcastMessage(string methodName) { owner.BroadcastMessage(methodName); }
		public void BroadcastMessage(string methodName, object value) { owner.BroadcastMessage(methodName, value); }
		public void BroadcastMessage(string methodName, object value, SendMessageOptions options) { owner.BroadcastMessage(methodName, value, options); }
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// Setting enabled sends no OnEnable or OnDisable in this stub, unlike Unity; it only
		/// decides whether Start, the update callbacks and OnGUI are called.
		/// </summary>
		public bool enabled { get; set; } = true;
	}

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class Coroutine : YieldInstruction
	{
		internal IEnumerator routine;
		internal MonoBehaviour owner;
		internal float resumeAt;
		internal Coroutine waitFor;
		internal int steppedFrame = -1;
		internal bool done;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		/// <summary>
		/// The routine starts even when the object is inactive, where Unity refuses and logs an
		/// error. Frame then resumes it only while its owner is live, so it pauses and can resume
		/// after reactivation, whereas Unity stops coroutines for good when their object is
		/// deactivated.
		/// </summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var co = new Coroutine { routine = routine, owner = this };
			Engine.coroutines.Add(co);
			Engine.StepCoroutine(co);
			return co;
		}
	}

	public class Transform : Component, IEnumerable
	{
		Vector3 localPos;
		Quaternion localRot = Quaternion.identity;
		Vector3 localScl = Vector3.one;
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
		public Quaternion localRotation { get { return localRot; } set { localRot = value; } }
		public Vector3 localScale { get { return localScl; } set { localScl = value; } }
		public Vector3 lossyScale { get { return parentTransform == null ? localScl : Vector3.Scale(parentTransform.lossyScale, localScl); } }

		public Vector3 position
		{
			get { return parentTransform == null ? localPos : parentTransform.TransformPoint(localPos); }
			set { localPos = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return parentTransform == null ? localRot : parentTransform.rotation * localRot; }
			set { localRot = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		/// <summary>Setting the parent keeps the world position, rotation and scale, as in Unity.</summary>
		public Transform parent
		{
			get { return parentTransform; }
			set {
				Vector3 pos = position;
				Quaternion rot = rotation;
				Vector3 scale = lossyScale;
				SetParentLocal(value);
				position = pos;
				rotation = rot;
				Vector3 ps = value == null ? Vector3.one : value.lossyScale;
				localScl = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
		}
		public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }
		public Transform GetChild(int index) { return children[index]; }

		internal void SetParentLocal(Transform value)
		{
			if (parentTransform != null) parentTransform.children.Remove(this);
			parentTransform = value;
			if (value != null) value.children.Add(this);
		}

		static float Div(float a, float b) { return b == 0 ? 0 : a / b; }

		public Vector3 TransformPoint(Vector3 point) { return position + rotation * Vector3.Scale(lossyScale, point); }
		public Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 v = Quaternion.Inverse(rotation) * (point - position);
			Vector3 s = lossyScale;
			return new Vector3(Div(v.x, s.x), Div(v.y, s.y), Div(v.z, s.z));
		}
		public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }

		public void Rotate(Vector3 axis, float angle) { Rotate(axis, angle, Space.Self); }
		public void Rotate(Vector3 axis, float angle, Space relativeTo)
		{
			if (relativeTo == Space.Self) localRotation = localRot * Quaternion.AngleAxis(angle, axis);
			else rotation = Quaternion.AngleAxis(angle, axis) * rotation;
		}
		public void Rotate(Vector3 eulerAngles, Space relativeTo = Space.Self)
		{
			if (relativeTo == Space.Self) localRotation = localRot * Quaternion.Euler(eulerAngles);
			else rotation = Quaternion.Euler(eulerAngles) * rotation;
		}

		public void LookAt(Transform target) { LookAt(target.position, Vector3.up); }
		public void LookAt(Transform target, Vector3 worldUp) { LookAt(target.position, worldUp); }
		public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }
		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			Vector3 direction = worldPosition - position;
			if (direction.sqrMagnitude > 0) rotation = Quaternion.LookRotation(direction, worldUp);
		}

		public void Translate(Vector3 translation) { Translate(translation, Space.Self); }
		public void Translate(Vector3 translation, Space relativeTo)
		{
			position += relativeTo == Space.World ? translation : TransformDirection(translation);
		}

		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float fixedDeltaTime { get; set; } = Engine.FrameTime;
		public static float timeScale { get; set; } = 1f;
		public static float realtimeSinceStartup { get; internal set; }
		public static int frameCount { get; internal set; }
	}

	public static class Screen
	{
		public static int width { get; internal set; } = 1024;
		public static int height { get; internal set; } = 768;
		public static bool showCursor { get; set; } = true;
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Write("Log", message); }
		public static void LogWarning(object message) { Engine.Write("Warning", message); }
		public static void LogError(object message) { Engine.Write("Error", message); }
		public static void LogException(Exception exception) { Engine.Write("Exception", exception); }
	}

	public struct LayerMask
	{
		public int value;
		static readonly string[] builtIn = { "Default", "TransparentFX", "Ignore Raycast", "", "Water" };
		static readonly string[] project = { "Player", "UI Indicator", "Pong Balls" };

		/// <summary>Unity's built-in layers, then the project's own from 8; -1 for an unknown name.</summary>
		public static int NameToLayer(string layerName)
		{
			int i = Array.IndexOf(project, layerName);
			if (i >= 0) return 8 + i;
			return string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(builtIn, layerName);
		}
	}

	public static class PlayerPrefs
	{
		internal static readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public static void SetInt(string key, int value) { values[key] = value; }
		public static void SetFloat(string key, float value) { values[key] = value; }
		public static void SetString(string key, string value) { values[key] = value; }
		public static int GetInt(string key, int defaultValue = 0) { return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0f) { return values.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { return values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static void DeleteAll() { values.Clear(); }
		/// <summary>Prefs live in memory for the run; there is nothing to write.</summary>
		public static void Save() { }
	}

	public sealed class AsyncOperation : YieldInstruction
	{
		public bool allowSceneActivation { get; set; } = true;
		public bool isDone { get; internal set; }
		/// <summary>
		/// Progress jumps straight to a fixed 0.9 and stays there until activation, whereas Unity
		/// counts up from 0 while the level loads.
		/// </summary>
		public float progress { get { return isDone ? 1f : 0.9f; } }
	}

	public static class Application
	{
		public static bool isPlaying { get { return true; } }
		/// <summary>
		/// Both values are fixed: play mode is always reported, and the platform is always
		/// LinuxPlayer, whatever the host runs on, unlike Unity, which reports the running player.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static string loadedLevelName { get; internal set; } = "";
		public static int loadedLevel { get; internal set; } = -1;
		/// <summary>True while a requested level has not been activated yet.</summary>
		public static bool isLoadingLevel { get { return Engine.pendingLevel != null; } }

		/// <summary>
		/// A name missing from BuildLevels still loads here, with index -1, and an index out of
		/// range loads under its number; Unity logs an error and loads nothing when the level is
		/// not in the build settings.
		/// </summary>
		public static void LoadLevel(string name) { Engine.RequestLevel(name, Array.IndexOf(Engine.BuildLevels, name), null); }
		public static void LoadLevel(int index) { Engine.RequestLevel(null, index, null); }
		public static AsyncOperation LoadLevelAsync(string name) { return Engine.RequestLevel(name, Array.IndexOf(Engine.BuildLevels, name), new AsyncOperation()); }
		public static AsyncOperation LoadLevelAsync(int index) { return Engine.RequestLevel(null, index, new AsyncOperation()); }
		public static void Quit() { Engine.QuitRequested = true; }
	}

	/// <summary>The host's side of the stand-in: it builds scenes in code, steps frames, sets input through
	/// Input's host calls and reads what the game drew, played, logged and loaded.</summary>
	public static class Engine
	{
		public const float FrameTime = 0.02f;
		internal static readonly object NoValue = new object();
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static PendingLevel pendingLevel;
		static readonly Dictionary<string, MethodInfo> callbacks = new Dictionary<string, MethodInfo>();

		internal sealed class PendingLevel { public string name; public int index; public AsyncOperation operation; }

		/// <summary>Scene names by build index, for loads by index (host setting).</summary>
		public static string[] BuildLevels = new string[0];
		/// <summary>Every log line ("Log: ...", "Warning: ...", "Error: ...", "Exception: ...").</summary>
		public static readonly List<string> Log = new List<string>();
		/// <summary>Names of the clips played, in order (Play, PlayOneShot, PlayClipAtPoint).</summary>
		public static readonly List<string> Sounds = new List<string>();
		/// <summary>Levels activated, by name (or build index when loaded by an index with no name).</summary>
		public static readonly List<string> LevelLoads = new List<string>();
		public static bool QuitRequested;
		/// <summary>When set, log lines are also written to standard error.</summary>
		public static bool EchoLog;

		public static IList<DrawnControl> Drawn { get { return GUI.Drawn; } }
		public static IEnumerable<GameObject> Objects { get { return objects.Where(g => !g.destroyed); } }

		/// <summary>Starts a new run: no objects, time 0, empty prefs, input, log and records, the given screen.</summary>
		public static void Reset(int width = 1024, int height = 768)
		{
			foreach (GameObject g in objects.ToList()) DestroyNow(g);
			objects.Clear();
			destroyQueue.Clear();
			coroutines.Clear();
			pendingLevel = null;
			Screen.width = width;
			Screen.height = height;
			Screen.showCursor = true;
			Time.time = Time.deltaTime = Time.realtimeSinceStartup = 0f;
			Time.timeScale = 1f;
			Time.fixedDeltaTime = FrameTime;
			Time.frameCount = 0;
			Application.loadedLevelName = "";
			Application.loadedLevel = -1;
			PlayerPrefs.values.Clear();
			Physics.ResetAll();
			Input.ResetAll();
			GUI.ResetAll();
			Log.Clear();
			Sounds.Clear();
			LevelLoads.Clear();
			QuitRequested = false;
			BuildLevels = new string[0];
		}

		public static void Step(int frames = 1)
		{
			for (int i = 0; i < frames; i++) Frame();
		}

		/// <summary>Steps frames until the given seconds of frame time have passed.</summary>
		public static void Run(float seconds)
		{
			Step(Mathf.CeilToInt(seconds / FrameTime - 0.001f));
		}

		/// <summary>Holds the named button for one frame, then releases it for one frame.</summary>
		public static void Press(string button)
		{
			Input.SetButton(button, true);
			Step();
			Input.SetButton(button, false);
			Step();
		}

		/// <summary>Clicks the centre of the last frame's control whose text (or style name) is given: a mouse-down
		/// frame, a mouse-up frame, then a frame that draws the result. False when no such control was drawn.</summary>
		public static bool Click(string textOrStyle)
		{
			DrawnControl control = GUI.Drawn.LastOrDefault(d => d.Kind != "Label" && d.Kind != "Window" && d.Kind != "Texture"
				&& (d.Text == textOrStyle || d.Style == textOrStyle));
			if (control == null) return false;
			ClickAt(control.Rect.center);
			return true;
		}

		/// <summary>Clicks a point in GUI coordinates (y down from the top).</summary>
		public static void ClickAt(Vector2 guiPoint)
		{
			Input.SetMousePosition(new Vector3(guiPoint.x, Screen.height - guiPoint.y, 0));
			Input.SetMouseButton(0, true);
			Step();
			Input.SetMouseButton(0, false);
			Step(2);
		}

		internal static void Write(string kind, object message)
		{
			string line = kind + ": " + message;
			Log.Add(line);
			if (EchoLog) Console.Error.WriteLine(line);
		}

		static void Frame()
		{
			Time.frameCount++;
			// Every frame lasts exactly 0.02 seconds times timeScale, and realtimeSinceStartup
			// advances by a fixed 0.02 rather than by wall-clock time, so a run is repeatable,
			// whereas Unity measures real frame times.
			Time.deltaTime = FrameTime * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.realtimeSinceStartup += FrameTime;

			foreach (MonoBehaviour b in Behaviours())
				if (!b.awoken && Live(b)) Awake(b);
			foreach (MonoBehaviour b in Behaviours())
				if (!b.started && Live(b) && b.enabled) {
					b.started = true;
					Call(b, "Start");
				}
			// No behaviour starts later in the frame, so the ones started now are all that run.
			List<MonoBehaviour> running = Behaviours().Where(b => b.started).ToList();
			if (Time.timeScale > 0) {
				// FixedUpdate and the physics step run exactly once per frame, always with
				// fixedDeltaTime, whereas Unity runs as many fixed steps as elapsed scaled time
				// calls for (none or several). With timeScale 0.5, for example, a frame adds 0.01
				// to Time.time here but still simulates a full 0.02 seconds of physics.
				Each(running, "FixedUpdate");
				Physics.Simulate(Time.fixedDeltaTime);
			}
			Each(running, "Update");
			foreach (Coroutine co in coroutines.ToList())
				if (!co.done && Live(co.owner) && co.steppedFrame != Time.frameCount && Time.time >= co.resumeAt && (co.waitFor == null || co.waitFor.done))
					StepCoroutine(co);
			coroutines.RemoveAll(co => co.done || co.owner == null);
			Each(running, "LateUpdate");
			GUI.BeginFrame();
			foreach (MonoBehaviour b in running)
				if (b.enabled && Live(b)) {
					// OnGUI is called once per frame here, whereas Unity calls it several times a
					// frame, once for layout and once for each repaint and input event.
					Call(b, "OnGUI");
					GUI.EndOnGUI();
				}
			foreach (var entry in destroyQueue.ToList())
				if (entry.Value <= Time.time) {
					destroyQueue.Remove(entry);
					DestroyNow(entry.Key);
				}
			ActivateLevel();
			Input.EndFrame();
		}

		static List<MonoBehaviour> Behaviours()
		{
			return objects.Where(g => !g.destroyed).SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
		}

		static bool Live(Component c) { return !c.destroyed && c.gameObject.activeInHierarchy; }

		static void Each(List<MonoBehaviour> running, string message)
		{
			foreach (MonoBehaviour b in running)
				if (b.enabled && Live(b)) Call(b, message);
		}

		internal static void Awake(MonoBehaviour b)
		{
			b.awoken = true;
			Call(b, "Awake");
		}

		internal static void AwakeTree(GameObject root)
		{
			if (!root.activeInHierarchy) return;
			Walk(root, g => {
				foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList())
					if (!b.awoken) Awake(b);
			});
		}

		/// <summary>Runs action on the object and its active descendants.</summary>
		internal static void Walk(GameObject g, Action<GameObject> action)
		{
			if (!g.activeInHierarchy) return;
			action(g);
			foreach (Transform child in g.transform.children.ToList()) Walk(child.gameObject, action);
		}

		static void Call(MonoBehaviour b, string name)
		{
			MethodInfo method = FindCallback(b.GetType(), name);
			if (method == null) return;
			object result = Invoke(b, method, null);
			if (result is IEnumerator routine) b.StartCoroutine(routine);
		}

		static MethodInfo FindCallback(Type type, string name)
		{
			string key = type.FullName + "." + name;
			if (!callbacks.TryGetValue(key, out MethodInfo method)) {
				method = Methods(type, name).FirstOrDefault(m => m.GetParameters().Length == 0);
				callbacks[key] = method;
			}
			return method;
		}

		static IEnumerable<MethodInfo> Methods(Type type, string name)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name) yield return m;
		}

		static object Invoke(Object target, MethodInfo method, object[] args)
		{
			try {
				return method.Invoke(target, args);
			} catch (TargetInvocationException e) {
				Debug.LogException(e.InnerException);
				return null;
			}
		}

		/// <summary>SendMessage / BroadcastMessage: every script on the object (and with broadcast its active
		/// children) whose method of that name fits the argument is called, enabled or not.</summary>
		internal static void Send(GameObject target, string methodName, object value, SendMessageOptions options, bool broadcast)
		{
			if (!target.activeInHierarchy) return;
			var receivers = new List<GameObject>();
			if (broadcast) Walk(target, receivers.Add);
			else receivers.Add(target);
			bool received = false;
			foreach (GameObject g in receivers)
				foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList()) {
					if (b.destroyed) continue;
					object[] args;
					MethodInfo method = Receiver(b.GetType(), methodName, value, out args);
					if (method == null) continue;
					received = true;
					Invoke(b, method, args);
				}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		/// <summary>Picks the overload whose parameters fit: one parameter taking the value when one is given,
		/// else a method whose parameters are all optional, else one with none.</summary>
		static MethodInfo Receiver(Type type, string name, object value, out object[] args)
		{
			bool hasValue = value != NoValue;
			MethodInfo[] candidates = Methods(type, name).ToArray();
			foreach (MethodInfo m in candidates) {
				ParameterInfo[] ps = m.GetParameters();
				if (hasValue && ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value))) {
					args = new[] { value };
					return m;
				}
			}
			foreach (MethodInfo m in candidates) {
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length > 0 && !hasValue && ps.All(p => p.IsOptional)) {
					args = ps.Select(p => p.DefaultValue).ToArray();
					return m;
				}
			}
			foreach (MethodInfo m in candidates)
				if (m.GetParameters().Length == 0) {
					args = null;
					return m;
				}
			args = null;
			return null;
		}

		internal static void StepCoroutine(Coroutine co)
		{
			co.steppedFrame = Time.frameCount;
			co.waitFor = null;
			bool more;
			try {
				more = co.routine.MoveNext();
			} catch (Exception e) {
				Debug.LogException(e);
				more = false;
			}
			if (!more) {
				co.done = true;
				return;
			}
			object current = co.routine.Current;
			// Only WaitForSeconds and another Coroutine hold the routine back; any other yielded
			// value, such as an AsyncOperation, resumes it on the next frame, whereas Unity waits
			// until that operation is done.
			co.resumeAt = current is WaitForSeconds w ? Time.time + w.seconds : 0f;
			co.waitFor = current as Coroutine;
		}

		/// <summary>
		/// Destruction sends no OnDestroy or OnDisable message to the scripts, unlike Unity;
		/// components are only flagged as destroyed, so they compare equal to null from then on.
		/// </summary>
		static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject g) {
				foreach (Transform child in g.transform.children.ToList()) DestroyNow(child.gameObject);
				foreach (Component c in g.components) c.destroyed = true;
				g.transform.SetParentLocal(null);
				g.destroyed = true;
				objects.Remove(g);
			} else if (obj is Transform t) {
				DestroyNow(t.gameObject);
			} else if (obj is Component c) {
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			} else {
				obj.destroyed = true;
			}
		}

		internal static AsyncOperation RequestLevel(string name, int index, AsyncOperation operation)
		{
			if (name == null && index >= 0 && index < BuildLevels.Length) name = BuildLevels[index];
			pendingLevel = new PendingLevel { name = name, index = index, operation = operation };
			return operation;
		}

		/// <summary>At the end of the frame a requested level replaces the scene (held while an async load's
		/// allowSceneActivation is false); no scene files exist, so the host builds the new scene's objects.</summary>
		static void ActivateLevel()
		{
			PendingLevel level = pendingLevel;
			if (level == null || (level.operation != null && !level.operation.allowSceneActivation)) return;
			pendingLevel = null;
			foreach (GameObject g in objects.ToList()) DestroyNow(g);
			coroutines.Clear();
			destroyQueue.Clear();
			Application.loadedLevelName = level.name ?? "";
			Application.loadedLevel = level.index;
			LevelLoads.Add(level.name ?? level.index.ToString());
			if (level.operation != null) level.operation.isDone = true;
		}
	}
}
