// Engine stand-in: the scene's part. Builds objects from prefab views or component names, fills their
// serialized references with blank objects (a string with "", a material with a blank one), and runs the
// host's steps (taps, typed values, keys, time).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static partial class Engine
	{
		public static int FillCount = 10;
		const int FillDepth = 3;

		// "a+b,c" (objects separated by ',', components by '+'), where an object may be a prefab view by name; returns the first object.
		public static GameObject Build(string spec)
		{
			GameObject first = null;
			foreach (string obj in spec.Split(','))
			{
				string view = Path.Combine(Resources.RootPath, "Prefabs", obj.Trim() + ".prefab");
				GameObject g = File.Exists(view) ? BuildView(File.ReadAllText(view), obj.Trim(), false) : BuildView(obj.Trim(), obj.Split('+')[0].Trim(), false);
				if (first == null) first = g;
			}
			return first;
		}

		// A view: first line the root's components ('+'-joined, '-' for none); then "field: Comp+Comp" lines
		// ("field: @view" puts the prefab asset of another view in the field; "field: !Comp" starts that object hidden).
		internal static GameObject BuildView(string text, string name, bool asAsset)
		{
			var lines = text.Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0 && !l.StartsWith("#")).ToList();
			var extra = new Dictionary<string, string[]>();
			foreach (string l in lines.Skip(1))
			{
				int i = l.IndexOf(':');
				if (i > 0) extra[l.Substring(0, i).Trim()] = Split(l.Substring(i + 1));
			}
			var g = new GameObject(name, true) { suspended = true };
			if (!asAsset) { g.asset = false; objects.Add(g); }
			foreach (string comp in lines.Count > 0 ? Split(lines[0]) : new string[0])
			{
				Type t = TypeByName(comp);
				if (t == null) throw new ArgumentException("no component type " + comp);
				if (g.GetComponent(t) == null || t == typeof(Transform)) Add(g, t);
			}
			foreach (Component c in g.components.ToArray()) Fill(c, 1, extra);
			if (!asAsset) Activate(g);
			return g;
		}

		static string[] Split(string s) { return s.Split('+').Select(x => x.Trim()).Where(x => x.Length > 0 && x != "-").ToArray(); }

		static bool Serialized(FieldInfo f)
		{
			return !f.IsStatic && !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), false));
		}

		static bool Fillable(Type t)
		{
			return t == typeof(GameObject) || (typeof(Component).IsAssignableFrom(t) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour));
		}

		static Type Concrete(Type t)
		{
			if (t == typeof(Collider)) return typeof(BoxCollider);
			if (t == typeof(Renderer)) return typeof(MeshRenderer);
			return t.IsAbstract ? null : t;
		}

		static void Fill(Component c, int depth, Dictionary<string, string[]> extra)
		{
			if (depth > FillDepth || c is Transform || c.GetType().Assembly == typeof(Engine).Assembly) return;
			for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!Serialized(f)) continue;
					Type ft = f.FieldType;
					string[] comps = extra != null && extra.TryGetValue(f.Name, out var x) ? x : new string[0];
					object v = f.GetValue(c);
					if (comps.Length == 1 && comps[0].StartsWith("@"))
					{
						Object asset = Resources.Load("Prefabs/" + comps[0].Substring(1));
						if (ft != typeof(GameObject) && asset is GameObject ag) asset = ag.GetComponent(ft);
						if (Object.Dead(v as Object)) f.SetValue(c, asset);
					}
					else if (ft == typeof(string))
					{
						if (v == null) f.SetValue(c, "");
					}
					else if (ft == typeof(Material))
					{
						if (Object.Dead(v as Object)) f.SetValue(c, new Material());
					}
					else if (Fillable(ft))
					{
						if (!Object.Dead(v as Object)) continue;
						object made = Blank(c, f.Name, ft, comps.Select(x => x.TrimStart('!')).ToArray(), depth);
						if (comps.Length > 0 && comps[0].StartsWith("!") && made is GameObject hidden) hidden.activeSelfFlag = false;
						f.SetValue(c, made);
					}
					else if (ft.IsArray && Fillable(ft.GetElementType()))
					{
						var a = v as Array;
						if (a == null || a.Length == 0) a = Array.CreateInstance(ft.GetElementType(), FillCount);
						for (int i = 0; i < a.Length; i++)
							if (Object.Dead(a.GetValue(i) as Object)) a.SetValue(Blank(c, f.Name + i, ft.GetElementType(), comps, depth), i);
						f.SetValue(c, a);
					}
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) && Fillable(ft.GetGenericArguments()[0]))
					{
						var l = v as IList ?? (IList)Activator.CreateInstance(ft);
						if (l.Count == 0) for (int i = 0; i < FillCount; i++) l.Add(null);
						for (int i = 0; i < l.Count; i++)
							if (Object.Dead(l[i] as Object)) l[i] = Blank(c, f.Name + i, ft.GetGenericArguments()[0], comps, depth);
						f.SetValue(c, l);
					}
				}
		}

		// A component type that the owner or one of its parents carries is pointed at that component instead.
		static object Blank(Component owner, string name, Type type, string[] comps, int depth)
		{
			if (typeof(Component).IsAssignableFrom(type) && type != typeof(Transform))
				for (Transform t = owner.transform; t != null; t = t.parentT)
				{
					Component have = t.go.GetComponent(type);
					if (have != null) return have;
				}
			var g = new GameObject(name, owner.go.asset) { suspended = true };
			g.tr.parentT = owner.transform; owner.transform.children.Add(g.tr);
			Type ct = Concrete(type);
			Component made = ct != null && ct != typeof(GameObject) && ct != typeof(Transform) ? Add(g, ct) : null;
			foreach (string comp in comps)
			{
				Type t = TypeByName(comp);
				if (t != null && g.GetComponent(t) == null) Add(g, t);
			}
			foreach (Component c in g.components.ToArray()) Fill(c, depth + 1, null);
			if (type == typeof(GameObject)) return g;
			if (type == typeof(Transform)) return g.tr;
			return made;
		}

		// ---- host steps ----
		public static void Step(string step, GameObject first)
		{
			Do(step, first);
			Run(1f);
		}

		internal static void Do(string step, GameObject first)
		{
			if (step.StartsWith("wait:")) { Run(float.Parse(step.Substring(5), CultureInfo.InvariantCulture) - 1f); return; }
			if (step.StartsWith("key:")) { PressKey((KeyCode)Enum.Parse(typeof(KeyCode), step.Substring(4), true)); return; }
			int eq = step.IndexOf('=');
			if (eq > 0) { Set(step.Substring(0, eq), step.Substring(eq + 1), first); return; }
			int colon = step.IndexOf(':');
			string msg = colon >= 0 ? step.Substring(0, colon) : step;
			object arg = colon >= 0 ? step.Substring(colon + 1) : null;
			if (msg.StartsWith("*"))
			{
				foreach (GameObject g in objects.ToArray()) if (!g.destroyed) g.SendMessage(msg.Substring(1), arg, SendMessageOptions.DontRequireReceiver);
				return;
			}
			int dot = msg.IndexOf('.');
			GameObject target = first;
			if (dot > 0)
			{
				Type t = TypeByName(msg.Substring(0, dot));
				if (t != null && !typeof(Component).IsAssignableFrom(t))
				{
					string mn = msg.Substring(dot + 1);
					MethodInfo sm = t.GetMethods(BindingFlags.Public | BindingFlags.Static).Where(m => m.Name == mn && m.GetParameters().Length == (arg == null ? 0 : 1))
						.OrderBy(m => arg != null && m.GetParameters()[0].ParameterType != typeof(string)).FirstOrDefault();
					if (sm == null) Write("[host] no static method " + msg);
					else sm.Invoke(null, sm.GetParameters().Length == 1 ? new[] { Convert(arg, sm.GetParameters()[0].ParameterType) } : null);
					return;
				}
				var c = t == null ? null : FindAll(t).FirstOrDefault() as Component;
				if (c == null) { Write("[host] no active " + msg.Substring(0, dot)); return; }
				target = c.gameObject; msg = msg.Substring(dot + 1);
			}
			if (Object.Dead(target)) { Write("[host] the object is gone"); return; }
			target.SendMessage(msg, arg, SendMessageOptions.RequireReceiver);
		}

		public static void Set(string path, string value, GameObject first)
		{
			string[] parts = path.Split('.');
			object owner = null; int start = 1;
			Type st = TypeByName(parts[0]);
			if (st != null && parts.Length > 1 && Member(st, parts[1], true) != null) owner = st;
			else
			{
				start = 0;
				owner = first.components.FirstOrDefault(c => Member(c.GetType(), parts[0], false) != null);
				if (owner == null) { Write("[host] no member " + path); return; }
			}
			for (int i = start; i < parts.Length; i++)
			{
				bool isStatic = owner is Type;
				Type ot = isStatic ? (Type)owner : owner.GetType();
				MemberInfo m = Member(ot, parts[i], isStatic);
				if (m == null) { Write("[host] no member " + path); return; }
				object target = isStatic ? null : owner;
				if (i == parts.Length - 1)
				{
					if (m is FieldInfo f) f.SetValue(target, Convert(value, f.FieldType));
					else ((PropertyInfo)m).SetValue(target, Convert(value, ((PropertyInfo)m).PropertyType));
				}
				else owner = m is FieldInfo f2 ? f2.GetValue(target) : ((PropertyInfo)m).GetValue(target);
			}
		}

		static MemberInfo Member(Type t, string name, bool isStatic)
		{
			BindingFlags b = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy | (isStatic ? BindingFlags.Static : BindingFlags.Instance);
			return (MemberInfo)t.GetField(name, b) ?? t.GetProperty(name, b);
		}

		public static string PathOf(GameObject g)
		{
			string p = g.name;
			for (Transform t = g.tr.parentT; t != null; t = t.parentT) p = t.name + "/" + p;
			return p;
		}

		public static IEnumerable<KeyValuePair<string, string>> ScreenTexts()
		{
			foreach (GameObject g in objects.ToArray())
				if (g.activeInHierarchy)
					foreach (IScreenText s in g.components.OfType<IScreenText>())
						if (!string.IsNullOrEmpty(s.ScreenText)) yield return new KeyValuePair<string, string>(PathOf(g), s.ScreenText);
		}
	}
}
