// Stand-in for Unity's object model: objects with Unity's null, scenes, components, messages,
// Transform, and the frame loop. EngineHost is the one class that is not Unity's: it does the
// player's part (loads scenes, runs frames, holds keys, clicks OnGUI buttons).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string objectName;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = ReferenceEquals(a, null) || a.destroyed, bNull = ReferenceEquals(b, null) || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object other ? this == other : o == null && destroyed; }
		public override int GetHashCode() { return base.GetHashCode(); }
		public static implicit operator bool(Object o) { return o != null; }

		public static void Destroy(Object obj) { if (obj != null) EngineHost.pendingDestroy.Add(obj); }

		public static Object Instantiate(Object original) { return EngineHost.Copy(original); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object copy = EngineHost.Copy(original);
			Transform t = copy is GameObject g ? g.transform : ((Component)copy).transform;
			t.position = position;
			t.rotation = rotation;
			return copy;
		}

		public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }
		public static Object[] FindObjectsOfType(Type type)
		{
			return EngineHost.components.Where(c => type.IsInstanceOfType(c) && c.gameObject.activeInHierarchy && c.gameObject.inScene).ToArray();
		}

		public override string ToString() { return name; }
		internal object MemberwiseCloneForCopy() { return MemberwiseClone(); }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool prefab;
		bool active = true;
		public Transform transform { get; private set; }
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			EngineHost.objects.Add(this);
		}

		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		internal GameObject root { get { Transform t = transform; while (t.parent != null) t = t.parent; return t.gameObject; } }
		/// <summary>In the loaded scene: not a prefab, nor under one, and not destroyed.</summary>
		internal bool inScene { get { return !destroyed && !root.prefab; } }

		public void SetActive(bool value)
		{
			if (value == active) return;
			bool was = activeInHierarchy;
			active = value;
			if (was != activeInHierarchy) EngineHost.ActivationChanged(this, !was);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			EngineHost.Awaken(c);
			return c;
		}
		internal void Attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
			EngineHost.components.Add(c);
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c)); }
		public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }
		public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var found = new List<T>();
			Collect(found, includeInactive);
			return found.ToArray();
		}
		void Collect<T>(List<T> found, bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy) return;
			found.AddRange(components.OfType<T>());
			foreach (Transform child in transform.children.ToArray()) child.gameObject.Collect(found, includeInactive);
		}

		public void SendMessage(string methodName) { EngineHost.Send(this, methodName, null, false, false); }
		public void SendMessage(string methodName, object value) { EngineHost.Send(this, methodName, value, true, false); }
		public void SendMessageUpwards(string methodName, object value) { EngineHost.Send(this, methodName, value, true, true); }

		/// <summary>An active object of the loaded scene with that name.</summary>
		public static GameObject Find(string name)
		{
			// The whole name is compared as it stands, so a name holding "/" is matched literally.
			// Unity reads such a name as a path through parents, so a lookup such as
			// "Parent/Child" finds nothing here unless one object has exactly that name.
			return EngineHost.objects.FirstOrDefault(o => o.name == name && o.inScene && o.activeInHierarchy);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
		public void SendMessage(string methodName) { gameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { gameObject.SendMessage(methodName, value); }
		public void SendMessageUpwards(string methodName, object value) { gameObject.SendMessageUpwards(methodName, value); }
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;
		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (value == isEnabled) return;
				isEnabled = value;
				if (gameObject != null && gameObject.activeInHierarchy && this is MonoBehaviour m && m.awoken)
					EngineHost.Call(m, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class Coroutine
	{
		internal IEnumerator routine;
		internal object waitingOn;
		internal float resumeAt;
		internal MonoBehaviour owner;
		internal int steppedFrame = -1;
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public void Invoke(string methodName, float time) { EngineHost.invokes.Add(new EngineHost.Invocation { owner = this, method = methodName, due = Time.time + time, repeat = -1 }); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { EngineHost.invokes.Add(new EngineHost.Invocation { owner = this, method = methodName, due = Time.time + time, repeat = repeatRate }); }

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var co = new Coroutine { owner = this, routine = routine };
			EngineHost.coroutines.Add(co);
			EngineHost.Step(co);
			return co;
		}

	}

	public class ExecuteInEditMode : Attribute { }

	/// <summary>Position, angles and scale. World values follow the parent chain by translation only.</summary>
	public class Transform : Component
	{
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		Vector3 localAngles;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				// When the parent changes, only the world position is kept. Local angles and scale
				// stay as they were, so the world angles shift with the new parent's. Unity's
				// parent setter keeps world rotation and scale as well.
				Vector3 world = position;
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
				position = world;
			}
		}
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}
		public Vector3 localEulerAngles
		{
			get { return localAngles; }
			set { localAngles = new Vector3(Mathf.Repeat360(value.x), Mathf.Repeat360(value.y), Mathf.Repeat360(value.z)); }
		}
		public Vector3 eulerAngles
		{
			// World angles add the parent's angles axis by axis. This agrees with Unity only while
			// every rotation is about a single axis, such as z in a 2D scene, because Unity
			// composes rotations as quaternions.
			get { return parentTransform == null ? localAngles : new Vector3(Mathf.Repeat360(parentTransform.eulerAngles.x + localAngles.x), Mathf.Repeat360(parentTransform.eulerAngles.y + localAngles.y), Mathf.Repeat360(parentTransform.eulerAngles.z + localAngles.z)); }
			set { localEulerAngles = parentTransform == null ? value : value - parentTransform.eulerAngles; }
		}
		public Quaternion rotation
		{
			get { Vector3 e = eulerAngles; return Quaternion.Euler(e.x, e.y, e.z); }
			set { eulerAngles = value.eulerAngles; }
		}
		public Vector3 right
		{
			// Built from the world z angle alone, so any x or y rotation is ignored. Unity turns
			// the x axis by the whole rotation. For z = 90 both give (0, 1, 0).
			get { double a = eulerAngles.z * Math.PI / 180; return new Vector3((float)Math.Cos(a), (float)Math.Sin(a), 0); }
		}
		public void Rotate(Vector3 eulers) { localEulerAngles = localAngles + eulers; }
		/// <summary>
		/// Only the world position is subtracted. Unity also undoes the object's own rotation and
		/// scale, so the two results agree only for an unrotated object whose scale is 1.
		/// </summary>
		public Vector3 InverseTransformPoint(Vector3 point) { return point - position; }
	}

	/// <summary>
	/// The player's part, which Unity does itself: the scene and its objects, the frame loop, held
	/// keys, OnGUI clicks and level loads. Not part of Unity's API.
	/// </summary>
	public static class EngineHost
	{
		internal class Invocation { public MonoBehaviour owner; public string method; public float due, repeat; }

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Component> components = new List<Component>();
		internal static readonly List<Object> pendingDestroy = new List<Object>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		internal static string guiClick;
		static List<MonoBehaviour> deferredAwake;
		static float fixedTimeLeft;
		static string levelToLoad;

		/// <summary>Builds a scene by name; set by the host program.</summary>
		public static Action<string> SceneBuilder;

		/// <summary>A fresh start of the game: no scene, the clock at zero, saved data read again.</summary>
		public static void Boot()
		{
			Clear();
			Time.time = 0; Time.timeScale = 1; fixedTimeLeft = 0;
			keys.Clear(); guiClick = null; levelToLoad = null;
			PlayerPrefs.Load();
		}

		/// <summary>
		/// Objects of the old scene are only marked destroyed here, and no OnDisable or OnDestroy
		/// is sent. Unity sends both to each script when its scene unloads.
		/// </summary>
		static void Clear()
		{
			foreach (GameObject o in objects) o.destroyed = true;
			foreach (Component c in components) c.destroyed = true;
			objects.Clear(); components.Clear(); pendingDestroy.Clear(); invokes.Clear(); coroutines.Clear();
		}

		/// <summary>Unloads the scene and builds the named one; its objects wake once it is built.</summary>
		public static void LoadLevel(string name)
		{
			Clear();
			Application.loadedLevelName = name;
			deferredAwake = new List<MonoBehaviour>();
			try { SceneBuilder?.Invoke(name); }
			finally
			{
				List<MonoBehaviour> toWake = deferredAwake;
				deferredAwake = null;
				foreach (MonoBehaviour m in toWake) Awaken(m);
			}
		}

		internal static void RequestLevel(string name) { levelToLoad = name; }

		/// <summary>Takes a prefab out of the scene: it is not found, started or updated, only copied.</summary>
		public static GameObject Prefab(GameObject go) { go.prefab = true; return go; }

		/// <summary>Every object of the loaded scene, active or not, in the order they were made.</summary>
		public static GameObject[] SceneObjects() { return objects.Where(o => o.inScene).ToArray(); }

		/// <summary>Sends a message as the physics engine does: to the object's scripts, quietly when none takes it.</summary>
		public static void Contact(GameObject go, string message, object value) { Send(go, message, value, true, false, false); }

		public static void SetKey(KeyCode key, bool down) { if (down) keys.Add(key); else keys.Remove(key); }
		public static void ClickGui(string text) { guiClick = text; }

		internal static void Awaken(Component c)
		{
			if (!(c is MonoBehaviour m) || m.awoken || !c.gameObject.inScene || !c.gameObject.activeInHierarchy) return;
			if (deferredAwake != null) { deferredAwake.Add(m); return; }
			m.awoken = true;
			Call(m, "Awake");
			if (m.enabled && !m.destroyed) Call(m, "OnEnable");
		}

		internal static void ActivationChanged(GameObject go, bool nowActive)
		{
			foreach (MonoBehaviour m in go.GetComponentsInChildren<MonoBehaviour>(true))
			{
				bool reached = true;
				for (GameObject o = m.gameObject; o != go; o = o.transform.parent.gameObject) reached &= o.activeSelf;
				if (!reached) continue;
				if (nowActive) { if (!m.awoken) Awaken(m); else if (m.enabled) Call(m, "OnEnable"); }
				else if (m.awoken && m.enabled) Call(m, "OnDisable");
			}
			if (!nowActive) coroutines.RemoveAll(co => !co.owner.gameObject.activeInHierarchy);
		}

		static readonly Dictionary<(Type, string), MethodInfo> methodCache = new Dictionary<(Type, string), MethodInfo>();
		static MethodInfo Method(Type type, string name)
		{
			if (methodCache.TryGetValue((type, name), out MethodInfo found)) return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(mi => mi.Name == name && mi.GetParameters().Length <= 1);
			return methodCache[(type, name)] = found;
		}

		/// <summary>Calls a method by name, as Unity calls its messages; an exception is logged, as Unity logs it.</summary>
		internal static bool Call(MonoBehaviour m, string name, object value = null, bool hasValue = false)
		{
			MethodInfo mi = Method(m.GetType(), name);
			if (mi == null) return false;
			ParameterInfo[] ps = mi.GetParameters();
			object[] args = new object[0];
			if (ps.Length == 1)
			{
				Type p = ps[0].ParameterType;
				if (hasValue && value != null ? !p.IsInstanceOfType(value) : p.IsValueType)
				{
					Debug.Log("Failed to call function " + name + " of class " + m.GetType().Name);
					return true;
				}
				args = new[] { value };
			}
			try { mi.Invoke(m, args); }
			catch (TargetInvocationException e) { Debug.Log(e.InnerException.GetType().Name + ": " + e.InnerException.Message + " (in " + m.GetType().Name + "." + name + ")"); }
			return true;
		}

		internal static void Send(GameObject go, string name, object value, bool hasValue, bool upwards, bool requireReceiver = true)
		{
			bool received = false;
			for (GameObject target = go; target != null; target = upwards ? target.transform.parent?.gameObject : null)
			{
				if (!target.activeInHierarchy) continue;
				foreach (MonoBehaviour m in target.components.OfType<MonoBehaviour>().ToArray())
					received |= Call(m, name, value, hasValue);
			}
			if (!received && requireReceiver) Debug.Log("SendMessage " + name + " has no receiver!");
		}

		static bool Live(MonoBehaviour m) { return !m.destroyed && m.enabled && m.gameObject.inScene && m.gameObject.activeInHierarchy; }
		static MonoBehaviour[] Behaviours() { return components.OfType<MonoBehaviour>().Where(Live).ToArray(); }
		static void CallAll(string message) { foreach (MonoBehaviour m in Behaviours()) if (Live(m) && m.started) Call(m, message); }

		/// <summary>Runs one frame of the given real length, in Unity's order.</summary>
		public static void Frame(float seconds)
		{
			Time.frameCount++;
			Time.unscaledDeltaTime = seconds;
			Time.deltaTime = seconds * Time.timeScale;
			foreach (MonoBehaviour m in Behaviours())
				if (!m.started && Live(m)) { m.started = true; Call(m, "Start"); }

			fixedTimeLeft += seconds * Time.timeScale;
			while (fixedTimeLeft >= Time.fixedDeltaTime - 1e-6f)
			{
				fixedTimeLeft -= Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				CallAll("FixedUpdate");
				Physics2D.Step(Time.fixedDeltaTime);
			}
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;

			CallAll("Update");
			foreach (Coroutine co in coroutines.ToArray()) Step(co);
			foreach (Invocation inv in invokes.ToArray())
			{
				if (inv.owner.destroyed) { invokes.Remove(inv); continue; }
				if (Time.time + 1e-5f < inv.due) continue;
				if (inv.repeat > 0) inv.due += inv.repeat; else invokes.Remove(inv);
				Call(inv.owner, inv.method);
			}
			CallAll("LateUpdate");
			// OnGUI runs once per frame here, and the ClickGui text is cleared right after, so a
			// button sees a click in that one call only. Unity calls OnGUI at least twice a frame,
			// for layout and repaint, and again for each input event.
			CallAll("OnGUI");
			guiClick = null;

			foreach (Object o in pendingDestroy.ToArray()) Remove(o);
			pendingDestroy.Clear();
			if (levelToLoad != null) { string next = levelToLoad; levelToLoad = null; LoadLevel(next); }
		}

		/// <summary>
		/// Runs frames at 60 a second for the given time: as fast as they go, but in real time while
		/// a download is under way.
		/// </summary>
		public static void Run(float seconds)
		{
			for (int i = 0, n = (int)Math.Round(seconds * 60); i < n; i++)
			{
				Frame(1f / 60);
				if (coroutines.Any(co => co.waitingOn is WWW w && !w.isDone)) System.Threading.Thread.Sleep(1000 / 60);
			}
		}

		internal static void Step(Coroutine co)
		{
			if (co.steppedFrame == Time.frameCount) return;
			co.steppedFrame = Time.frameCount;
			if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { coroutines.Remove(co); return; }
			if (co.waitingOn is WWW w && !w.isDone) return;
			if (co.waitingOn is WaitForSeconds && Time.time + 1e-5f < co.resumeAt) return;
			bool more;
			try { more = co.routine.MoveNext(); }
			catch (Exception e) { Debug.Log(e.GetType().Name + ": " + e.Message); more = false; }
			if (!more) { coroutines.Remove(co); return; }
			co.waitingOn = co.routine.Current;
			if (co.waitingOn is WaitForSeconds wait) co.resumeAt = Time.time + wait.seconds;
		}

		static void Remove(Object o)
		{
			if (o is GameObject go)
			{
				foreach (Transform child in go.transform.children.ToArray()) Remove(child.gameObject);
				go.transform.parent?.children.Remove(go.transform);
				// Destroyed scripts get no OnDisable or OnDestroy here. Unity sends both before
				// the object goes.
				foreach (Component c in go.components) { c.destroyed = true; components.Remove(c); }
				go.destroyed = true;
				objects.Remove(go);
			}
			else if (o is Component c)
			{
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				components.Remove(c);
			}
		}

		/// <summary>
		/// Instantiate: copies a GameObject, or a component's GameObject, with its children and
		/// components; references inside the copied tree point at the copies.
		/// </summary>
		internal static Object Copy(Object original)
		{
			GameObject source = original is GameObject g ? g : ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			var pairs = new List<(Component from, Component to)>();
			GameObject copy = CopyTree(source, map, pairs);
			copy.name = source.name + "(Clone)";
			copy.transform.localPosition = source.transform.position;
			foreach (var (from, to) in pairs) Remap(to, map);
			foreach (var (from, to) in pairs) Awaken(to);
			return original is GameObject ? copy : map[original];
		}

		static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
		{
			var copy = new GameObject(source.name) { tag = source.tag, layer = source.layer };
			copy.SetActive(source.activeSelf);
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localEulerAngles = source.transform.localEulerAngles;
			copy.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components)
			{
				if (c is Transform) continue;
				var clone = (Component)c.MemberwiseCloneForCopy();
				if (clone is MonoBehaviour m) { m.awoken = false; m.started = false; }
				copy.Attach(clone);
				map[c] = clone;
				pairs.Add((c, clone));
			}
			foreach (Transform child in source.transform.children)
			{
				GameObject childCopy = CopyTree(child.gameObject, map, pairs);
				childCopy.transform.parent = copy.transform;
				childCopy.transform.localPosition = child.localPosition;
			}
			return copy;
		}

		static void Remap(Component c, Dictionary<Object, Object> map)
		{
			for (Type t = c.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object v = f.GetValue(c);
					if (v is Object o && map.TryGetValue(o, out Object to)) f.SetValue(c, to);
					else if (v is Array a && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
					{
						var copy = (Array)a.Clone();
						for (int i = 0; i < copy.Length; i++)
							if (copy.GetValue(i) is Object e && map.TryGetValue(e, out Object te)) copy.SetValue(te, i);
						f.SetValue(c, copy);
					}
				}
		}
	}

}
