// Stand-in for the Unity engine's player loop: messages, coroutines, Invoke, Instantiate, Destroy and scene loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object waitingFor;
		internal float resumeTime;
		internal int yieldFrame;
		internal bool done;
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
		public bool allowSceneActivation { get; set; } = true;
	}

	internal static class Engine
	{
		internal sealed class Invocation
		{
			internal MonoBehaviour target;
			internal string method;
			internal float due;
		}

		sealed class PendingLoad
		{
			internal string scene;
			internal bool additive;
			internal AsyncOperation operation;
			internal int frame;
		}

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static List<Invocation> invokes = new List<Invocation>();
		static List<Coroutine> coroutines = new List<Coroutine>();
		static List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		static List<PendingLoad> loads = new List<PendingLoad>();
		static List<MonoBehaviour> deferred = new List<MonoBehaviour>();
		static int deferDepth;
		internal static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static List<string> sceneOrder = new List<string>();
		internal static Dictionary<string, Object> assets = new Dictionary<string, Object>();
		static Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();

		// ---- messages ----

		internal static void Report(Exception e)
		{
			string at = e.StackTrace == null ? "" : e.StackTrace.Split('\n')[0].Trim();
			Host.Output("[exception] " + e.GetType().Name + ": " + e.Message + (at.Length > 0 ? " (" + at + ")" : ""));
		}

		// The most derived method of that name with at most one parameter, private ones too.
		static MethodInfo FindMethod(Type type, string name, bool withArgument)
		{
			string key = type.FullName + ":" + name + ":" + withArgument;
			if (methodCache.TryGetValue(key, out MethodInfo found))
				return found;
			MethodInfo none = null, one = null;
			for (Type t = type; t != null && none == null && one == null; t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name == name && !m.IsGenericMethodDefinition)
					{
						int n = m.GetParameters().Length;
						if (n == 0 && none == null)
							none = m;
						else if (n == 1 && one == null)
							one = m;
					}
				}
			}
			found = withArgument ? one ?? none : none ?? one;
			methodCache[key] = found;
			return found;
		}

		static object Call(MonoBehaviour target, MethodInfo m, object argument)
		{
			object[] args = null;
			ParameterInfo[] parameters = m.GetParameters();
			if (parameters.Length == 1)
			{
				Type p = parameters[0].ParameterType;
				args = new object[] { argument ?? (p.IsValueType ? Activator.CreateInstance(p) : null) };
			}
			try
			{
				return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
			}
			catch (Exception e)
			{
				Report(e);
				return null;
			}
		}

		// Calls a method by name (for loop messages, Invoke, StartCoroutine(string)); returns its result.
		internal static object CallMessage(MonoBehaviour target, string name, object argument, bool withArgument)
		{
			MethodInfo m = FindMethod(target.GetType(), name, withArgument);
			return m == null ? null : Call(target, m, argument);
		}

		static void Message(MonoBehaviour target, string name)
		{
			MethodInfo m = FindMethod(target.GetType(), name, false);
			if (m != null && m.GetParameters().Length == 0)
			{
				object result = Call(target, m, null);
				if (result is IEnumerator routine && !target.destroyed)
					StartCoroutine(target, routine);
			}
		}

		internal static void Send(GameObject go, string name, object value, SendMessageOptions options)
		{
			bool received = false;
			List<Component> targets = new List<Component>();
			if (go.activeInHierarchy)
				targets.AddRange(go.components);
			foreach (Component c in targets)
			{
				MonoBehaviour mb = c as MonoBehaviour;
				MethodInfo m = mb == null || mb.destroyed ? null : FindMethod(mb.GetType(), name, value != null);
				if (m != null)
				{
					received = true;
					Call(mb, m, value);
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Host.Output("SendMessage " + name + " has no receiver! (" + go.name + ")");
		}

		// ---- life cycle ----

		internal static void Attach(GameObject go, Component c)
		{
			c.owner = go;
			go.components.Add(c);
			if (c is MonoBehaviour mb)
				behaviours.Add(mb);
		}

		// After a component is attached (and, for a copy, filled in): Awake and OnEnable now, or
		// when the scene builder returns, or when its object is first activated.
		internal static void Added(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null || c.owner.prefab)
				return;
			if (deferDepth > 0)
			{
				mb.pending = true;
				deferred.Add(mb);
			}
			else if (c.owner.activeInHierarchy)
				Wake(mb);
		}

		static void Wake(MonoBehaviour mb)
		{
			if (mb.destroyed || mb.pending || mb.owner.prefab)
				return;
			if (!mb.awoken)
			{
				mb.awoken = true;
				Message(mb, "Awake");
			}
			if (!mb.destroyed && mb.enabledFlag && !mb.live && mb.owner.activeInHierarchy)
			{
				mb.live = true;
				Message(mb, "OnEnable");
			}
		}

		static void Sleep(MonoBehaviour mb, bool stopCoroutines)
		{
			if (stopCoroutines)
				StopCoroutines(mb);
			if (mb.live)
			{
				mb.live = false;
				Message(mb, "OnDisable");
			}
		}

		internal static void EnterBuilder() { deferDepth++; }

		internal static void LeaveBuilder()
		{
			if (--deferDepth > 0)
				return;
			List<MonoBehaviour> waking = new List<MonoBehaviour>(deferred);
			deferred.Clear();
			foreach (MonoBehaviour mb in waking)
				mb.pending = false;
			foreach (MonoBehaviour mb in waking)
			if (!mb.destroyed && mb.owner.activeInHierarchy)
				Wake(mb);
		}

		internal static void SetActive(GameObject go, bool value)
		{
			if (go.selfActive != value)
			{
				bool was = go.activeInHierarchy;
				go.selfActive = value;
				ActivationChanged(go, was);
			}
		}

		// Runs Awake/OnEnable or OnDisable down the hierarchy when activeInHierarchy changed.
		internal static void ActivationChanged(GameObject go, bool wasActive)
		{
			bool now = go.activeInHierarchy;
			if (now == wasActive || go.prefab)
				return;
			List<Component> found = new List<Component>();
			go.Collect(typeof(MonoBehaviour), !now, found, false);
			foreach (Component c in found)
			{
				if (now)
					Wake((MonoBehaviour)c);
				else if (!c.owner.activeInHierarchy)
					Sleep((MonoBehaviour)c, true);
			}
		}

		internal static void EnabledChanged(Behaviour b)
		{
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb == null || mb.destroyed || mb.pending || !mb.awoken || !mb.owner.activeInHierarchy)
				return;
			if (mb.enabledFlag)
				Wake(mb);
			else
				Sleep(mb, false);
		}

		internal static void MarkPrefab(GameObject go)
		{
			if (go.transform.parent != null)
				go.transform.SetParent(null, true);
			foreach (Component c in go.GetComponentsInChildren(typeof(Transform), true))
			{
				c.owner.prefab = true;
				c.owner.keep = false;
				objects.Remove(c.owner);
				foreach (Component k in c.owner.components)
				{
					if (k is MonoBehaviour mb)
					{
						mb.live = false;
						mb.pending = false;
						behaviours.Remove(mb);
						deferred.Remove(mb);
					}
				}
			}
		}

		// ---- destroy ----

		internal static void QueueDestroy(Object obj, float delay)
		{
			if (!Object.Dead(obj))
				destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
		}

		internal static void DestroyNow(Object obj)
		{
			if (Object.Dead(obj))
				return;
			if (obj is Transform)
			{
				Debug.LogError("Can't destroy Transform component of '" + obj.name + "'. Destroy its GameObject instead.");
				return;
			}
			if (obj is GameObject go)
			{
				Component[] all = go.GetComponentsInChildren(typeof(Component), true);
				foreach (Component c in all)
				if (c is MonoBehaviour mb)
					Sleep(mb, true);
				foreach (Component c in all)
				if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed)
					Message(mb, "OnDestroy");
				if (go.transform.parent != null)
				{
					go.transform.parentTransform.children.Remove(go.transform);
					go.transform.parentTransform = null;
				}
				foreach (Component c in all)
					Forget(c);
				return;
			}
			if (obj is Component component)
			{
				if (component is MonoBehaviour mb)
				{
					Sleep(mb, true);
					if (mb.awoken)
						Message(mb, "OnDestroy");
				}
				component.owner.components.Remove(component);
				Forget(component);
				return;
			}
			obj.destroyed = true;
		}

		static void Forget(Component c)
		{
			c.destroyed = true;
			if (c is MonoBehaviour mb)
			{
				behaviours.Remove(mb);
				deferred.Remove(mb);
			}
			if (c is Transform)
			{
				c.owner.destroyed = true;
				objects.Remove(c.owner);
			}
		}

		// ---- instantiate ----

		internal static Object Clone(Object original, bool place, Vector3 position, Quaternion rotation)
		{
			if (Object.Dead(original))
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original is Component oc ? oc.gameObject : null);
			if (source == null)
			{
				// An object that is neither a GameObject nor a Component gets only a member-wise
				// copy in this stub, so its reference fields stay shared with the original,
				// whereas Unity's Instantiate makes a separate copy of the object's data.
				Object copy = original.ShallowCopy();
				copy.id = Object.NextId();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
			GameObject root = CloneTree(source, null, map, pairs);
			foreach (KeyValuePair<Component, Component> pair in pairs)
			{
				CopyFields(pair.Key, pair.Value, pair.Key.GetType(), map, 0);
				if (pair.Key is Behaviour b)
					((Behaviour)pair.Value).enabledFlag = b.enabledFlag;
			}
			root.name = source.name + "(Clone)";
			root.transform.localPosition = place ? position : source.transform.position;
			root.transform.localRotation = place ? rotation : source.transform.rotation;
			foreach (KeyValuePair<Component, Component> pair in pairs)
				Added(pair.Value);
			return original is Component ? (Object)map[original] : root;
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject copy = new GameObject(source.name);
			copy.tag = source.tag;
			copy.layer = source.layer;
			copy.selfActive = source.selfActive;
			map[source] = copy;
			map[source.transform] = copy.transform;
			if (parent != null)
			{
				copy.transform.parentTransform = parent;
				parent.children.Add(copy.transform);
			}
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed)
					continue;
				Component made = (Component)Activator.CreateInstance(c.GetType(), true);
				Attach(copy, made);
				map[c] = made;
				pairs.Add(new KeyValuePair<Component, Component>(c, made));
			}
			foreach (Transform child in source.transform.children)
				CloneTree(child.gameObject, copy.transform, map, pairs);
			return copy;
		}

		// The engine's own types and the plug-in stand-ins keep their state in plain fields of any
		// kind; the game's scripts follow the engine's serialisation rules.
		static bool IsStandIn(Type t) { return t.Assembly == typeof(Object).Assembly || t.Assembly.GetName().Name == "Plugins"; }

		static bool IsFramework(Type t)
		{
			string n = t.Assembly.GetName().Name;
			return n.StartsWith("System") || n.StartsWith("Microsoft") || n == "mscorlib" || n == "netstandard";
		}

		static bool UnitySerializable(Type t)
		{
			if (t.IsArray)
				return t.GetArrayRank() == 1 && UnitySerializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
				return UnitySerializable(t.GetGenericArguments()[0]);
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
				|| (t.IsValueType && !IsFramework(t)) || (t.IsDefined(typeof(SerializableAttribute), false) && !IsFramework(t) && !typeof(Delegate).IsAssignableFrom(t));
		}

		static void CopyFields(object source, object target, Type type, Dictionary<object, object> map, int depth)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				bool standIn = IsStandIn(t);
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Delegate).IsAssignableFrom(f.FieldType))
						continue;
					if (!standIn && (!(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || !UnitySerializable(f.FieldType)))
						continue;
					f.SetValue(target, CopyValue(f.GetValue(source), map, depth, standIn));
				}
			}
		}

		static object CopyValue(object value, Dictionary<object, object> map, int depth, bool standIn)
		{
			if (value == null)
				return null;
			if (value is Object o)
				return map.TryGetValue(o, out object mapped) ? mapped : o;
			Type t = value.GetType();
			if (t.IsValueType || value is string || value is Delegate || depth > 8)
				return value;
			// Plain objects held by stand-ins keep their sharing (a state in a list and a field).
			if (standIn && map.TryGetValue(value, out object seen))
				return seen;
			if (value is Array array)
			{
				Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
				Remember(map, value, copy, standIn);
				for (int i = 0; i < array.Length; i++)
					copy.SetValue(CopyValue(array.GetValue(i), map, depth + 1, standIn), i);
				return copy;
			}
			if (value is IList list && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(t);
				Remember(map, value, copy, standIn);
				foreach (object item in list)
					copy.Add(CopyValue(item, map, depth + 1, standIn));
				return copy;
			}
			if (value is IDictionary dictionary && standIn && t.GetConstructor(Type.EmptyTypes) != null)
			{
				IDictionary copy = (IDictionary)Activator.CreateInstance(t);
				Remember(map, value, copy, standIn);
				foreach (DictionaryEntry e in dictionary)
					copy[CopyValue(e.Key, map, depth + 1, standIn)] = CopyValue(e.Value, map, depth + 1, standIn);
				return copy;
			}
			if (IsStandIn(t) || (!IsFramework(t) && t.IsDefined(typeof(SerializableAttribute), false)))
			{
				object copy = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
					? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
				Remember(map, value, copy, standIn);
				CopyFields(value, copy, t, map, depth + 1);
				return copy;
			}
			return value;
		}

		static void Remember(Dictionary<object, object> map, object value, object copy, bool standIn)
		{
			if (standIn)
				map[value] = copy;
		}

		// ---- find ----

		// "Name" anywhere, or "A/B/C" as a path up the hierarchy ("/A/B" from a root); active only.
		internal static GameObject Find(string path)
		{
			bool fromRoot = path.StartsWith("/");
			string[] parts = path.Trim('/').Split('/');
			foreach (GameObject go in objects)
			{
				if (go.destroyed || go.prefab || !go.activeInHierarchy || go.name != parts[parts.Length - 1])
					continue;
				Transform t = go.transform;
				int i = parts.Length - 2;
				for (; i >= 0; i--)
				{
					t = t.parentTransform;
					if (t == null || t.name != parts[i])
						break;
				}
				if (i < 0 && (!fromRoot || t.parentTransform == null))
					return go;
			}
			return null;
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null)
				return null;
			if (!owner.owner.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { owner = owner };
			co.stack.Push(routine);
			coroutines.Add(co);
			Resume(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine co in coroutines)
			if (co.owner == owner)
				co.done = true;
		}

		static void Resume(Coroutine co)
		{
			while (!co.done)
			{
				IEnumerator top = co.stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					Report(e);
					co.done = true;
					return;
				}
				if (co.done)
					return;
				if (!more)
				{
					co.stack.Pop();
					co.done = co.stack.Count == 0;
					continue;
				}
				object yielded = top.Current;
				if (yielded is IEnumerator nested)
				{
					co.stack.Push(nested);
					continue;
				}
				co.waitingFor = yielded;
				co.yieldFrame = Time.frameCount;
				co.resumeTime = yielded is WaitForSeconds w ? Time.time + w.seconds : 0f;
				return;
			}
			// As in the engine, a coroutine waiting on this one goes on in the same frame.
			foreach (Coroutine parent in coroutines.ToArray())
			if (!parent.done && parent.waitingFor == co && Time.frameCount > parent.yieldFrame)
				Resume(parent);
		}

		static bool Ready(Coroutine co, bool endOfFrame)
		{
			object w = co.waitingFor;
			if (w is WaitForEndOfFrame)
				return endOfFrame;
			if (endOfFrame || Time.frameCount <= co.yieldFrame)
				return false;
			if (w is WaitForSeconds)
				return Time.time >= co.resumeTime - 0.0001f;
			if (w is Coroutine other)
				return other.done;
			if (w is AsyncOperation op)
				return op.isDone;
			return true;
		}

		static void RunCoroutines(bool endOfFrame)
		{
			int count = coroutines.Count;
			for (int i = 0; i < count && i < coroutines.Count; i++)
			{
				Coroutine co = coroutines[i];
				if (co.owner.destroyed)
					co.done = true;
				if (!co.done && Ready(co, endOfFrame))
					Resume(co);
			}
			coroutines.RemoveAll(c => c.done);
		}

		static void RunInvokes()
		{
			foreach (Invocation inv in invokes.ToArray())
			{
				if (!invokes.Contains(inv) || inv.due > Time.time)
					continue;
				invokes.Remove(inv);
				if (inv.target.destroyed)
					continue;
				MethodInfo m = FindMethod(inv.target.GetType(), inv.method, false);
				if (m == null)
				{
					Debug.LogError("Trying to Invoke method: " + inv.target.GetType().Name + "." + inv.method + " couldn't be called.");
					continue;
				}
				Call(inv.target, m, null);
			}
		}

		// ---- the frame ----

		internal static void Frame()
		{
			Time.Advance();
			Input.BeginFrame();
			// This loop sends only Start, Update and LateUpdate. FixedUpdate and OnGUI are never
			// sent here, unlike Unity, which calls FixedUpdate on its fixed time step and OnGUI
			// for GUI events.
			for (int i = 0; i < behaviours.Count; i++)
			{
				MonoBehaviour mb = behaviours[i];
				if (mb.live && !mb.started && !mb.destroyed)
				{
					mb.started = true;
					Message(mb, "Start");
				}
			}
			foreach (MonoBehaviour mb in behaviours.ToArray())
			if (mb.live && mb.started && !mb.destroyed)
				Message(mb, "Update");
			RunCoroutines(false);
			RunInvokes();
			foreach (MonoBehaviour mb in behaviours.ToArray())
			if (mb.live && mb.started && !mb.destroyed)
				Message(mb, "LateUpdate");
			RunCoroutines(true);
			for (int round = 0; round < 10; round++)
			{
				List<KeyValuePair<Object, float>> due = destroyQueue.FindAll(d => d.Value <= Time.time);
				if (due.Count == 0)
					break;
				destroyQueue.RemoveAll(d => d.Value <= Time.time);
				foreach (KeyValuePair<Object, float> d in due)
					DestroyNow(d.Key);
			}
			// An asynchronous load here does all its work at once, at the end of a later frame,
			// with progress held at 0.9 until then; Unity instead loads in the background over
			// several frames, with progress rising as it goes.
			foreach (PendingLoad load in loads.ToArray())
			{
				if (load.operation != null && (Time.frameCount <= load.frame || !load.operation.allowSceneActivation))
				{
					load.operation.progress = 0.9f;
					continue;
				}
				loads.Remove(load);
				LoadScene(load.scene, load.additive);
				if (load.operation != null)
				{
					load.operation.progress = 1f;
					load.operation.isDone = true;
				}
			}
			Input.EndFrame();
		}

		// ---- scenes ----

		internal static AsyncOperation RequestLoad(string scene, bool additive, bool async)
		{
			PendingLoad load = new PendingLoad { scene = scene, additive = additive, frame = Time.frameCount };
			if (async)
				load.operation = new AsyncOperation();
			loads.Add(load);
			return load.operation;
		}

		internal static bool LoadScene(string scene, bool additive)
		{
			if (scene == null || !scenes.TryGetValue(scene, out Action builder))
			{
				Debug.LogError("Level '" + scene + "' couldn't be loaded because it has not been registered.");
				return false;
			}
			if (!additive)
			{
				foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && go.transform.parentTransform == null && !go.keep)
					DestroyNow(go);
				Application.loadedLevelName = scene;
				Application.loadedLevel = sceneOrder.IndexOf(scene);
			}
			Host.Output("[scene] " + scene);
			EnterBuilder();
			try
			{
				// A scene in this stub is whatever the registered builder delegate creates, not a
				// scene file from the build; Awake and OnEnable for the objects it makes are held
				// until it returns.
				builder();
			}
			catch (Exception e)
			{
				Report(e);
			}
			finally
			{
				LeaveBuilder();
			}
			return true;
		}
	}
}
