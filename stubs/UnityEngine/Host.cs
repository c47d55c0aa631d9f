// Stand-in for what the Unity engine does by itself: the world of scene objects, the frame loop
// (Start, FixedUpdate, physics, Update, invokes, coroutines, LateUpdate, destruction, level loads),
// messages, the lifecycle handlers and Instantiate's copy. The Host class is also what example/ and
// tests/ use in place of the editor and its scene files: they register scenes, play frames and set input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Host keeps the world's objects and components in two lists, which Find, FindObjectsOfType,
	/// Camera.main and the frame loop read; Prefab takes objects out of both, so the loop and Find
	/// pass over them. Load destroys the old roots, then runs the scene's build action with Awake
	/// held back, and afterwards wakes each active MonoBehaviour not yet awoken. Frame calls
	/// handlers by name through reflection, caching the lookups per type and name. It ends by
	/// clearing the frame's down and up input, running due destroys and then any load that
	/// Application.LoadLevel asked for. Scene must come before Load of that name, which otherwise
	/// throws from the dictionary lookup, and input set before a Frame reads as pressed down during
	/// that frame only.
	/// </summary>
	public static class Host
	{
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Component> components = new List<Component>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
		static readonly List<Routine> routines = new List<Routine>();
		static readonly Dictionary<string, MethodInfo[]> methodCache = new Dictionary<string, MethodInfo[]>();
		static bool building;
		static string pendingLevel;
		internal static int frame;

		/// <summary>Every line Debug.Log, LogWarning and LogError wrote since the last Reset.</summary>
		public static readonly List<string> Log = new List<string>();

		class InvokeEntry { public MonoBehaviour owner; public string method; public float due, rate; public int frame; }
		class Routine { public MonoBehaviour owner; public Stack<IEnumerator> stack = new Stack<IEnumerator>(); public object wait; public float waitUntil; public int frame; public Coroutine handle = new Coroutine(); }

		// ---- scenes and frames -------------------------------------------------------------------

		/// <summary>Registers a scene: build creates its objects, in place of a scene file.</summary>
		public static void Scene(string name, Action build) { scenes[name] = build; }

		/// <summary>Loads a registered scene at once: every root object not kept by DontDestroyOnLoad goes.</summary>
		public static void Load(string name)
		{
			foreach (GameObject go in objects.ToArray())
				if (go && go.transform.parent == null && !go.keptOnLoad) DestroyNow(go);
			Application.loadedLevelName = name;
			Time.timeSinceLevelLoad = 0;
			Build(scenes[name]);
		}

		static void Build(Action build)
		{
			building = true;
			try { build(); } finally { building = false; }
			foreach (Component c in components.ToArray()) {
				MonoBehaviour b = c as MonoBehaviour;
				if (b && !b.awoken && b.gameObject.activeInHierarchy) Wake(b);
			}
		}

		/// <summary>Takes an object out of the scene as a prefab asset: not found, not updated, not woken.</summary>
		public static GameObject Prefab(GameObject go)
		{
			foreach (Transform t in go.GetComponentsInChildren<Transform>(true)) {
				t.gameObject.isPrefab = true;
				objects.Remove(t.gameObject);
				components.RemoveAll(c => c.gameObject == t.gameObject);
			}
			return go;
		}

		/// <summary>Plays one frame of the given length (scaled by Time.timeScale).</summary>
		public static void Frame(float seconds = 1 / 60f)
		{
			frame++;
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.timeSinceLevelLoad += Time.deltaTime;

			foreach (MonoBehaviour b in Live()) if (!b.started && Runs(b)) CallStart(b);
			// FixedUpdate and the physics step run once per frame with the whole scaled delta,
			// where Unity runs them in fixed steps of Time.fixedDeltaTime, zero or more times a
			// frame.
			if (Time.deltaTime > 0) {
				Each("FixedUpdate");
				Physics.Step(Time.deltaTime);
			}
			Each("Update");
			RunInvokes();
			RunRoutines();
			foreach (Component c in components.ToArray())
				if (c is Animation && ((Animation)c).enabled && c.gameObject.activeInHierarchy) ((Animation)c).Advance(Time.deltaTime);
			Each("LateUpdate");
			Input.EndFrame();

			foreach (KeyValuePair<Object, float> d in destroys.ToArray())
				if (d.Value <= Time.time) { destroys.Remove(d); DestroyNow(d.Key); }
			if (pendingLevel != null) {
				string level = pendingLevel;
				pendingLevel = null;
				Load(level);
			}
		}

		/// <summary>Plays frames of 1/60 s for the given (unscaled) seconds.</summary>
		public static void Run(float seconds)
		{
			int n = (int)Math.Round(seconds * 60);
			for (int i = 0; i < n; i++) Frame();
		}

		/// <summary>Empties the world: objects, time, timeScale 1, input, screen, log. PlayerPrefs stay.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects) { go.destroyed = true; foreach (Component c in go.components) c.destroyed = true; }
			objects.Clear(); components.Clear(); destroys.Clear(); invokes.Clear(); routines.Clear();
			pendingLevel = null; building = false; frame = 0;
			Time.time = Time.deltaTime = Time.timeSinceLevelLoad = 0;
			Time.timeScale = 1;
			Application.loadedLevelName = string.Empty;
			UnityEngine.Screen.width = 960; UnityEngine.Screen.height = 640; UnityEngine.Screen.fullScreen = false;
			Input.Reset();
			Physics.Reset();
			Random.InitState(0);
			Log.Clear();
		}

		// ---- input and screen, as the player's device would set them ----------------------------

		public static void Key(KeyCode key, bool down) { Input.SetKey(key, down); }
		public static void Axis(string name, float value) { Input.axes[name] = value; }
		public static void Button(string name, bool down) { Input.SetButton(name, down); }
		public static void Mouse(Vector3 position, bool leftDown) { Input.SetMouse(position, leftDown); }
		public static void Touches(int count) { Input.touchCount = count; }
		public static void Screen(int width, int height) { UnityEngine.Screen.width = width; UnityEngine.Screen.height = height; }

		// ---- the world ----------------------------------------------------------------------------

		internal static void Register(GameObject go) { objects.Add(go); }

		internal static void RequestLoad(string name)
		{
			if (scenes.ContainsKey(name)) pendingLevel = name;
			else Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
		}

		internal static IEnumerable<Component> Components() { return components.ToArray(); }

		static IEnumerable<MonoBehaviour> Live()
		{
			foreach (Component c in components.ToArray()) if (c is MonoBehaviour && !c.destroyed) yield return (MonoBehaviour)c;
		}

		static bool Runs(MonoBehaviour b) { return !b.destroyed && b.awoken && b.enabled && b.gameObject.activeInHierarchy; }

		static void Each(string handler)
		{
			foreach (MonoBehaviour b in Live()) {
				if (!Runs(b)) continue;
				if (!b.started) CallStart(b);
				if (Runs(b)) Call(b, handler);
			}
		}

		static void CallStart(MonoBehaviour b)
		{
			b.started = true;
			MethodInfo m = Method(b.GetType(), "Start", null);
			if (m == null) return;
			object result = m.Invoke(b, null);
			if (result is IEnumerator) StartCoroutine(b, (IEnumerator)result);
		}

		internal static GameObject Find(string name)
		{
			// A name holding "/" is matched literally against one object's name, unlike Unity,
			// which reads it as a path through the hierarchy.
			foreach (GameObject go in objects) if (go && go.name == name && go.activeInHierarchy) return go;
			return null;
		}

		internal static List<Object> FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in objects) {
				if (!go || !go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (Component c in go.components) if (!c.destroyed && type.IsInstanceOfType(c)) found.Add(c);
			}
			return found;
		}

		internal static Object FindObjectOfType(Type type)
		{
			List<Object> found = FindObjectsOfType(type);
			return found.Count > 0 ? found[0] : null;
		}

		internal static Component AddComponent(GameObject go, Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type t in r.types) if (go.GetComponent(t) == null) AddComponent(go, t);
			Component c = (Component)Activator.CreateInstance(type, true);
			Deserialize(c);
			go.AddInternal(c);
			if (!go.isPrefab) components.Add(c);
			MonoBehaviour b = c as MonoBehaviour;
			if (b && !building && !go.isPrefab && go.activeInHierarchy) Wake(b);
			return c;
		}

		static void Wake(MonoBehaviour b)
		{
			b.awoken = true;
			Call(b, "Awake");
			if (b && b.enabled && b.gameObject.activeInHierarchy) { b.onEnableCalled = true; Call(b, "OnEnable"); }
		}

		internal static void SetActive(GameObject go, bool value)
		{
			if (go.activeSelfValue == value) return;
			bool was = go.activeInHierarchy;
			List<MonoBehaviour> affected = new List<MonoBehaviour>(go.GetComponentsInChildren<MonoBehaviour>(true));
			List<bool> before = affected.ConvertAll(b => b.gameObject.activeInHierarchy);
			go.activeSelfValue = value;
			if (go.isPrefab || was == go.activeInHierarchy) return;
			for (int i = 0; i < affected.Count; i++) {
				MonoBehaviour b = affected[i];
				bool now = b.gameObject.activeInHierarchy;
				if (b.destroyed || before[i] == now) continue;
				if (now) {
					if (building) continue;
					if (!b.awoken) Wake(b);
					else if (b.enabled && !b.onEnableCalled) { b.onEnableCalled = true; Call(b, "OnEnable"); }
				} else {
					Disable(b);
					invokes.RemoveAll(e => e.owner == b);
					StopCoroutines(b);
				}
			}
		}

		static void Disable(MonoBehaviour b)
		{
			if (!b.onEnableCalled) return;
			b.onEnableCalled = false;
			Call(b, "OnDisable");
		}

		internal static void EnabledChanged(Behaviour c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (!b || !b.awoken || !b.gameObject.activeInHierarchy) return;
			if (b.enabled && !b.onEnableCalled) { b.onEnableCalled = true; Call(b, "OnEnable"); }
			else if (!b.enabled) Disable(b);
		}

		internal static void ScheduleDestroy(Object obj, float t)
		{
			destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		static void DestroyNow(Object obj)
		{
			if (!obj) return;
			GameObject go = obj as GameObject;
			if (go == null) {
				Component c = (Component)obj;
				if (c is MonoBehaviour) End((MonoBehaviour)c);
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				components.Remove(c);
				return;
			}
			foreach (MonoBehaviour b in go.GetComponentsInChildren<MonoBehaviour>(true)) End(b);
			foreach (Transform t in go.GetComponentsInChildren<Transform>(true)) {
				t.gameObject.destroyed = true;
				foreach (Component c in t.gameObject.components) { c.destroyed = true; components.Remove(c); }
				objects.Remove(t.gameObject);
			}
			if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
		}

		static void End(MonoBehaviour b)
		{
			if (b.destroyed) return;
			if (b.gameObject.activeInHierarchy) Disable(b);
			if (b.awoken) Call(b, "OnDestroy");
			b.destroyed = true;
			invokes.RemoveAll(e => e.owner == b);
			StopCoroutines(b);
		}

		// ---- messages ---------------------------------------------------------------------------

		static MethodInfo[] Methods(Type type, string name)
		{
			string key = type.FullName + "." + name;
			MethodInfo[] found;
			if (!methodCache.TryGetValue(key, out found)) {
				List<MethodInfo> list = new List<MethodInfo>();
				for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethod) list.Add(m);
				methodCache[key] = found = list.ToArray();
			}
			return found;
		}

		/// <summary>The handler of that name that takes no parameter, or one that fits the value.</summary>
		static MethodInfo Method(Type type, string name, object value)
		{
			MethodInfo none = null;
			foreach (MethodInfo m in Methods(type, name)) {
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 0) { if (none == null) none = m; continue; }
				Type p = ps[0].ParameterType;
				if (value == null ? !p.IsValueType : p.IsInstanceOfType(value)) return m;
			}
			return none;
		}

		static object Call(MonoBehaviour b, string name, object value = null)
		{
			MethodInfo m = Method(b.GetType(), name, value);
			if (m == null) return null;
			try { return m.Invoke(b, m.GetParameters().Length == 0 ? null : new object[] { value }); }
			catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
		}

		/// <summary>Calls the method on every MonoBehaviour of an active object; false when none has it.</summary>
		internal static bool Send(GameObject go, string name, object value, bool withValue)
		{
			if (!go || !go.activeInHierarchy) return false;
			bool received = false;
			foreach (Component c in go.components.ToArray()) {
				MonoBehaviour b = c as MonoBehaviour;
				if (!b || Method(b.GetType(), name, value) == null) continue;
				received = true;
				Call(b, name, value);
			}
			return received;
		}

		// ---- invokes and coroutines, on scaled time ------------------------------------------------

		internal static void AddInvoke(MonoBehaviour b, string method, float time, float rate)
		{
			invokes.Add(new InvokeEntry { owner = b, method = method, due = Time.time + time, rate = rate, frame = frame });
		}

		static void RunInvokes()
		{
			foreach (InvokeEntry e in invokes.ToArray()) {
				if (!invokes.Contains(e) || e.due > Time.time || e.frame >= frame) continue;
				if (e.rate > 0) e.due += e.rate; else invokes.Remove(e);
				if (e.owner) Call(e.owner, e.method);
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour b, IEnumerator routine)
		{
			Routine r = new Routine { owner = b };
			r.stack.Push(routine);
			routines.Add(r);
			Step(r);
			return r.handle;
		}

		internal static void StopCoroutines(MonoBehaviour b)
		{
			foreach (Routine r in routines.FindAll(x => x.owner == b)) { r.handle.done = true; routines.Remove(r); }
		}

		static void Step(Routine r)
		{
			while (r.stack.Count > 0) {
				IEnumerator top = r.stack.Peek();
				if (!top.MoveNext()) { r.stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator) { r.stack.Push((IEnumerator)y); continue; }
				r.wait = y;
				r.frame = frame;
				WaitForSeconds w = y as WaitForSeconds;
				if (w != null) r.waitUntil = Time.time + w.seconds;
				return;
			}
			r.handle.done = true;
			routines.Remove(r);
		}

		static void RunRoutines()
		{
			foreach (Routine r in routines.ToArray()) {
				if (!routines.Contains(r) || r.frame >= frame) continue;
				if (!r.owner) { routines.Remove(r); continue; }
				if (r.wait is WaitForSeconds && Time.time < r.waitUntil) continue;
				if (r.wait is Coroutine && !((Coroutine)r.wait).done) continue;
				Step(r);
			}
		}

		// ---- Instantiate: a copy as Unity's serialisation makes it ------------------------------------

		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = CopyObject(source, null, map);
			copy.name = source.name + "(Clone)";
			// A clone of a prefab is always active here, while in Unity a prefab whose root is
			// inactive gives an inactive instance.
			if (source.isPrefab) copy.activeSelfValue = true;
			if (position.HasValue) copy.transform.position = position.Value;
			if (rotation.HasValue) copy.transform.rotation = rotation.Value;
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
			if (!building)
				foreach (MonoBehaviour b in copy.GetComponentsInChildren<MonoBehaviour>(false)) if (!b.awoken) Wake(b);
			return original is GameObject ? (Object)copy : map[original];
		}

		static GameObject CopyObject(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(source.name);
			go.tag = source.tag;
			go.layer = source.layer;
			go.activeSelfValue = source.activeSelfValue;
			Transform t = go.transform, s = source.transform;
			map[source] = go;
			map[s] = t;
			if (parent != null) { t.parent = parent; }
			t.localPosition = s.localPosition;
			t.localRotation = s.localRotation;
			t.localScale = s.localScale;
			foreach (Component c in source.components) {
				if (c is Transform || c.destroyed) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				go.AddInternal(n);
				components.Add(n);
				map[c] = n;
			}
			foreach (Transform child in s.children) CopyObject(child.gameObject, t, map);
			return go;
		}

		/// <summary>As Unity's serializer: empty serialized fields get an empty array, list, string or class value.</summary>
		static void Deserialize(object o)
		{
			for (Type t = o.GetType(); t != null && t != typeof(Object); t = t.BaseType)
				foreach (FieldInfo f in SerializedFields(t)) {
					Type ft = f.FieldType;
					if (f.GetValue(o) != null || typeof(Object).IsAssignableFrom(ft)) continue;
					if (ft == typeof(string)) f.SetValue(o, string.Empty);
					else if (ft.IsArray) f.SetValue(o, Array.CreateInstance(ft.GetElementType(), 0));
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(o, Activator.CreateInstance(ft));
					else if (Plain(ft)) { object v = Activator.CreateInstance(ft, true); Deserialize(v); f.SetValue(o, v); }
				}
		}

		/// <summary>A [Serializable] class of the game's own, which Unity stores by value.</summary>
		static bool Plain(Type t) { return t.IsClass && t.Assembly != typeof(object).Assembly && t.IsDefined(typeof(SerializableAttribute), false); }

		static IEnumerable<FieldInfo> SerializedFields(Type t)
		{
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if (!f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)))
					yield return f;
		}

		static void CopyFields(object from, object to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != null && t != typeof(Object); t = t.BaseType)
				foreach (FieldInfo f in SerializedFields(t)) f.SetValue(to, CopyValue(f.GetValue(from), map));
		}

		static object CopyValue(object v, Dictionary<Object, Object> map)
		{
			if (v == null) return null;
			Object o = v as Object;
			if (!ReferenceEquals(o, null)) { Object m; return map.TryGetValue(o, out m) ? m : o; }
			Type type = v.GetType();
			if (type.IsArray) {
				Array a = (Array)v, n = Array.CreateInstance(type.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map), i);
				return n;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) {
				IList l = (IList)Activator.CreateInstance(type);
				foreach (object e in (IList)v) l.Add(CopyValue(e, map));
				return l;
			}
			if (Plain(type)) {
				object n = Activator.CreateInstance(type, true);
				CopyFields(v, n, map);
				return n;
			}
			return v;
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
}
