// Stand-in for the Unity engine (UnityEngine): objects, components, the frame loop, coroutines,
// invokes, scene loads and the serializer's defaults, run in a console process with no renderer.
// The host program (host/) registers the scenes and steps the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string objectName = string.Empty;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		static bool IsNull(Object o) { return (object)o == null || o.destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object o) { return !IsNull(o); }

		public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }

		public override int GetHashCode() { return base.GetHashCode(); }

		public override string ToString() { return name; }

		public static void Destroy(Object o) { if (o) Engine.pendingDestroy.Add(o); }

		public static void DestroyImmediate(Object o) { if (o) Engine.DestroyNow(o); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			// Only a GameObject can be cloned here, and passing a component throws
			// InvalidCastException; Unity's Instantiate also copies a component along with its
			// object.
			GameObject copy = Engine.Clone(((GameObject)original));
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			// Only components are collected, so asking for GameObject finds nothing here, unlike
			// Unity.
			foreach (GameObject go in Engine.objects.ToArray())
				if (go.activeInHierarchy)
					foreach (Component c in go.components)
						if (type.IsInstanceOfType(c)) found.Add(c);
			return found.ToArray();
		}

		public static Object FindObjectOfType(Type type)
		{
			Object[] found = FindObjectsOfType(type);
			return found.Length > 0 ? found[0] : null;
		}

		public static void DontDestroyOnLoad(Object o)
		{
			Transform t = o is Component c ? c.transform : ((GameObject)o).transform;
			while (t.parent != null) t = t.parent;
			t.gameObject.dontDestroyOnLoad = true;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	public class YieldInstruction { }

	public class Coroutine : YieldInstruction { }

	public class WaitForEndOfFrame : YieldInstruction { }

	public class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public static class Time
	{
		/// <summary>
		/// deltaTime is a fixed sixtieth of a second, and Step adds it to time whatever timeScale
		/// holds. Unity measures real frame time and scales Time.time by timeScale.
		/// </summary>
		public static float deltaTime = 1f / 60f;
		public static float timeScale = 1f;
		public static float time;
		public static int frameCount;
	}

	/// <summary>
	/// The engine's loop and registries; the host registers scenes here and steps the frames.
	/// </summary>
	public static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static List<Object> pendingDestroy = new List<Object>();
		static List<Routine> routines = new List<Routine>();
		static List<Timed> timed = new List<Timed>();
		static Dictionary<string, KeyValuePair<int, Action>> scenes = new Dictionary<string, KeyValuePair<int, Action>>();
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static List<MonoBehaviour> buildQueue;
		static string pendingScene;
		internal static Scene activeScene;

		class Routine { public MonoBehaviour owner; public string name; public IEnumerator body; public int kind; public float until; public int frame; public bool done; }

		class Timed { public Component owner; public float at; public Action action; public object tag; }

		public static void RegisterScene(string name, int buildIndex, Action build)
		{
			scenes[name] = new KeyValuePair<int, Action>(buildIndex, build);
		}

		/// <summary>Ends the world: every object goes, the saves are read again at next use.</summary>
		public static void Reset()
		{
			objects.Clear(); behaviours.Clear(); pendingDestroy.Clear(); routines.Clear(); timed.Clear();
			scenes.Clear(); pendingScene = null; activeScene = new Scene();
			Time.time = 0; Time.frameCount = 0;
			SceneManager.ClearHandlers();
			PlayerPrefs.Forget();
		}

		public static IEnumerable<GameObject> Roots()
		{
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parent == null && go.activeInHierarchy) yield return go;
		}

		/// <summary>Takes an object and its children out of the scene, as a prefab asset is.</summary>
		public static GameObject Prefab(GameObject go)
		{
			foreach (Transform t in go.transform.Subtree())
			{
				objects.Remove(t.gameObject);
				t.gameObject.inScene = false;
				foreach (Component c in t.gameObject.components)
					if (c is MonoBehaviour b) behaviours.Remove(b);
			}
			return go;
		}

		public static void OnApplicationPause(bool paused)
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (b && b.gameObject.activeInHierarchy) Call(b, "OnApplicationPause", paused, true);
		}

		internal static void LoadScene(string name) { pendingScene = name; }

		/// <summary>One frame; the player's input is handled after Update, as the event system does.</summary>
		public static void Step(Action input = null)
		{
			Time.frameCount++;
			Time.time += Time.deltaTime;
			RunStarts();
			CallAll("Update");
			if (input != null) Guard(input);
			Resume(0);
			foreach (Timed t in timed.ToArray())
			{
				if (t.at > Time.time + 1e-4f) continue;
				timed.Remove(t);
				if (t.owner) Guard(t.action);
			}
			CallAll("LateUpdate");
			Resume(1);
			foreach (Object o in pendingDestroy.ToArray()) if (o) DestroyNow(o);
			pendingDestroy.Clear();
			if (pendingScene != null)
			{
				string name = pendingScene;
				pendingScene = null;
				LoadSceneNow(name);
			}
		}

		static void LoadSceneNow(string name)
		{
			KeyValuePair<int, Action> scene;
			if (!scenes.TryGetValue(name, out scene))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
				return;
			}
			foreach (GameObject go in objects.ToArray())
				if (go && go.transform.parent == null && !go.dontDestroyOnLoad) DestroyNow(go);
			activeScene = new Scene(name, scene.Key);
			buildQueue = new List<MonoBehaviour>();
			try { scene.Value(); }
			finally
			{
				List<MonoBehaviour> queue = buildQueue;
				buildQueue = null;
				foreach (MonoBehaviour b in queue) if (b && b.gameObject.inScene && b.gameObject.activeInHierarchy) Wake(b);
			}
			SceneManager.RaiseSceneLoaded(activeScene);
			RunStarts();
		}

		public static void Guard(Action action)
		{
			try { action(); }
			catch (Exception e) { Debug.LogException(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e); }
		}

		static MethodInfo Find(Type type, string name, int args)
		{
			string key = type.FullName + ":" + name + ":" + args;
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length == args && !m.ContainsGenericParameters) { found = m; break; }
			methods[key] = found;
			return found;
		}

		/// <summary>Calls a method by name, whatever its access, as Unity calls its messages.</summary>
		internal static bool Call(object target, string name, object arg = null, bool hasArg = false)
		{
			MethodInfo m = hasArg ? Find(target.GetType(), name, 1) : null;
			object[] args = m != null ? new[] { arg } : null;
			if (m == null) m = Find(target.GetType(), name, 0);
			if (m == null) return false;
			Guard(() => m.Invoke(target, args));
			return true;
		}

		internal static IEnumerator Enumerator(MonoBehaviour owner, string name, object arg, bool hasArg)
		{
			MethodInfo m = (hasArg ? Find(owner.GetType(), name, 1) : null) ?? Find(owner.GetType(), name, 0);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType)) return null;
			return (IEnumerator)m.Invoke(owner, m.GetParameters().Length == 1 ? new[] { arg } : null);
		}

		static void CallAll(string name)
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (b && b.started && b.enabled && b.gameObject.activeInHierarchy && Find(b.GetType(), name, 0) != null)
					Call(b, name);
		}

		internal static void RunStarts()
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (b && b.awoken && !b.started && b.enabled && b.gameObject.activeInHierarchy)
				{
					b.started = true;
					Call(b, "Start");
				}
		}

		internal static void Registered(MonoBehaviour b)
		{
			behaviours.Add(b);
			if (buildQueue != null) buildQueue.Add(b);
			else if (b.gameObject.activeInHierarchy) Wake(b);
		}

		internal static void Wake(MonoBehaviour b)
		{
			if (!b.awoken)
			{
				b.awoken = true;
				Call(b, "Awake");
			}
			if (b && b.enabled && !b.enabledCalled && b.gameObject.activeInHierarchy)
			{
				b.enabledCalled = true;
				Call(b, "OnEnable");
			}
		}

		internal static void Disable(MonoBehaviour b)
		{
			if (!b.enabledCalled) return;
			b.enabledCalled = false;
			Call(b, "OnDisable");
		}

		internal static void ActivationChanged(GameObject go, bool active)
		{
			if (!go.inScene || buildQueue != null) return;
			foreach (Transform t in go.transform.Subtree())
				foreach (Component c in t.gameObject.components.ToArray())
					if (c is MonoBehaviour b)
					{
						if (active && t.gameObject.activeInHierarchy) Wake(b);
						else if (!active)
						{
							Disable(b);
							routines.RemoveAll(r => r.owner == b);
						}
					}
		}

		internal static void DestroyNow(Object o)
		{
			// A single destroyed MonoBehaviour gets only OnDisable here, while Unity also calls
			// its OnDestroy once it has woken. A Transform falls through to the flag below and is
			// marked destroyed, where Unity refuses to destroy a Transform.
			if (o is Component c && !(o is Transform))
			{
				if (c is MonoBehaviour b) Disable(b);
				c.gameObject.components.Remove(c);
				c.destroyed = true;
				return;
			}
			GameObject go = o as GameObject;
			if (go == null) { o.destroyed = true; return; }
			List<Transform> tree = go.transform.Subtree();
			foreach (Transform t in tree)
				foreach (Component comp in t.gameObject.components.ToArray())
					if (comp is MonoBehaviour b && !comp.destroyed)
					{
						Disable(b);
						if (b.awoken) Call(b, "OnDestroy");
					}
			if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
			foreach (Transform t in tree)
			{
				t.gameObject.destroyed = true;
				objects.Remove(t.gameObject);
				foreach (Component comp in t.gameObject.components)
				{
					comp.destroyed = true;
					if (comp is MonoBehaviour b) behaviours.Remove(b);
				}
			}
			routines.RemoveAll(r => r.owner.destroyed);
			timed.RemoveAll(r => r.owner.destroyed);
		}

		internal static Coroutine Start(MonoBehaviour owner, string name, IEnumerator body)
		{
			Routine r = new Routine { owner = owner, name = name, body = body };
			routines.Add(r);
			Advance(r);
			return new Coroutine();
		}

		internal static void Stop(MonoBehaviour owner, string name)
		{
			foreach (Routine r in routines)
				if (r.owner == owner && (name == null || r.name == name)) r.done = true;
			routines.RemoveAll(r => r.done);
		}

		static void Advance(Routine r)
		{
			bool more = false;
			Guard(() => more = r.body.MoveNext());
			if (!more || r.done) { r.done = true; routines.Remove(r); return; }
			object current = r.body.Current;
			// Any other yielded value, a nested Coroutine included, resumes on the next frame,
			// while Unity waits for a yielded coroutine to finish.
			r.kind = current is WaitForEndOfFrame ? 1 : current is WaitForSeconds ? 2 : 0;
			r.until = current is WaitForSeconds w ? Time.time + w.seconds : 0;
			r.frame = Time.frameCount;
		}

		static void Resume(int phase)
		{
			foreach (Routine r in routines.ToArray())
			{
				if (r.done || !r.owner || !r.owner.gameObject.activeInHierarchy) continue;
				bool due = phase == 1 ? r.kind == 1 : r.kind == 0 ? r.frame < Time.frameCount : r.kind == 2 && r.until <= Time.time + 1e-4f;
				if (due) Advance(r);
			}
		}

		/// <summary>Runs an action after a delay, unless its owner is destroyed first.</summary>
		internal static void Schedule(Component owner, float delay, Action action, object tag = null)
		{
			timed.Add(new Timed { owner = owner, at = Time.time + delay, action = action, tag = tag });
		}

		internal static void Cancel(Component owner, object tag)
		{
			timed.RemoveAll(t => t.owner == owner && Equals(t.tag, tag));
		}

		internal static GameObject Clone(GameObject original)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<Component> copies = new List<Component>();
			GameObject copy = CloneTree(original, null, map, copies);
			copy.name = original.name + "(Clone)";
			// Every field of every copied component is carried over and remapped, private ones
			// included. Unity's Instantiate copies only serialized fields and leaves the rest as a
			// new component has them.
			foreach (Component c in copies)
				for (Type t = c.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						f.SetValue(c, Remap(f.GetValue(c), map));
			foreach (Component c in copies)
				if (c is MonoBehaviour b) Registered(b);
			return copy;
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map, List<Component> copies)
		{
			GameObject go = new GameObject(source.name);
			go.tag = source.tag;
			go.activeSelf = source.activeSelf;
			go.transform.CopyFrom(source.transform);
			if (parent != null) go.transform.SetParent(parent, false);
			map[source] = go;
			map[source.transform] = go.transform;
			foreach (Component c in source.components)
			{
				if (c is Transform) continue;
				Component copy = c.Copy();
				copy.gameObject = go;
				go.components.Add(copy);
				copies.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in source.transform.children.ToArray())
				CloneTree(child.gameObject, go.transform, map, copies);
			return go;
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : value;
			if (value is UnityEventBase e) return e.Copy();
			if (value is Array array && !array.GetType().GetElementType().IsPrimitive)
			{
				Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) copy.SetValue(Remap(array.GetValue(i), map), i);
				return copy;
			}
			if (value is IList list && value.GetType().IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) copy.Add(Remap(item, map));
				return copy;
			}
			if (value is IDictionary dictionary)
			{
				IDictionary copy = (IDictionary)Activator.CreateInstance(value.GetType());
				foreach (DictionaryEntry entry in dictionary) copy[entry.Key] = entry.Value;
				return copy;
			}
			return value;
		}

		/// <summary>What Unity's serializer gives a new component: public or [SerializeField] fields of a
		/// serializable type start non-null.</summary>
		internal static void SerializerDefaults(Component c)
		{
			for (Type t = c.GetType(); t != null && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.IsDefined(typeof(NonSerializedAttribute)) || f.GetValue(c) != null) continue;
					Type type = f.FieldType;
					if (type == typeof(string)) f.SetValue(c, string.Empty);
					else if (type.IsArray && type.GetArrayRank() == 1 && Serializable(type.GetElementType()))
						f.SetValue(c, Array.CreateInstance(type.GetElementType(), 0));
					else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) && Serializable(type.GetGenericArguments()[0]))
						f.SetValue(c, Activator.CreateInstance(type));
					else if (type.IsClass && !typeof(Object).IsAssignableFrom(type) && Serializable(type) && type.GetConstructor(Type.EmptyTypes) != null)
						f.SetValue(c, Activator.CreateInstance(type));
				}
		}

		static bool Serializable(Type type)
		{
			return type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type)
				|| (type.IsDefined(typeof(SerializableAttribute), false) && !type.IsGenericType && !type.IsArray && !(type.Namespace ?? string.Empty).StartsWith("System"));
		}
	}
}
