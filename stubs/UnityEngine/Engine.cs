// Engine stand-in: the engine's own part (frame loop, messages, coroutines, invokes, levels, cloning).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public interface IScreenText { string ScreenText { get; } }

	public static partial class Engine
	{
		/// <summary>
		/// Every Frame advances game time by exactly this step, whereas Unity's frame time varies
		/// from frame to frame.
		/// </summary>
		public const float FrameTime = 0.02f;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static readonly List<Coroutine> routines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> nextKeys = new HashSet<KeyCode>();
		static string pendingLevel;
		static AsyncOperation pendingLoad;
		internal static readonly List<string> levels = new List<string>();
		public static readonly List<string> Log = new List<string>();
		public static event Action<string> Logged;
		public static bool QuitRequested;

		internal class Invocation { public MonoBehaviour owner; public string method; public float due, rate; }

		internal static void Write(string line)
		{
			Log.Add(line);
			Logged?.Invoke(line);
		}

		public static void Reset(string dataDir)
		{
			ResetScripts();
			foreach (GameObject g in objects.ToArray()) Kill(g);
			objects.Clear(); invokes.Clear(); routines.Clear(); destroys.Clear(); keys.Clear(); nextKeys.Clear();
			pendingLevel = null; pendingLoad = null; QuitRequested = false;
			Log.Clear();
			Resources.cache.Clear();
			Time.Reset();
			Application.loadedLevelName = "";
			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			Directory.CreateDirectory(dataDir);
			Application.persistentDataPath = Path.GetFullPath(dataDir);
			PlayerPrefs.Load();
		}

		// A fresh start of the app: the static state of the scripts and plug-ins goes back to what it was at the first start.
		static Dictionary<FieldInfo, object> initial;
		static void ResetScripts()
		{
			if (initial != null)
			{
				foreach (var kv in initial)
					if (!kv.Key.IsInitOnly) kv.Key.SetValue(null, Copy(kv.Value));
					else if (kv.Key.GetValue(null) is IList l) { l.Clear(); foreach (object o in (IList)kv.Value) l.Add(o); }
					else if (kv.Key.GetValue(null) is IDictionary d) { d.Clear(); foreach (DictionaryEntry e in (IDictionary)kv.Value) d.Add(e.Key, e.Value); }
				return;
			}
			initial = new Dictionary<FieldInfo, object>();
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				string n = a.GetName().Name;
				if (n != "Assembly-CSharp" && n != "Plugins") continue;
				foreach (Type t in a.GetTypes())
				{
					if (t.ContainsGenericParameters) continue;
					System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(t.TypeHandle);
					foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (f.IsLiteral) continue;
						object v = f.GetValue(null);
						if (!f.IsInitOnly || (v is IList l && !l.IsFixedSize) || v is IDictionary) initial[f] = Copy(v);
					}
				}
			}
		}

		static object Copy(object v)
		{
			if (v is Array a) return a.Clone();
			if (v is IList || v is IDictionary) return Activator.CreateInstance(v.GetType(), v);
			return v;
		}

		public static T Find<T>() where T : Component { return (T)FindAll(typeof(T)).FirstOrDefault(); }

		internal static IEnumerable<Object> FindAll(Type t)
		{
			foreach (GameObject g in objects.ToArray())
			{
				if (g.destroyed || !g.activeInHierarchy) continue;
				if (t.IsInstanceOfType(g)) yield return g;
				foreach (Component c in g.components.ToArray())
					if (!c.destroyed && t.IsInstanceOfType(c) && (!(c is Behaviour b) || b.enabledFlag)) yield return c;
			}
		}

		internal static IEnumerable<GameObject> Hierarchy(GameObject root, bool includeInactive)
		{
			if (root.destroyed || (!includeInactive && !root.activeSelfFlag)) yield break;
			yield return root;
			foreach (Transform c in root.tr.children.ToArray())
				foreach (GameObject g in Hierarchy(c.go, includeInactive)) yield return g;
		}

		static bool loaded;
		public static Type TypeByName(string name)
		{
			if (!loaded)
			{
				loaded = true;
				foreach (string a in new[] { "Assembly-CSharp", "Plugins" }) try { Assembly.Load(a); } catch (IOException) { }
			}
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = a.GetType(name) ?? a.GetType("UnityEngine." + name);
				if (t != null) return t;
			}
			return null;
		}

		// ---- components and messages ----
		internal static Component Add(GameObject go, Type t)
		{
			if (t == null || t.IsAbstract || !typeof(Component).IsAssignableFrom(t)) { Debug.LogError("AddComponent: no component type " + t); return null; }
			var c = (Component)Activator.CreateInstance(t, true);
			c.go = go;
			go.components.Add(c);
			if (!go.suspended && go.activeInHierarchy) Wake(c);
			return c;
		}

		internal static void Wake(Component c)
		{
			if (!(c is Behaviour b) || b.awoken || c.destroyed) return;
			b.awoken = true;
			Call(c, "Awake", null, false);
			if (b.enabledFlag && c.go.activeInHierarchy && !c.destroyed) Call(c, "OnEnable", null, false);
		}

		static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();
		internal static MethodInfo FindMethod(Type t, string name, object arg)
		{
			string key = t.FullName + ":" + name + ":" + (arg == null ? 0 : 1);
			if (methodCache.TryGetValue(key, out MethodInfo found)) return found;
			for (Type ty = t; ty != null && found == null; ty = ty.BaseType)
			{
				var ms = ty.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(m => m.Name == name && m.GetParameters().Length <= 1).ToList();
				found = ms.FirstOrDefault(m => m.GetParameters().Length == (arg == null ? 0 : 1)) ?? ms.FirstOrDefault();
			}
			return methodCache[key] = found;
		}

		internal static bool Call(Component c, string name, object arg, bool message)
		{
			if (c.destroyed) return false;
			MethodInfo m = FindMethod(c.GetType(), name, arg);
			if (m == null) return false;
			ParameterInfo[] ps = m.GetParameters();
			object[] args = ps.Length == 0 ? null : new[] { Convert(arg, ps[0].ParameterType) };
			object r;
			try { r = m.Invoke(c, args); }
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException.GetType().Name + ": " + e.InnerException.Message + " in " + c.GetType().Name + "." + name + "\n" + e.InnerException.StackTrace);
				if (ThrowErrors) throw e.InnerException;
				return true;
			}
			if (r is IEnumerator e2 && c is MonoBehaviour mb) StartRoutine(mb, e2, null);
			return true;
		}

		/// <summary>Tests set this so that an exception inside a script fails the test.</summary>
		public static bool ThrowErrors;

		internal static object Convert(object v, Type t)
		{
			if (v == null) return t.IsValueType ? Activator.CreateInstance(t) : null;
			if (t.IsInstanceOfType(v)) return v;
			if (v is string s)
			{
				if (t == typeof(bool)) return s == "1" || s.Equals("true", StringComparison.OrdinalIgnoreCase);
				if (t.IsEnum) return Enum.Parse(t, s, true);
				return System.Convert.ChangeType(s, t, System.Globalization.CultureInfo.InvariantCulture);
			}
			return System.Convert.ChangeType(v, t, System.Globalization.CultureInfo.InvariantCulture);
		}

		// ---- activation ----
		internal static Dictionary<GameObject, bool> ActiveStates(GameObject root)
		{
			return Hierarchy(root, true).ToDictionary(g => g, g => g.activeInHierarchy);
		}

		internal static void ApplyActivation(GameObject root, Dictionary<GameObject, bool> before)
		{
			if (root.suspended || root.asset) return;
			foreach (var kv in before)
			{
				GameObject g = kv.Key;
				bool now = g.activeInHierarchy;
				if (now == kv.Value || g.destroyed) continue;
				foreach (Component c in g.components.ToArray())
				{
					if (!(c is Behaviour b)) continue;
					if (now)
					{
						if (!b.awoken) Wake(c);
						else if (b.enabledFlag) Call(c, "OnEnable", null, false);
					}
					else
					{
						if (b.awoken && b.enabledFlag) Call(c, "OnDisable", null, false);
						foreach (Coroutine r in routines.Where(r => r.owner == c)) r.done = true;
					}
				}
			}
		}

		// ---- destroy ----
		internal static void Destroy(Object o, float t)
		{
			if (Object.Dead(o)) return;
			o.destroyPending = true;
			destroys.Add(new KeyValuePair<Object, float>(o, Time.time + t));
		}

		internal static void DestroyNow(Object o)
		{
			if (Object.Dead(o)) return;
			// A Transform passed here is ignored silently, whereas Unity logs an error when asked
			// to destroy a Transform.
			if (o is GameObject g) Kill(g);
			else if (o is Component c && !(c is Transform)) KillComponent(c);
		}

		static void KillComponent(Component c)
		{
			if (c is Behaviour b && b.awoken && b.enabledFlag && c.go.activeInHierarchy) Call(c, "OnDisable", null, false);
			if (c is Behaviour b2 && b2.awoken) Call(c, "OnDestroy", null, false);
			c.destroyed = true;
			c.go.components.Remove(c);
			invokes.RemoveAll(i => i.owner == c);
			foreach (Coroutine r in routines.Where(r => r.owner == c)) r.done = true;
		}

		static void Kill(GameObject g)
		{
			if (g.destroyed) return;
			foreach (Component c in g.components.ToArray()) if (!(c is Transform)) KillComponent(c);
			foreach (Transform ch in g.tr.children.ToArray()) Kill(ch.go);
			g.destroyed = g.tr.destroyed = true;
			if (g.tr.parentT != null) g.tr.parentT.children.Remove(g.tr);
			objects.Remove(g);
		}

		// ---- invokes and coroutines ----
		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate)
		{
			invokes.Add(new Invocation { owner = owner, method = method, due = Time.time + time, rate = rate });
		}

		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine, string method)
		{
			var c = new Coroutine { owner = owner, method = method };
			c.stack.Push(routine);
			if (owner == null || !owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object is inactive!");
				c.done = true;
				return c;
			}
			routines.Add(c);
			Advance(c);
			return c;
		}

		static bool Ready(object w)
		{
			switch (w)
			{
				case null: return true;
				case WaitUntilTime t: return Time.time >= t.time;
				case Coroutine c: return c.done;
				case WWW www: return www.isDone;
				case AsyncOperation op: return op.isDone;
				// Any other yielded object, such as WaitForEndOfFrame or WaitForFixedUpdate,
				// resumes on the next frame, because Frame skips routines that yielded during the
				// current frame. Unity resumes WaitForEndOfFrame at the end of the same frame.
				default: return true;
			}
		}
		sealed class WaitUntilTime { public float time; }

		static void Advance(Coroutine c)
		{
			while (!c.done)
			{
				if (Object.Dead(c.owner)) { c.done = true; break; }
				IEnumerator e = c.stack.Peek();
				bool more;
				try { more = e.MoveNext(); }
				catch (Exception ex)
				{
					Debug.LogError(ex.GetType().Name + ": " + ex.Message + " in coroutine of " + c.owner.GetType().Name + "\n" + ex.StackTrace);
					if (ThrowErrors) throw;
					c.done = true; break;
				}
				if (!more)
				{
					c.stack.Pop();
					if (c.stack.Count == 0) { c.done = true; break; }
					continue;
				}
				object y = e.Current;
				if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
				c.waitFor = y is WaitForSeconds ws ? new WaitUntilTime { time = Time.time + ws.seconds } : y;
				c.yieldFrame = Time.frameCount;
				break;
			}
		}

		// ---- frame loop ----
		public static void PressKey(KeyCode k) { nextKeys.Add(k); }

		public static void Run(float seconds)
		{
			int n = Math.Max(1, (int)Math.Round(seconds / FrameTime));
			for (int i = 0; i < n && !QuitRequested; i++) Frame();
		}

		/// <summary>
		/// Each frame runs Start, Update, due invokes, coroutines, LateUpdate, due destroys and a
		/// pending level load, in that order. There is no FixedUpdate, physics step or OnGUI call,
		/// all of which Unity also makes.
		/// </summary>
		public static void Frame()
		{
			WWW.WaitPending();
			Time.Advance(FrameTime);
			keys.Clear(); keys.UnionWith(nextKeys); nextKeys.Clear();
			var behaviours = objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
			foreach (MonoBehaviour b in behaviours)
				if (!b.started && b.awoken && b.enabledFlag && b.isActiveAndEnabled) { b.started = true; Call(b, "Start", null, false); }
			foreach (MonoBehaviour b in behaviours)
				if (b.started && b.isActiveAndEnabled) Call(b, "Update", null, false);
			foreach (Invocation inv in invokes.Where(i => i.due <= Time.time).ToList())
			{
				if (!invokes.Contains(inv)) continue;
				if (inv.rate > 0f) inv.due += Math.Max(inv.rate, FrameTime); else invokes.Remove(inv);
				if (!Object.Dead(inv.owner)) Call(inv.owner, inv.method, null, false);
			}
			foreach (Coroutine c in routines.ToList())
			{
				if (c.done) continue;
				if (c.yieldFrame == Time.frameCount) continue;
				if (Ready(c.waitFor)) Advance(c);
			}
			routines.RemoveAll(c => c.done);
			foreach (MonoBehaviour b in behaviours)
				if (b.started && b.isActiveAndEnabled) Call(b, "LateUpdate", null, false);
			foreach (var kv in destroys.Where(d => d.Value <= Time.time).ToList())
			{
				destroys.Remove(kv);
				DestroyNow(kv.Key);
			}
			if (pendingLevel != null) DoLoad();
		}

		// ---- levels ----
		internal static AsyncOperation RequestLoad(string level)
		{
			pendingLevel = level;
			return pendingLoad = new AsyncOperation();
		}

		internal static string LevelName(int index)
		{
			// An index that was never loaded gives the name "level" followed by the index instead
			// of failing as in Unity. Indices count levels in the order they were first loaded,
			// not by any build list.
			return index >= 0 && index < levels.Count ? levels[index] : "level" + index;
		}

		static void DoLoad()
		{
			string level = pendingLevel;
			AsyncOperation op = pendingLoad;
			pendingLevel = null; pendingLoad = null;
			foreach (GameObject g in objects.ToArray())
				if (!g.destroyed && g.tr.parentT == null && !g.keep) Kill(g);
			destroys.RemoveAll(d => Object.Dead(d.Key));
			if (!levels.Contains(level)) levels.Add(level);
			Application.loadedLevelName = level;
			Time.LevelLoaded();
			Write("[level] " + level);
			if (op != null) op.done = true;
			foreach (GameObject g in objects.ToArray()) g.SendMessage("OnLevelWasLoaded", levels.IndexOf(level), SendMessageOptions.DontRequireReceiver);
		}

		// ---- cloning ----
		internal static Object Clone(Object original, Vector3? pos, Quaternion? rot)
		{
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			// A null original logs an error and returns null, where Unity throws an
			// ArgumentException.
			if (src == null) { Debug.LogError("Instantiate: the object is null"); return null; }
			var map = new Dictionary<Object, Object>();
			GameObject copy = CopyTree(src, null, map);
			copy.name = src.name + "(Clone)";
			foreach (var kv in map)
				if (kv.Key is Component c && !(c is Transform)) CopyFields(c, (Component)kv.Value, map);
			if (pos.HasValue) copy.tr.position = pos.Value;
			if (rot.HasValue) copy.tr.rotation = rot.Value;
			Activate(copy);
			return original is GameObject ? copy : map[original];
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			var g = new GameObject(src.name) { suspended = true, layer = src.layer, tag = src.tag, activeSelfFlag = src.activeSelfFlag };
			map[src] = g; map[src.tr] = g.tr;
			g.tr.localPosition = src.tr.localPosition; g.tr.localRotation = src.tr.localRotation; g.tr.localScale = src.tr.localScale;
			if (parent != null) { g.tr.parentT = parent; parent.children.Add(g.tr); }
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				var n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.go = g;
				g.components.Add(n);
				map[c] = n;
			}
			foreach (Transform ch in src.tr.children) if (!ch.destroyed) CopyTree(ch.go, g.tr, map);
			return g;
		}

		static readonly Type[] engineBases = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour) };
		/// <summary>
		/// This copies every instance field declared below the engine base classes, private and
		/// non-serialized fields too, while Unity copies only serialized fields. References to
		/// objects inside the cloned tree are pointed at their copies.
		/// </summary>
		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			if (from is Behaviour fb) ((Behaviour)to).enabledFlag = fb.enabledFlag;
			for (Type t = from.GetType(); t != null && !engineBases.Contains(t); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					f.SetValue(to, CopyValue(f.GetValue(from), map));
		}

		/// <summary>
		/// Arrays and generic lists become new copies, while dictionaries and other reference
		/// values stay shared with the original.
		/// </summary>
		static object CopyValue(object v, Dictionary<Object, Object> map)
		{
			if (v is Object o) return map.TryGetValue(o, out Object n) ? n : o;
			if (v is Array a)
			{
				var na = (Array)a.Clone();
				for (int i = 0; i < na.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map), i);
				return na;
			}
			if (v is IList l && v.GetType().IsGenericType && !(v is string))
			{
				var nl = (IList)Activator.CreateInstance(v.GetType());
				foreach (object e in l) nl.Add(CopyValue(e, map));
				return nl;
			}
			return v;
		}

		internal static void Activate(GameObject root)
		{
			var all = Hierarchy(root, true).ToList();
			foreach (GameObject g in all) g.suspended = false;
			foreach (GameObject g in all)
				if (g.activeInHierarchy)
					foreach (Component c in g.components.ToArray()) Wake(c);
		}
	}
}
