// Stand-in for the Unity engine (not Unity itself): the headless player loop. It keeps the scene's
// objects, sends the Unity messages by name (private ones too), runs Start/Update, coroutines,
// invokes and deferred Destroy, clones objects for Instantiate, loads scenes through the builders
// that the host registers, and fills an editor-built object's unset serialized fields (SceneFill).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>Seconds of game time per frame at timeScale 1.</summary>
		public static float FrameStep = 1f / 30f;
		/// <summary>The scene builders by name, in build order (the index is the level index).</summary>
		public static readonly List<KeyValuePair<string, Action>> Scenes = new List<KeyValuePair<string, Action>>();
		/// <summary>Raised when the game calls Application.Quit.</summary>
		public static bool QuitRequested;

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Routine> routines = new List<Routine>();
		static readonly List<Invocation> invocations = new List<Invocation>();
		static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		static string pendingLevel;
		internal static int loadedLevel;
		/// <summary>The exceptions that the game's messages threw (logged, as Unity does).</summary>
		public static readonly List<Exception> Errors = new List<Exception>();
		/// <summary>Answers of outside services that come on a later frame (run as the next frame starts).</summary>
		public static readonly Queue<Action> Later = new Queue<Action>();

		class Routine { public MonoBehaviour owner; public Stack<IEnumerator> stack = new Stack<IEnumerator>(); public object wait; public float until; public Coroutine handle; }
		class Invocation { public MonoBehaviour owner; public string method; public float time; public float repeat; }

		public static IEnumerable<GameObject> SceneObjects { get { return objects.Where(o => !o.destroyed); } }

		internal static void Register(GameObject go) { objects.Add(go); }

		/// <summary>Starts the scene registered under that name at once (the host's start).</summary>
		public static void LoadScene(string name)
		{
			foreach (GameObject go in objects.ToArray()) DestroyNow(go);
			objects.Clear(); routines.Clear(); invocations.Clear(); destroyQueue.Clear();
			int index = Scenes.FindIndex(s => s.Key == name);
			if (index < 0) throw new ArgumentException("no scene " + name);
			loadedLevel = index;
			Scenes[index].Value();
		}
		internal static void RequestLevel(string name) { pendingLevel = name; }
		internal static void RequestLevel(int index) { pendingLevel = Scenes[index].Key; }

		// ---------------------------------------------------------------- messages

		static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();
		static MethodInfo Find(Type type, string name)
		{
			string key = type.FullName + ":" + name;
			MethodInfo m;
			if (methodCache.TryGetValue(key, out m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
			methodCache[key] = m;
			return m;
		}
		/// <summary>Calls a Unity message or a named callback; a method taking one parameter gets the value.</summary>
		public static object Call(Component target, string name, object value)
		{
			if (target == null || name == null) return null;
			MethodInfo m = Find(target.GetType(), name);
			if (m == null) return null;
			ParameterInfo[] ps = m.GetParameters();
			if (ps.Length == 1 && value == null && ps[0].ParameterType.IsValueType) value = Activator.CreateInstance(ps[0].ParameterType);
			object result;
			try { result = m.Invoke(target, ps.Length == 0 ? null : new[] { value }); }
			catch (TargetInvocationException e)
			{
				// As in Unity, an exception in a message is logged and the frame goes on.
				Errors.Add(e.InnerException);
				Console.WriteLine("exception: " + e.InnerException);
				return null;
			}
			// This stub also runs an IEnumerator returned by Awake or OnEnable as a coroutine,
			// whereas Unity runs only Start as a coroutine.
			if (result is IEnumerator && (name == "Start" || name == "Awake" || name == "OnEnable")) StartCoroutine((MonoBehaviour)target, (IEnumerator)result);
			return result;
		}
		/// <summary>Sends a message to every MonoBehaviour of an object (mouse messages: active objects only).</summary>
		public static void Send(GameObject go, string name)
		{
			if (go == null || !go.activeInHierarchy) return;
			foreach (MonoBehaviour b in go.GetComponents<MonoBehaviour>())
				if (b.enabled && !b.destroyed) Call(b, name, null);
		}

		// ---------------------------------------------------------------- life cycle

		internal static void Added(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null && c.gameObject.inScene && c.gameObject.activeInHierarchy) Wake(b);
		}
		static void Wake(MonoBehaviour b)
		{
			if (b.awoken) return;
			b.awoken = true;
			Call(b, "Awake", null);
			if (b.enabled && !b.destroyed) Call(b, "OnEnable", null);
		}
		/// <summary>Awakes every behaviour of an object and its active children (objects built by the host).</summary>
		internal static void ActiveChanged(GameObject go, bool wasActive)
		{
			if (!go.inScene) return;
			bool now = go.activeInHierarchy;
			if (now == wasActive) return;
			foreach (MonoBehaviour b in go.GetComponentsInChildren<MonoBehaviour>(true))
			{
				if (!b.gameObject.activeInHierarchy || b.destroyed) { if (!now && b.awoken && b.enabled && wasActive) Call(b, "OnDisable", null); continue; }
				if (now) { if (!b.awoken) Wake(b); else if (b.enabled) Call(b, "OnEnable", null); }
			}
		}

		public static Object FindObjectOfType(Type type)
		{
			foreach (GameObject go in objects)
				if (!go.destroyed && go.activeInHierarchy)
				{
					if (type == typeof(GameObject)) return go;
					Component c = go.GetComponent(type);
					if (c != null) return c;
				}
			return null;
		}

		// ---------------------------------------------------------------- frame

		/// <summary>Runs one frame: invokes, Start, Update, coroutines, then end-of-frame work.</summary>
		public static void Frame()
		{
			Time.deltaTime = FrameStep * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.unscaledTime += FrameStep;
			for (int n = Later.Count; n > 0; n--)
			{
				try { Later.Dequeue()(); }
				catch (Exception e) { Errors.Add(e); Console.WriteLine("exception: " + e); }
			}

			foreach (Invocation inv in invocations.ToArray())
			{
				if (!invocations.Contains(inv) || Time.time < inv.time) continue;
				if (inv.owner == null) { invocations.Remove(inv); continue; }
				if (inv.repeat >= 0f) inv.time += Math.Max(inv.repeat, FrameStep); else invocations.Remove(inv);
				Call(inv.owner, inv.method, null);
			}

			List<MonoBehaviour> live = LiveBehaviours();
			foreach (MonoBehaviour b in live)
				if (!b.started && Alive(b)) { b.started = true; Call(b, "Start", null); }
			foreach (MonoBehaviour b in live)
				if (b.started && Alive(b)) Call(b, "Update", null);

			StepRoutines(false);
			StepRoutines(true);
			Input.EndFrame();
			EndOfFrame();
		}
		static bool Alive(MonoBehaviour b) { return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy && b.gameObject.inScene; }
		static List<MonoBehaviour> LiveBehaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && go.activeInHierarchy)
					foreach (Component c in go.components.ToArray())
						if (c is MonoBehaviour && !c.destroyed) list.Add((MonoBehaviour)c);
			return list;
		}

		static void EndOfFrame()
		{
			foreach (KeyValuePair<Object, float> d in destroyQueue.ToArray())
				if (Time.time >= d.Value - 1e-4f) { destroyQueue.Remove(d); DestroyNow(d.Key); }
			objects.RemoveAll(o => o.destroyed);
			if (pendingLevel != null)
			{
				string level = pendingLevel;
				pendingLevel = null;
				LoadScene(level);
			}
		}

		/// <summary>Runs frames for that many seconds of unscaled time.</summary>
		public static void Run(float seconds)
		{
			int n = Math.Max(1, (int)Math.Round(seconds / FrameStep));
			for (int i = 0; i < n && !QuitRequested; i++) Frame();
		}

		// ---------------------------------------------------------------- coroutines and invokes

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Routine r = new Routine { owner = owner, handle = new Coroutine() };
			if (routine == null) { r.handle.done = true; return r.handle; }
			r.stack.Push(routine);
			Advance(r);
			if (r.stack.Count > 0) routines.Add(r); else r.handle.done = true;
			return r.handle;
		}
		/// <summary>Runs the routine up to its next wait.</summary>
		static void Advance(Routine r)
		{
			while (r.stack.Count > 0)
			{
				IEnumerator top = r.stack.Peek();
				if (!top.MoveNext()) { r.stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator) { r.stack.Push((IEnumerator)y); continue; }
				r.wait = y;
				if (y is WaitForSeconds) r.until = Time.time + ((WaitForSeconds)y).seconds;
				return;
			}
		}
		static void StepRoutines(bool endOfFrame)
		{
			foreach (Routine r in routines.ToArray())
			{
				if (!routines.Contains(r)) continue;
				if (r.owner == null || !r.owner.gameObject.activeInHierarchy) { routines.Remove(r); r.handle.done = true; continue; }
				if ((r.wait is WaitForEndOfFrame) != endOfFrame) continue;
				if (r.wait is WaitForSeconds && Time.time < r.until - 1e-4f) continue;
				if (r.wait is Coroutine && !((Coroutine)r.wait).done) continue;
				Advance(r);
				if (r.stack.Count == 0) { routines.Remove(r); r.handle.done = true; }
			}
		}
		internal static void Invoke(MonoBehaviour owner, string method, float time, float repeat)
		{
			invocations.Add(new Invocation { owner = owner, method = method, time = Time.time + time, repeat = repeat });
		}
		internal static void CancelInvoke(MonoBehaviour owner, string method)
		{
			invocations.RemoveAll(i => i.owner == (object)owner && (method == null || i.method == method));
		}

		// ---------------------------------------------------------------- destroy

		internal static void Destroy(Object obj, float t)
		{
			if (obj == null) return;
			if (obj is Transform) obj = ((Transform)obj).gameObject;
			destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}
		static void DestroyNow(Object obj)
		{
			if ((object)obj == null || obj.destroyed) return;
			GameObject go = obj as GameObject;
			// An asset (a texture) has no scene part: it is only marked destroyed.
			if (go == null && !(obj is Component)) { obj.destroyed = true; return; }
			if (go == null)
			{
				Component c = (Component)obj;
				bool live = c.gameObject.activeInHierarchy && c.gameObject.inScene;
				if (c is MonoBehaviour && live && ((MonoBehaviour)c).awoken)
				{
					if (((MonoBehaviour)c).enabled) Call(c, "OnDisable", null);
					Call(c, "OnDestroy", null);
				}
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				Drop(c);
				return;
			}
			foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
			bool wasLive = go.activeInHierarchy && go.inScene;
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null && wasLive && b.awoken)
				{
					if (b.enabled) Call(b, "OnDisable", null);
					Call(b, "OnDestroy", null);
				}
			}
			go.destroyed = true;
			foreach (Component c in go.components) { c.destroyed = true; Drop(c); }
			if (go.transform.parentTransform != null) go.transform.parentTransform.children.Remove(go.transform);
		}
		static void Drop(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null) return;
			routines.RemoveAll(r => ReferenceEquals(r.owner, b));
			invocations.RemoveAll(i => ReferenceEquals(i.owner, b));
		}

		// ---------------------------------------------------------------- instantiate

		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			if (!(original is GameObject) && !(original is Component))
				return (Object)CloneAsset(original);
			GameObject source = original is GameObject ? (GameObject)original : ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceComparer.Instance);
			GameObject copy = CloneTree(source, null, map);
			foreach (KeyValuePair<Object, Object> pair in map.ToArray())
				if (pair.Key is Component) CopyFields((Component)pair.Key, (Component)pair.Value, map);
			copy.name = source.name + "(Clone)";
			copy.transform.localPosition = position.HasValue ? position.Value : source.transform.position;
			copy.transform.localRotation = rotation.HasValue ? rotation.Value : source.transform.rotation;
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Value is GameObject) { ((GameObject)pair.Value).inScene = true; objects.Add((GameObject)pair.Value); }
			if (copy.activeInHierarchy)
				foreach (MonoBehaviour b in copy.GetComponentsInChildren<MonoBehaviour>(false)) Wake(b);
			return map[original];
		}
		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name, false);
			copy.active = source.active;
			map[source] = copy;
			map[source.transform] = copy.transform;
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component cc = (Component)Activator.CreateInstance(c.GetType());
				copy.Attach(cc);
				map[c] = cc;
			}
			if (parent != null) { copy.transform.parentTransform = parent; parent.children.Add(copy.transform); }
			foreach (Transform child in source.transform.children.ToArray())
				if (!child.gameObject.destroyed) CloneTree(child.gameObject, copy.transform, map);
			return copy;
		}
		static bool IsEngineType(Type t) { return t.Assembly == typeof(Engine).Assembly; }
		static IEnumerable<FieldInfo> Fields(Type type)
		{
			for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					yield return f;
		}
		/// <summary>Unity copies what it serializes: public fields of the game's scripts (all state of engine components).</summary>
		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			bool engine = IsEngineType(from.GetType());
			foreach (FieldInfo f in Fields(from.GetType()))
			{
				if (f.DeclaringType == typeof(Component) || f.DeclaringType == typeof(MonoBehaviour)) continue;
				if (f.DeclaringType == typeof(Transform) && (f.Name == "parentTransform" || f.Name == "children")) continue;
				if (f.IsInitOnly) continue;
				// Only public fields of game scripts are copied here; Unity also copies private
				// fields marked SerializeField, which in this stub keep the values the new
				// instance was constructed with.
				if (!engine && (!f.IsPublic || f.IsNotSerialized)) continue;
				// Fields whose type is a game-defined class or struct are skipped in this stub,
				// whereas Unity also clones fields of types marked Serializable; here such fields
				// keep their constructed values in the clone.
				if (!engine && !Serializable(f.FieldType)) continue;
				f.SetValue(to, Remap(f.GetValue(from), map));
			}
		}
		static bool Serializable(Type t)
		{
			if (t.IsArray) return Serializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || (t.IsValueType && IsEngineType(t));
		}
		static object Remap(object value, Dictionary<Object, Object> map)
		{
			Object o = value as Object;
			if ((object)o != null) { Object mapped; return map.TryGetValue(o, out mapped) ? mapped : o; }
			Array array = value as Array;
			if (array != null)
			{
				Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) copy.SetValue(Remap(array.GetValue(i), map), i);
				return copy;
			}
			IList list = value as IList;
			if (list != null && value.GetType().IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object x in list) copy.Add(Remap(x, map));
				return copy;
			}
			return value;
		}
		static object CloneAsset(Object original)
		{
			Object copy = (Object)Activator.CreateInstance(original.GetType());
			foreach (FieldInfo f in Fields(original.GetType())) if (!f.IsInitOnly) f.SetValue(copy, f.GetValue(original));
			copy.name = original.name + "(Clone)";
			return copy;
		}

		sealed class ReferenceComparer : IEqualityComparer<Object>
		{
			public static readonly ReferenceComparer Instance = new ReferenceComparer();
			public bool Equals(Object a, Object b) { return ReferenceEquals(a, b); }
			public int GetHashCode(Object o) { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(o); }
		}
	}
}
