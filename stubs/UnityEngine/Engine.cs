// Stand-in for the Unity engine (not the real engine): the frame loop that the player drives, with
// object life, messages, invokes, coroutines, destruction, cloning and scene changes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
		static readonly List<MonoBehaviour> awakeQueue = new List<MonoBehaviour>();
		internal static int prefabBuilding, building;
		static AsyncOperation pendingLoad;
		static int pendingScene = -1;
		static bool booted;

		/// Builds scene N: set by the player, which holds the scene recipes.
		public static Action<int> SceneBuilder;
		/// Prefabs whose component has another name than the prefab, built on first load.
		public static readonly Dictionary<string, Func<GameObject>> Prefabs = new Dictionary<string, Func<GameObject>>();
		/// Where the game's log goes.
		public static Action<string> Output = Console.WriteLine;
		/// Every exception the game's code threw inside a frame, as Unity would log it.
		public static readonly List<Exception> Errors = new List<Exception>();
		public static int loadedLevel = -1;

		internal class Invocation
		{
			public MonoBehaviour owner; public string method; public float at, repeat;
			public Invocation(MonoBehaviour o, string m, float a, float r) { owner = o; method = m; at = a; repeat = r; }
		}

		/// Ends everything, as a fresh start of the player does.
		public static void Reset()
		{
			foreach (GameObject g in objects.ToArray()) if (g.transform.parent == null) DestroyNow(g);
			objects.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear(); doomed.Clear(); awakeQueue.Clear();
			Prefabs.Clear(); Resources.cache.Clear(); Errors.Clear();
			pendingLoad = null; pendingScene = -1; loadedLevel = -1; building = prefabBuilding = 0; booted = false;
			Time.Reset(); Input.Clear();
		}

		public static void Log(string s) { Output(s); }

		/// The scene's objects that have no parent, in the order they were made.
		public static GameObject[] Roots() { return objects.Where(g => g.transform.parent == null).ToArray(); }

		internal static void Fail(Exception e)
		{
			if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
			Errors.Add(e);
			Output("Exception: " + e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
		}

		// ---------- scenes ----------

		public static AsyncOperation LoadScene(int index)
		{
			pendingScene = index;
			pendingLoad = new AsyncOperation();
			return pendingLoad;
		}

		/// Builds scene N now, in place of whatever ran.
		public static void BuildScene(int index)
		{
			if (!booted)
			{
				booted = true;
				// Every static method with this attribute runs here once, before the first scene's
				// objects are made, whatever load type it names; Unity's default load type runs it
				// only after the first scene has loaded and its Awake calls are done.
				foreach (MethodInfo m in AllTypes().SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)))
					if (m.GetCustomAttribute<RuntimeInitializeOnLoadMethod>() != null) m.Invoke(null, null);
			}
			foreach (GameObject g in objects.ToArray())
				if (g.transform.parent == null && !g.keep) DestroyNow(g);
			loadedLevel = index;
			Output("[scene " + index + " loaded]");
			Build(() => { if (SceneBuilder != null) SceneBuilder(index); });
		}

		/// Runs a recipe that makes objects and sets their fields; Awake runs once it is done.
		public static void Build(Action recipe)
		{
			building++;
			try { recipe(); }
			finally { building--; }
			if (building == 0) FlushAwake();
		}

		public static GameObject BuildPrefab(Func<GameObject> recipe)
		{
			prefabBuilding++;
			try { return recipe(); }
			finally { prefabBuilding--; }
		}

		// ---------- life ----------

		internal static void Added(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null || c.go.isPrefab) return;
			behaviours.Add(b);
			if (building > 0) awakeQueue.Add(b);
			else if (c.go.activeInHierarchy) Wake(b);
		}

		static void FlushAwake()
		{
			while (awakeQueue.Count > 0)
			{
				MonoBehaviour[] q = awakeQueue.ToArray();
				awakeQueue.Clear();
				foreach (MonoBehaviour b in q)
					if (!b.destroyed && !b.awoken && b.go.activeInHierarchy) Wake(b);
			}
		}

		static void Wake(MonoBehaviour b)
		{
			b.awoken = true;
			Call(b, "Awake");
			if (b.enabledField && !b.destroyed && b.go.activeInHierarchy) Call(b, "OnEnable");
		}

		static IEnumerable<MonoBehaviour> Subtree(GameObject g)
		{
			foreach (Component c in g.components.ToArray()) if (c is MonoBehaviour) yield return (MonoBehaviour)c;
			foreach (Transform t in g.transform.children.ToArray())
				foreach (MonoBehaviour b in Subtree(t.gameObject)) yield return b;
		}

		internal static void Activated(GameObject g)
		{
			if (building > 0 || g.isPrefab) return;
			foreach (MonoBehaviour b in Subtree(g))
			{
				if (b.destroyed || !b.go.activeInHierarchy) continue;
				if (!b.awoken) Wake(b);
				else if (b.enabledField) Call(b, "OnEnable");
			}
		}

		internal static void Deactivated(GameObject g)
		{
			if (g.isPrefab) return;
			foreach (MonoBehaviour b in Subtree(g))
			{
				coroutines.RemoveAll(c => c.owner == b);
				if (b.awoken && b.enabledField && !b.destroyed) Call(b, "OnDisable");
			}
		}

		internal static void Destroy(Object obj, float t)
		{
			if (ReferenceEquals(obj, null)) return;
			doomed.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		internal static void DestroyNow(Object obj)
		{
			if (ReferenceEquals(obj, null) || obj.destroyed) return;
			GameObject g = obj as GameObject;
			if (g != null)
			{
				foreach (Transform t in g.transform.children.ToArray()) DestroyNow(t.gameObject);
				foreach (Component c in g.components.ToArray()) DestroyNow(c);
				if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
				g.destroyed = true;
				objects.Remove(g);
				return;
			}
			Component comp = obj as Component;
			if (comp != null)
			{
				MonoBehaviour b = comp as MonoBehaviour;
				if (b != null)
				{
					if (b.awoken && b.enabledField && b.go.activeInHierarchy) Call(b, "OnDisable");
					if (b.awoken) Call(b, "OnDestroy");
					behaviours.Remove(b);
					coroutines.RemoveAll(c => c.owner == b);
					invokes.RemoveAll(i => i.owner == b);
				}
				if (!(comp is Transform) || comp.go.destroyed) comp.go.components.Remove(comp);
			}
			obj.destroyed = true;
		}

		// ---------- the frame ----------

		public static void Frame()
		{
			Time.Advance();
			MonoBehaviour[] live = behaviours.ToArray();
			foreach (MonoBehaviour b in live)
			{
				if (!Runs(b) || b.started) continue;
				b.started = true;
				object r = Call(b, "Start");
				if (r is IEnumerator) StartCoroutine(b, (IEnumerator)r);
			}
			// FixedUpdate runs exactly once in each frame here, right after Start, whereas Unity
			// runs it on its own fixed timestep, which can be zero or several times in one frame.
			foreach (MonoBehaviour b in live) if (Runs(b) && b.started) Call(b, "FixedUpdate");
			foreach (MonoBehaviour b in live) if (Runs(b) && b.started) Call(b, "Update");
			foreach (Invocation i in invokes.ToArray())
			{
				if (i.at > Time.time + 1e-4f || !invokes.Contains(i)) continue;
				if (i.owner.destroyed) { invokes.Remove(i); continue; }
				if (i.repeat < 0) invokes.Remove(i); else i.at += Math.Max(i.repeat, Time.deltaTime);
				Invoke(i.owner, i.method, null, false);
			}
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (!coroutines.Contains(c) || c.lastFrame == Time.frameCount) continue;
				if (c.waiting is Coroutine && !((Coroutine)c.waiting).done) continue;
				if (c.waiting is AsyncOperation && !((AsyncOperation)c.waiting).isDone) continue;
				if (c.resumeAt > Time.time + 1e-4f) continue;
				Advance(c);
			}
			foreach (MonoBehaviour b in live) if (Runs(b) && b.started) Call(b, "LateUpdate");
			foreach (var d in doomed.ToArray())
			{
				if (d.Value > Time.time + 1e-4f) continue;
				doomed.Remove(d);
				DestroyNow(d.Key);
			}
			if (pendingScene >= 0)
			{
				int s = pendingScene; AsyncOperation op = pendingLoad;
				pendingScene = -1; pendingLoad = null;
				BuildScene(s);
				op.isDone = true; op.progress = 1f;
			}
		}

		static bool Runs(MonoBehaviour b) { return !b.destroyed && b.enabledField && b.awoken && b.go.activeInHierarchy; }

		public static void Frames(int n) { for (int i = 0; i < n; i++) Frame(); }
		public static void Wait(float seconds) { Frames((int)Math.Ceiling(seconds * Time.FrameRate - 1e-3)); }

		// ---------- coroutines ----------

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = owner, root = routine };
			c.stack.Push(routine);
			c.lastFrame = Time.frameCount;
			Advance(c);
			if (!c.done) coroutines.Add(c);
			return c;
		}

		static void Advance(Coroutine c)
		{
			c.waiting = null; c.resumeAt = 0; c.lastFrame = Time.frameCount;
			while (true)
			{
				IEnumerator top = c.stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e) { Fail(e); moved = false; c.stack.Clear(); }
				if (!moved)
				{
					if (c.stack.Count > 0) c.stack.Pop();
					if (c.stack.Count == 0) { c.done = true; coroutines.Remove(c); return; }
					continue;
				}
				object cur = top.Current;
				if (cur is IEnumerator) { c.stack.Push((IEnumerator)cur); continue; }
				// A WaitForEndOfFrame or WaitForFixedUpdate falls through here like a yielded
				// null, so the coroutine resumes in the next frame; Unity resumes the first at the
				// end of the same frame and the second after the next physics step.
				if (cur is WaitForSeconds) c.resumeAt = Time.time + ((WaitForSeconds)cur).seconds;
				else if (cur is Coroutine || cur is AsyncOperation) c.waiting = cur;
				return;
			}
		}

		// ---------- calling the game's methods by name ----------

		static readonly Dictionary<Tuple<Type, string>, MethodInfo[]> methodCache = new Dictionary<Tuple<Type, string>, MethodInfo[]>();
		const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		static MethodInfo[] Methods(Type t, string name)
		{
			var key = Tuple.Create(t, name);
			MethodInfo[] ms;
			if (!methodCache.TryGetValue(key, out ms))
			{
				var list = new List<MethodInfo>();
				for (Type x = t; x != null && x != typeof(MonoBehaviour); x = x.BaseType)
					list.AddRange(x.GetMethods(All | BindingFlags.Static | BindingFlags.DeclaredOnly).Where(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethod));
				methodCache[key] = ms = list.ToArray();
			}
			return ms;
		}

		internal static bool Has(Component c, string name) { return Methods(c.GetType(), name).Length > 0; }

		internal static object Call(Component c, string name) { return Invoke(c, name, null, false); }

		/// Calls the method NAME on C (with VALUE when it takes one); a returned IEnumerator is handed back.
		internal static object Invoke(Component c, string name, object value, bool hasValue)
		{
			MethodInfo[] ms = Methods(c.GetType(), name);
			if (ms.Length == 0) return null;
			MethodInfo m = ms.FirstOrDefault(x => x.GetParameters().Length == (hasValue ? 1 : 0)) ?? ms[0];
			ParameterInfo[] ps = m.GetParameters();
			Type pt = ps.Length == 0 ? null : ps[0].ParameterType;
			if (pt != null && value is string && pt != typeof(string) && pt != typeof(object))
				value = pt.IsEnum ? Enum.Parse(pt, (string)value) : Convert.ChangeType(value, pt, System.Globalization.CultureInfo.InvariantCulture);
			object[] args = ps.Length == 0 ? null : new object[] { hasValue ? value : (pt.IsValueType ? Activator.CreateInstance(pt) : null) };
			try { return m.Invoke(c, args); }
			catch (Exception e) { Fail(e); return null; }
		}

		internal static bool Send(GameObject g, string method, object value, bool hasValue, bool require)
		{
			bool found = false;
			foreach (Component c in g.components.ToArray())
			{
				if (!(c is MonoBehaviour) || c.destroyed || !Has(c, method)) continue;
				found = true;
				object r = Invoke(c, method, value, hasValue);
				if (r is IEnumerator) StartCoroutine((MonoBehaviour)c, (IEnumerator)r);
			}
			if (!found && require) Output("SendMessage " + method + " has no receiver on " + g.name + "!");
			return found;
		}

		// ---------- types ----------

		static Type[] gameTypes;
		static Type[] AllTypes()
		{
			if (gameTypes == null)
				gameTypes = typeof(Engine).Assembly.GetTypes();
			return gameTypes;
		}

		/// The component class of this name, if the game or the engine has one.
		public static Type ComponentType(string name)
		{
			return AllTypes().FirstOrDefault(t => t.Name == name && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract);
		}

		internal static bool IsKit(Type t)
		{
			return typeof(Component).IsAssignableFrom(t) && (t.Namespace == "UnityEngine" || typeof(IKitComponent).IsAssignableFrom(t))
				&& t != typeof(Transform) && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component);
		}

		internal static Type Concrete(Type t)
		{
			return AllTypes().First(x => t.IsAssignableFrom(x) && !x.IsAbstract);
		}

		// ---------- cloning ----------

		internal static Object Clone(Object original, Vector3? pos, Quaternion? rot)
		{
			GameObject src = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject copy;
			building++;
			try
			{
				copy = CloneTree(src, map);
				foreach (var pair in map.ToArray())
					if (pair.Key is Component && !(pair.Key is Transform)) CopyFields((Component)pair.Key, (Component)pair.Value, map);
				copy.name = src.name + "(Clone)";
				// With no position or rotation given, a source that has a parent passes its local
				// values on to the root clone, whereas Unity's Instantiate keeps the original's
				// world position and rotation.
				copy.transform.localPosition = pos ?? src.transform.localPosition;
				copy.transform.localRotation = rot ?? src.transform.localRotation;
				copy.transform.localScale = src.transform.localScale;
			}
			finally { building--; }
			if (building == 0) FlushAwake();
			return original is GameObject ? copy : (Object)map[original];
		}

		static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
		{
			GameObject g = new GameObject(src.name);
			g.activeSelfField = src.activeSelfField; g.layer = src.layer; g.tag = src.tag;
			map[src] = g; map[src.transform] = g.transform;
			g.transform.localPosition = src.transform.localPosition;
			g.transform.localRotation = src.transform.localRotation;
			g.transform.localScale = src.transform.localScale;
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.Attach(g);
				g.components.Add(n);
				map[c] = n;
				Added(n);
			}
			foreach (Transform t in src.transform.children)
			{
				GameObject child = CloneTree(t.gameObject, map);
				child.transform.SetParent(g.transform, false);
			}
			return g;
		}

		static void CopyFields(Component from, Component to, Dictionary<object, object> map)
		{
			if (to is Behaviour) ((Behaviour)to).enabledField = ((Behaviour)from).enabledField;
			for (Type t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(All | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsLiteral || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					if (f.GetCustomAttribute<NonSerializedAttribute>() != null) continue;
					f.SetValue(to, MapValue(f.GetValue(from), map));
				}
			}
		}

		static object MapValue(object v, Dictionary<object, object> map)
		{
			if (v == null) return null;
			object m;
			if (map.TryGetValue(v, out m)) return m;
			Array arr = v as Array;
			if (arr != null)
			{
				Array copy = (Array)arr.Clone();
				if (arr.Rank == 1 && !arr.GetType().GetElementType().IsValueType)
					for (int i = 0; i < arr.Length; i++) copy.SetValue(MapValue(arr.GetValue(i), map), i);
				return copy;
			}
			if (v is IList && v.GetType().IsGenericType)
			{
				IList list = (IList)Activator.CreateInstance(v.GetType());
				foreach (object o in (IList)v) list.Add(MapValue(o, map));
				return list;
			}
			// Any other reference, such as a Dictionary or an instance of a serializable class, is
			// shared between original and clone here; Unity gives the clone its own deep copy of
			// serializable class fields and does not copy Dictionary fields at all.
			return v;
		}
	}
}
