// Stand-in for Unity's engine: the player loop (frame phases, message dispatch by name, coroutines, invokes,
// deferred destroys, cloning for Instantiate, scene list and scene loads).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Runtime
	{
		const double Epsilon = 1e-6;

		static readonly List<GameObject> sceneObjects = new List<GameObject>();
		static readonly List<GameObject> prefabs = new List<GameObject>();
		internal static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
		static readonly List<KeyValuePair<Object, double>> pendingDestroys = new List<KeyValuePair<Object, double>>();
		static readonly HashSet<Object> destroying = new HashSet<Object>();
		static readonly Dictionary<string, MethodInfo[]> methodCache = new Dictionary<string, MethodInfo[]>();
		static readonly Dictionary<string, Type> typeCache = new Dictionary<string, Type>();

		internal static int pendingLoad = -1;
		static bool pendingLoadIsInitial;
		internal static int loadedLevel = -1;
		internal static string loadedLevelName = "";

		class InvokeEntry
		{
			public MonoBehaviour owner;
			public string method;
			public double due;
			public float rate;
			public bool cancelled;
		}

		// ---- scene list ----
		internal static void Register(GameObject go)
		{
			if (go.inScene) return;
			go.inScene = true;
			sceneObjects.Add(go);
		}
		internal static void RegisterPrefab(GameObject go)
		{
			go.inScene = false;
			prefabs.Add(go);
		}
		internal static IEnumerable<GameObject> SceneObjects()
		{
			for (int i = 0; i < sceneObjects.Count; i++)
			{
				GameObject go = sceneObjects[i];
				if (!go.destroyed) yield return go;
			}
		}
		static List<MonoBehaviour> SceneBehaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in sceneObjects)
				if (!go.destroyed)
					foreach (Component c in go.components)
						if (c is MonoBehaviour mb && !mb.destroyed) list.Add(mb);
			return list;
		}

		// A parent change moves the subtree in or out of the scene with its new root, and may change activity.
		internal static void Reparented(GameObject go)
		{
			if (go == null || go.destroyed) return;
			bool rootInScene = go.transform.root.gameObject.inScene;
			if (rootInScene != go.inScene)
				foreach (Transform t in go.transform.SelfAndDescendants())
				{
					if (rootInScene) Register(t.gameObject);
					else { t.gameObject.inScene = false; sceneObjects.Remove(t.gameObject); }
				}
			Refresh(go);
		}

		// ---- activation: Awake, OnEnable, OnDisable as activity and enabled state change ----
		internal static void Refresh(GameObject go)
		{
			foreach (Transform t in go.transform.SelfAndDescendants())
			{
				GameObject g = t.gameObject;
				if (g.destroyed) continue;
				if (g.inScene && !g.activeInHierarchy)
					foreach (Component c in g.components)
						if (c is MonoBehaviour mb) StopCoroutines(mb, null, null);
				foreach (Component c in g.components.ToArray()) Refresh(c);
			}
		}
		internal static void Refresh(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null || mb.destroyed || mb.owner == null || !mb.owner.inScene || destroying.Contains(mb)) return;
			bool active = mb.owner.activeInHierarchy;
			if (active && !mb.awoken)
			{
				mb.awoken = true;
				Call(mb, "Awake", null);
				if (mb.destroyed) return;
				active = mb.owner.activeInHierarchy;
			}
			bool should = active && mb.enabledFlag;
			if (should && !mb.onEnableCalled)
			{
				mb.onEnableCalled = true;
				Call(mb, "OnEnable", null);
			}
			else if (!should && mb.onEnableCalled)
			{
				mb.onEnableCalled = false;
				Call(mb, "OnDisable", null);
			}
		}

		// ---- messages by name ----
		// The most-derived declaration of that name (public or not) found walking up from the runtime type.
		static MethodInfo[] FindMethods(Type type, string name)
		{
			string key = type.AssemblyQualifiedName + ":" + name;
			if (methodCache.TryGetValue(key, out MethodInfo[] found)) return found;
			found = null;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
			{
				List<MethodInfo> list = new List<MethodInfo>();
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition) list.Add(m);
				if (list.Count > 0) { found = list.ToArray(); break; }
			}
			methodCache[key] = found;
			return found;
		}

		internal static bool HasMethod(MonoBehaviour mb, string name) { return FindMethods(mb.GetType(), name) != null; }

		// Calls the method; exceptions are logged and do not stop the caller. Returns its result.
		internal static object Invoke(MonoBehaviour mb, string name, object arg, out bool found)
		{
			MethodInfo[] methods = FindMethods(mb.GetType(), name);
			found = methods != null;
			if (methods == null) return null;
			MethodInfo chosen = null;
			if (arg != null)
				foreach (MethodInfo m in methods)
				{
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length == 1 && ps[0].ParameterType.IsInstanceOfType(arg)) { chosen = m; break; }
				}
			if (chosen == null)
				foreach (MethodInfo m in methods)
					if (m.GetParameters().Length == 0) { chosen = m; break; }
			if (chosen == null) chosen = methods[0];
			ParameterInfo[] pars = chosen.GetParameters();
			object[] args = null;
			if (pars.Length == 1)
			{
				object value = arg;
				Type pt = pars[0].ParameterType;
				if (value == null && pt.IsValueType) value = Activator.CreateInstance(pt);
				else if (value != null && !pt.IsInstanceOfType(value))
				{
					try { value = Convert.ChangeType(value, pt); }
					catch (Exception) { Debug.LogError("Failed to call function " + name + " of class " + mb.GetType().Name + ": wrong argument type"); return null; }
				}
				args = new[] { value };
			}
			try { return chosen.Invoke(mb, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return null; }
		}

		// A message: calls it if present; an IEnumerator result runs as a coroutine.
		internal static bool Call(MonoBehaviour mb, string name, object arg)
		{
			object result = Invoke(mb, name, arg, out bool found);
			if (result is IEnumerator e && !mb.destroyed && mb.owner != null && mb.owner.activeInHierarchy)
				StartCoroutine(mb, e, name);
			return found;
		}

		internal static void Broadcast(string name, object arg)
		{
			foreach (MonoBehaviour mb in SceneBehaviours())
				if (!mb.destroyed && mb.owner.activeInHierarchy) Call(mb, name, arg);
		}

		internal static Type FindType(string className)
		{
			if (string.IsNullOrEmpty(className)) return null;
			if (typeCache.TryGetValue(className, out Type cached)) return cached;
			Type found = null;
			foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] types;
				try { types = asm.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types; }
				foreach (Type t in types)
					if (t != null && (t.Name == className || t.FullName == className) && typeof(Component).IsAssignableFrom(t)) { found = t; break; }
				if (found != null) break;
			}
			if (found != null) typeCache[className] = found;
			return found;
		}

		// ---- coroutines ----
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null) return null;
			if (owner.destroyed || owner.owner == null || (owner.owner.inScene && !owner.owner.activeInHierarchy))
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { owner = owner, routine = routine, methodName = methodName };
			coroutines.Add(co);
			Step(co);
			return co;
		}

		static void Step(Coroutine co)
		{
			if (co.done) return;
			bool more;
			try { more = co.routine.MoveNext(); }
			catch (Exception e) { Debug.LogException(e); co.done = true; return; }
			if (!more)
			{
				co.done = true;
				// Whoever waited for this one goes on at once.
				foreach (Coroutine waiter in coroutines.ToArray())
					if (waiter.waitingOn == co && !waiter.done && Object.IsAlive(waiter.owner) && waiter.owner.owner != null
						&& (!waiter.owner.owner.inScene || waiter.owner.owner.activeInHierarchy))
						Step(waiter);
				return;
			}
			object y = co.routine.Current;
			co.waitingOn = null;
			co.resumeTime = 0;
			co.resumeFrame = Time.frameCount + 1;
			if (y is WaitForSeconds w) co.resumeTime = Time.timeD + w.seconds;
			else if (y is Coroutine c) co.waitingOn = c;
			else if (y is IEnumerator nested)
			{
				if (co.owner.destroyed || !co.owner.owner.activeInHierarchy) { co.done = true; return; }
				Coroutine child = new Coroutine { owner = co.owner, routine = nested };
				coroutines.Add(child);
				co.waitingOn = child;
				Step(child);
			}
		}

		static bool Ready(Coroutine co)
		{
			if (co.waitingOn != null) return co.waitingOn.done;
			return Time.frameCount >= co.resumeFrame && Time.timeD + Epsilon >= co.resumeTime;
		}

		static void RunCoroutines()
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done) continue;
				if (!Object.IsAlive(co.owner) || co.owner.owner == null || (co.owner.owner.inScene && !co.owner.owner.activeInHierarchy)) { co.done = true; continue; }
				if (Ready(co)) Step(co);
			}
			coroutines.RemoveAll(c => c.done);
		}

		internal static void StopCoroutines(MonoBehaviour owner, string methodName, IEnumerator routine)
		{
			foreach (Coroutine co in coroutines)
			{
				if (co.owner != owner) continue;
				if (methodName != null && co.methodName != methodName) continue;
				if (routine != null && co.routine != routine) continue;
				co.done = true;
			}
		}

		// ---- Invoke / InvokeRepeating ----
		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate)
		{
			invokes.Add(new InvokeEntry { owner = owner, method = method, due = Time.timeD + time, rate = rate });
		}
		internal static void CancelInvoke(MonoBehaviour owner, string method)
		{
			foreach (InvokeEntry e in invokes)
				if (e.owner == owner && (method == null || e.method == method)) e.cancelled = true;
			invokes.RemoveAll(e => e.cancelled);
		}
		static void RunInvokes()
		{
			foreach (InvokeEntry e in invokes.ToArray())
			{
				if (e.cancelled) continue;
				if (!Object.IsAlive(e.owner)) { e.cancelled = true; continue; }
				if (Time.timeD + Epsilon < e.due) continue;
				if (e.rate < 0f) e.cancelled = true;
				else e.due += e.rate;
				Invoke(e.owner, e.method, null, out bool found);
				if (!found) Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.method + " couldn't be called.");
			}
			invokes.RemoveAll(e => e.cancelled);
		}

		// ---- destroy ----
		internal static void ScheduleDestroy(Object obj, float t)
		{
			double due = Time.timeD + Math.Max(0f, t);
			foreach (KeyValuePair<Object, double> p in pendingDestroys)
				if (ReferenceEquals(p.Key, obj) && p.Value <= due) return;
			pendingDestroys.Add(new KeyValuePair<Object, double>(obj, due));
		}

		static void RunDestroys()
		{
			for (int guard = 0; guard < 100; guard++)
			{
				List<Object> due = new List<Object>();
				pendingDestroys.RemoveAll(p =>
				{
					if (!Object.IsAlive(p.Key)) return true;
					if (Time.timeD + Epsilon >= p.Value) { due.Add(p.Key); return true; }
					return false;
				});
				if (due.Count == 0) return;
				foreach (Object o in due) DestroyNow(o);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (!Object.IsAlive(obj) || destroying.Contains(obj)) return;
			if (obj is GameObject go) DestroyGameObject(go);
			else if (obj is Transform)
				Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
			else if (obj is Component c)
			{
				destroying.Add(c);
				if (c is MonoBehaviour mb) Farewell(mb);
				c.destroyed = true;
				c.owner?.components.Remove(c);
				destroying.Remove(c);
			}
			else obj.destroyed = true;
		}

		static void Farewell(MonoBehaviour mb)
		{
			if (mb.onEnableCalled) { mb.onEnableCalled = false; Call(mb, "OnDisable", null); }
			if (mb.awoken) Call(mb, "OnDestroy", null);
			StopCoroutines(mb, null, null);
			CancelInvoke(mb, null);
		}

		static void DestroyGameObject(GameObject go)
		{
			List<Transform> tree = go.transform.SelfAndDescendants();
			foreach (Transform t in tree)
			{
				destroying.Add(t.gameObject);
				foreach (Component c in t.gameObject.components) destroying.Add(c);
			}
			foreach (Transform t in tree)
				foreach (Component c in t.gameObject.components.ToArray())
					if (c is MonoBehaviour mb && !mb.destroyed) Farewell(mb);
			Transform parent = go.transform.parent;
			if (parent != null) parent.children.Remove(go.transform);
			go.transform.m_Parent = null;
			foreach (Transform t in tree)
			{
				GameObject g = t.gameObject;
				foreach (Component c in g.components) { c.destroyed = true; destroying.Remove(c); }
				g.destroyed = true;
				destroying.Remove(g);
				if (g.inScene) sceneObjects.Remove(g);
				else prefabs.Remove(g);
			}
		}

		// ---- Instantiate ----
		internal static Object Clone(Object original, bool placed, Vector3 position, Quaternion rotation)
		{
			if (!Object.IsAlive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null)
			{
				// Objects that are neither a GameObject nor a component are copied with
				// MemberwiseClone, so their reference fields still point at the original's
				// objects, whereas Unity copies them through serialization.
				MethodInfo clone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
				Object copy = (Object)clone.Invoke(original, null);
				copy.instanceId = Object.NextInstanceId();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
			List<GameObject> created = new List<GameObject>();
			foreach (Transform t in source.transform.SelfAndDescendants())
			{
				GameObject src = t.gameObject;
				if (src.destroyed) continue;
				GameObject dst = new GameObject(src.name, false);
				dst.tag = src.tag;
				dst.layer = src.layer;
				dst.activeFlag = src.activeFlag;
				map[src] = dst;
				map[t] = dst.transform;
				created.Add(dst);
				Transform dt = dst.transform;
				dt.m_LocalPosition = t.m_LocalPosition;
				dt.m_LocalRotation = t.m_LocalRotation;
				dt.m_LocalScale = t.m_LocalScale;
				if (t != source.transform && t.m_Parent != null && map.TryGetValue(t.m_Parent, out Object p))
				{
					dt.m_Parent = (Transform)p;
					dt.m_Parent.children.Add(dt);
				}
				foreach (Component c in src.components)
				{
					if (c is Transform || c.destroyed) continue;
					Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
					copy.owner = dst;
					dst.components.Add(copy);
					map[c] = copy;
					pairs.Add(new KeyValuePair<Component, Component>(c, copy));
				}
			}
			GameObject root = created[0];
			root.name = source.name + "(Clone)";
			root.transform.m_LocalPosition = placed ? position : source.transform.position;
			root.transform.m_LocalRotation = placed ? rotation : source.transform.rotation;
			root.transform.m_LocalScale = source.transform.localScale;
			foreach (KeyValuePair<Component, Component> pair in pairs) CopyFields(pair.Key, pair.Value, map);
			foreach (GameObject go in created) Register(go);
			foreach (GameObject go in created)
				foreach (Component c in go.components.ToArray()) Refresh(c);
			return map[original];
		}

		static readonly HashSet<Type> engineBases = new HashSet<Type> { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(object) };

		/// <summary>
		/// Copies every instance field declared below the engine base classes, public or private,
		/// serialized or not (delegate fields aside), whereas Unity's Instantiate copies only
		/// serialized fields; a private or [NonSerialized] field therefore carries its value into
		/// the clone here but would keep its initializer's value in Unity.
		/// </summary>
		static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			if (src is Behaviour sb) ((Behaviour)dst).enabledFlag = sb.enabledFlag;
			for (Type t = src.GetType(); t != null && !engineBases.Contains(t); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					f.SetValue(dst, CopyValue(f.GetValue(src), map));
				}
		}

		/// <summary>
		/// References into the cloned tree are redirected to their copies, and arrays and
		/// List&lt;T&gt; get new containers, but any other reference is shared between source and
		/// clone, unlike Unity, which gives the clone its own copy of serializable class values;
		/// for example a List&lt;Item&gt; of plain serializable Item objects becomes a new list
		/// holding the same Item instances, so editing an item through the clone also changes the
		/// original.
		/// </summary>
		static object CopyValue(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
			if (value is Array array)
			{
				Array copy = (Array)array.Clone();
				if (array.Rank == 1 && !array.GetType().GetElementType().IsValueType)
					for (int i = 0; i < copy.Length; i++)
						if (copy.GetValue(i) is Object e && map.TryGetValue(e, out Object m)) copy.SetValue(m, i);
				return copy;
			}
			if (value != null && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in (IList)value)
					list.Add(item is Object e && map.TryGetValue(e, out Object m) ? m : item);
				return list;
			}
			return value;
		}

		// ---- the frame ----
		internal static void RunFrame()
		{
			Time.frameCount++;
			Time.scaledDelta = Time.FrameSeconds * Time.timeScale;
			Time.timeD += Time.scaledDelta;

			RunStarts();

			while (Time.fixedDeltaTime > 0f && Time.fixedTimeD + Time.fixedDeltaTime <= Time.timeD + Epsilon)
			{
				Time.fixedTimeD += Time.fixedDeltaTime;
				Time.inFixedStep = true;
				try { Phase("FixedUpdate"); }
				finally { Time.inFixedStep = false; }
			}
			Phase("Update");
			RunCoroutines();
			RunInvokes();
			Phase("LateUpdate");
			GUI.BeginFrame();
			try { Phase("OnGUI"); }
			finally { GUI.EndFrame(); }
			RunDestroys();
			if (pendingLoad >= 0) LoadNow();
			InputState.EndFrame();
		}

		// Pending Starts, again for behaviours that those Starts added.
		static void RunStarts()
		{
			for (int pass = 0; pass < 10; pass++)
			{
				bool any = false;
				foreach (MonoBehaviour mb in SceneBehaviours())
					if (!mb.started && Live(mb))
					{
						any = true;
						mb.started = true;
						Call(mb, "Start", null);
					}
				if (!any) return;
			}
		}

		static bool Live(MonoBehaviour mb)
		{
			return !mb.destroyed && mb.owner != null && mb.owner.inScene && mb.enabledFlag && mb.onEnableCalled && mb.owner.activeInHierarchy;
		}

		static void Phase(string message)
		{
			foreach (MonoBehaviour mb in SceneBehaviours())
				if (mb.started && Live(mb) && HasMethod(mb, message)) Call(mb, message, null);
		}

		// ---- scenes ----
		internal static void RequestLoad(int index, bool initial)
		{
			if (index < 0 || index >= scenes.Count)
			{
				Debug.LogError("Level " + index + " couldn't be loaded because it is not added to the build settings.");
				return;
			}
			pendingLoad = index;
			pendingLoadIsInitial = initial;
		}

		static void LoadNow()
		{
			int index = pendingLoad;
			bool initial = pendingLoadIsInitial;
			pendingLoad = -1;
			pendingLoadIsInitial = false;
			foreach (GameObject go in sceneObjects.ToArray())
				if (!go.destroyed && go.transform.parent == null && !go.keepOnLoad) DestroyNow(go);
			pendingDestroys.RemoveAll(p => !Object.IsAlive(p.Key));
			loadedLevel = index;
			loadedLevelName = scenes[index].Key;
			try { scenes[index].Value?.Invoke(); }
			catch (Exception e) { Debug.LogException(e); }
			if (!initial) Broadcast("OnLevelWasLoaded", index);
		}

		// ---- reset (Host.Reset) ----
		internal static void ResetAll()
		{
			foreach (GameObject go in sceneObjects.ToArray())
				if (!go.destroyed && go.transform.parent == null) DestroyNow(go);
			foreach (GameObject go in prefabs.ToArray())
				foreach (Transform t in go.transform.SelfAndDescendants())
				{
					t.gameObject.destroyed = true;
					foreach (Component c in t.gameObject.components) c.destroyed = true;
				}
			sceneObjects.Clear();
			prefabs.Clear();
			scenes.Clear();
			coroutines.Clear();
			invokes.Clear();
			pendingDestroys.Clear();
			destroying.Clear();
			pendingLoad = -1;
			pendingLoadIsInitial = false;
			loadedLevel = -1;
			loadedLevelName = "";
			Time.ResetClock();
		}
	}
}
