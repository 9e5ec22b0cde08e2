// Stand-in for the Unity engine: the host's controls and the engine's frame loop, life cycle, cloning and scenes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		public const float FrameTime = 1f / 30f;
		public static bool QuitRequested { get; internal set; }

		public static void Reset()
		{
			foreach (var g in Engine.All)
			{
				g.dead = true;
				g.cs.ForEach(c => c.dead = true);
			}
			Engine.All.Clear();
			Engine.Cos.Clear();
			Engine.Kill.Clear();
			Engine.Async.Clear();
			Engine.Scenes.Clear();
			Physics.over.Clear();
			Resources.all.Clear();
			PlayerPrefs.d.Clear();
			Input.Clear();
			Input.touches = new UnityEngine.Touch[0];
			Input.mousePosition = Vector3.zero;
			Engine.time = Engine.real = 0;
			Engine.frame = 0;
			Engine.Pending = null;
			Time.timeScale = 1;
			Time.deltaTime = 0;
			Random.r = new System.Random(0);
			Application.absoluteURL = Application.bundleIdentifier = "";
			Application.targetFrameRate = -1;
			GUI.matrix = Matrix4x4.identity;
			QuitRequested = false;
		}

		public static void AddScene(string name, Action build) => Engine.Scenes.Add((name, build));
		public static GameObject Prefab(string name) => new GameObject(name) { asset = true };
		public static void AddResource(string folder, Object asset) => Resources.all.Add((folder, asset));
		public static void Load(string scene) => Engine.Load(Engine.Index(scene), false);
		public static void Frame() => Engine.Frame();

		public static void Run(float seconds)
		{
			for (double end = Engine.real + seconds - 1e-6; Engine.real < end;)
				Frame();
		}

		public static void Key(KeyCode key) => Input.keys.Add(key);

		public static void Mouse(float x, float y)
		{
			Input.mousePosition = new Vector3(x, y);
			Input.down = true;
		}

		public static void Touch(float x, float y, TouchPhase phase) => Input.touches = new[] { new UnityEngine.Touch { position = new Vector2(x, y), phase = phase } };
		public static void Gui(string label) => GUI.clicks.Add(label);
		public static void Type(string field, string text) => GUI.typed[field] = text;
	}

	static class Engine
	{
		internal static List<GameObject> All = new List<GameObject>();
		internal static List<Coroutine> Cos = new List<Coroutine>();
		internal static List<(Object o, double t)> Kill = new List<(Object, double)>();
		internal static List<AsyncOperation> Async = new List<AsyncOperation>();
		internal static List<(string n, Action b)> Scenes = new List<(string, Action)>();
		internal static double time, real;
		internal static int frame;
		internal static (int, bool)? Pending;
		static bool building;
		static Dictionary<(Type, string), MethodInfo> ms = new Dictionary<(Type, string), MethodInfo>();
		static Dictionary<Type, FieldInfo[]> fs = new Dictionary<Type, FieldInfo[]>();
		const BindingFlags F = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static IEnumerable<GameObject> Objs(bool all = false) => All.Where(g => !g.dead && (all || g.activeInHierarchy) && !g.IsAsset);
		internal static T[] Live<T>() => Objs().SelectMany(g => g.cs.OfType<T>()).ToArray();
		internal static IEnumerable<GameObject> Tree(GameObject g) => g.transform.kids.SelectMany(k => Tree(k.go)).Prepend(g);
		internal static int Index(string n) => Scenes.FindIndex(s => s.n == n);
		static bool Is(Component c) => !(c is Behaviour b) || b.enabled;
		static bool Alive(Component c) => !c.dead && Is(c) && c.go.activeInHierarchy;

		// Life cycle messages by reflection, private methods included; an exception is logged as Unity does.
		internal static object Send(Component c, string n, params object[] a)
		{
			var k = (c.GetType(), n);
			if (!ms.TryGetValue(k, out var m))
			{
				for (var t = k.Item1; t != null && m == null; t = t.BaseType)
					m = t.GetMethods(F).Where(x => x.Name == n).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
				ms[k] = m;
			}
			try
			{
				return m?.Invoke(c, m.GetParameters().Length == 0 ? null : a);
			}
			catch (TargetInvocationException e)
			{
				var x = e.InnerException.ToString();
				int i = x.IndexOf("   at System.Reflection.");
				Debug.LogError(i > 0 ? x.Remove(i).TrimEnd() : x);
				return null;
			}
		}

		internal static void On(Component c, bool v)
		{
			if (c is MonoBehaviour)
				Send(c, v ? "OnEnable" : "OnDisable");
			else if (v)
				c.Enabled();
		}

		internal static void Wake(Component c)
		{
			if (c.awoken || c.dead)
				return;
			c.awoken = true;
			if (c is MonoBehaviour)
			{
				Fill(c, 0);
				Send(c, "Awake");
			}
			if (Alive(c))
				On(c, true);
		}

		internal static Component Add(GameObject g, Type t)
		{
			foreach (RequireComponentAttribute r in t.GetCustomAttributes(typeof(RequireComponentAttribute), true))
				if (g.GetComponent(r.t) == null)
					Add(g, r.t);
			var c = (Component)Activator.CreateInstance(t, true);
			c.go = g;
			g.cs.Add(c);
			Fill(c, 0);
			if (!building && !g.IsAsset && g.activeInHierarchy)
				Wake(c);
			return c;
		}

		internal static void SetActive(GameObject g, bool v)
		{
			if (g.on == v)
				return;
			g.on = true;
			var ch = Tree(g).Where(x => x.activeInHierarchy).ToArray();
			g.on = v;
			if (building || g.IsAsset)
				return;
			foreach (var c in Cos)
				if (!v && ch.Contains(c.o.go))
					c.done = true;
			foreach (var x in ch)
				foreach (var c in x.cs.ToArray())
					if (v && !c.awoken)
						Wake(c);
					else if (c.awoken && Is(c))
						On(c, v);
		}

		internal static void Destroy(Object o)
		{
			if (!o)
				return;
			if (o is GameObject g)
			{
				foreach (var k in g.transform.kids.ToArray())
					Destroy(k.go);
				foreach (var c in g.cs.ToArray())
					Gone(c);
				g.dead = true;
				g.transform.p?.kids.Remove(g.transform);
			}
			else if (o is Component c)
			{
				// Destroying a Transform does nothing here and reports nothing, whereas Unity logs
				// an error that the Transform can't be destroyed and the game object should be
				// destroyed instead.
				if (c is Transform)
					return;
				Gone(c);
				c.go.cs.Remove(c);
			}
			else
				o.dead = true;
		}

		static void Gone(Component c)
		{
			if (c.awoken && !c.go.IsAsset)
			{
				if (Alive(c))
					On(c, false);
				if (c is MonoBehaviour)
					Send(c, "OnDestroy");
			}
			c.dead = true;
		}

		// Serialized fields: public or [SerializeField], not static, readonly or [NonSerialized]; engine types have none.
		static FieldInfo[] Fields(Type t)
		{
			if (!fs.TryGetValue(t, out var r))
			{
				var l = new List<FieldInfo>();
				for (var b = t; b != null && b.Assembly != typeof(Object).Assembly; b = b.BaseType)
					l.AddRange(b.GetFields(F).Where(f => !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeFieldAttribute)))));
				fs[t] = r = l.ToArray();
			}
			return r;
		}

		static bool Ser(Type t) => t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) && !t.IsGenericType && !typeof(Object).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null && !t.FullName.StartsWith("System");
		static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

		// As the serializer leaves them: strings empty, arrays, lists and [Serializable] classes created.
		static void Fill(object o, int d)
		{
			if (d > 7)
				return;
			foreach (var f in Fields(o.GetType()))
			{
				var t = f.FieldType;
				var v = f.GetValue(o);
				if (v == null)
				{
					v = t == typeof(string) ? "" : t.IsArray && t.GetArrayRank() == 1 ? Array.CreateInstance(t.GetElementType(), 0) : IsList(t) || Ser(t) ? Activator.CreateInstance(t) : null;
					if (v == null)
						continue;
					f.SetValue(o, v);
				}
				if (v is IList l && (t.IsArray || IsList(t)))
				{
					foreach (var x in l)
						if (x != null && Ser(x.GetType()))
							Fill(x, d + 1);
				}
				else if (Ser(v.GetType()))
					Fill(v, d + 1);
			}
		}

		// Clones a game object's hierarchy (of a component, its object's); references inside point to the clones.
		internal static Object Clone(Object o, (Vector3, Quaternion)? at)
		{
			var g = o as GameObject ?? (o as Component)?.go;
			if (g == null)
			{
				var r = o.Dup();
				r.name += "(Clone)";
				return r;
			}
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var n = Make(g, null, map);
			foreach (var p in map)
				if (p.Key is Component c && !(c is Transform))
				{
					foreach (var f in Fields(c.GetType()))
						f.SetValue(p.Value, Deep(f.GetValue(c), map));
					for (var b = c.GetType(); b != typeof(Component); b = b.BaseType)
						if (b.Assembly == typeof(Object).Assembly)
							foreach (var f in b.GetFields(F))
								f.SetValue(p.Value, Deep(f.GetValue(c), map));
				}
			n.name = g.name + "(Clone)";
			n.transform.localPosition = at?.Item1 ?? g.transform.position;
			n.transform.localRotation = at?.Item2 ?? g.transform.rotation;
			if (!building)
				foreach (var x in Tree(n).ToArray())
					if (x.activeInHierarchy)
						foreach (var c in x.cs.ToArray())
							Wake(c);
			return (Object)map[o];
		}

		static GameObject Make(GameObject g, Transform p, Dictionary<object, object> map)
		{
			var n = new GameObject(g.name) { tag = g.tag, on = g.on };
			Transform s = g.transform, t = n.transform;
			map[g] = n;
			map[s] = t;
			t.p = p;
			p?.kids.Add(t);
			t.localPosition = s.localPosition;
			t.localRotation = s.localRotation;
			t.localScale = s.localScale;
			foreach (var c in g.cs.Skip(1))
			{
				var k = (Component)Activator.CreateInstance(c.GetType(), true);
				k.go = n;
				n.cs.Add(k);
				map[c] = k;
			}
			foreach (var k in s.kids)
				Make(k.go, t, map);
			return n;
		}

		static object Deep(object v, Dictionary<object, object> map)
		{
			if (v == null || v is string || v.GetType().IsValueType)
				return v;
			if (map.TryGetValue(v, out var r))
				return r;
			var t = v.GetType();
			if (v is Array a)
			{
				var n = (Array)a.Clone();
				if (a.Rank == 1 && !t.GetElementType().IsValueType)
					for (int i = 0; i < a.Length; i++)
						n.SetValue(Deep(a.GetValue(i), map), i);
				return n;
			}
			if (IsList(t))
			{
				var n = (IList)Activator.CreateInstance(t);
				foreach (var e in (IList)v)
					n.Add(Deep(e, map));
				return n;
			}
			if (!Ser(t))
				return v;
			var c = Activator.CreateInstance(t);
			foreach (var f in Fields(t))
				f.SetValue(c, Deep(f.GetValue(v), map));
			return c;
		}

		// Destroys the last scene's objects (not additive), builds the scene, then wakes what it made.
		internal static void Load(int i, bool add)
		{
			if (i < 0 || i >= Scenes.Count)
			{
				Debug.LogError("Level " + i + " couldn't be loaded because it has not been added to the build settings");
				return;
			}
			if (!add)
				foreach (var g in All.ToArray())
					if (g.transform.p == null && !g.keep && !g.asset)
						Destroy(g);
			var old = Objs().ToArray();
			int k = All.Count;
			building = true;
			try
			{
				Scenes[i].b();
			}
			finally
			{
				building = false;
			}
			foreach (var g in All.Skip(k).ToArray())
				if (!g.dead && !g.IsAsset && g.activeInHierarchy)
					foreach (var c in g.cs.ToArray())
						Wake(c);
			if (!add)
				foreach (var g in old)
					foreach (var m in g.GetComponents<MonoBehaviour>())
						if (Alive(m))
							Send(m, "OnLevelWasLoaded", i);
		}

		internal static void Call(string n)
		{
			foreach (var m in Live<MonoBehaviour>())
				if (m.started && Alive(m))
				{
					GUI.last = null;
					Send(m, n);
				}
		}

		internal static void Frame()
		{
			frame++;
			real += Host.FrameTime;
			// Every frame advances by the fixed FrameTime of one thirtieth of a second, scaled by
			// timeScale, whereas Unity measures deltaTime from the real length of each frame.
			Time.deltaTime = Host.FrameTime * Time.timeScale;
			time += Time.deltaTime;
			if (Input.down && Camera.main is Camera cam && Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out var h))
				foreach (var m in h.collider.gameObject.GetComponents<MonoBehaviour>())
					Send(m, "OnMouseDown");
			Physics.Step();
			for (MonoBehaviour[] s; (s = Live<MonoBehaviour>().Where(m => !m.started && Is(m)).ToArray()).Length > 0;)
				foreach (var m in s)
					if (!m.started && Alive(m))
					{
						m.started = true;
						if (Send(m, "Start") is IEnumerator e)
							m.StartCoroutine(e);
					}
			Call("Update");
			Run(false);
			// OnGUI is sent once per frame here, while Unity sends it at least twice per frame,
			// for layout and repaint, and once more for each input event.
			Call("OnGUI");
			if (Camera.main is Camera c)
			{
				Camera.current = c;
				// Every active object with an enabled Renderer gets OnWillRenderObject, with no
				// check that the main camera sees it, whereas Unity sends it only for cameras to
				// which the object is visible.
				foreach (var g in Objs().Where(g => g.cs.Any(r => r is Renderer x && x.enabled)).ToArray())
					foreach (var m in g.GetComponents<MonoBehaviour>())
						if (Alive(m))
							Send(m, "OnWillRenderObject");
				Camera.current = null;
			}
			Run(true);
			var due = Kill.Where(d => d.t <= time + 1e-6).ToArray();
			Kill.RemoveAll(d => due.Contains(d));
			foreach (var d in due)
				Destroy(d.o);
			if (Pending is (int, bool) p)
			{
				Pending = null;
				Load(p.Item1, p.Item2);
			}
			foreach (var a in Async.Where(a => a.allowSceneActivation && a.progress >= 0.9f).ToArray())
			{
				Async.Remove(a);
				Load(a.i, false);
				a.done = true;
			}
			Input.Clear();
			All.RemoveAll(g => g.dead);
			Cos.RemoveAll(x => x.done);
		}

		// Coroutines: a frame's waits, or (end) those waiting for the end of the frame.
		static void Run(bool end)
		{
			foreach (var c in Cos.ToArray())
			{
				if (c.done || c.w is WaitForEndOfFrame != end)
					continue;
				if (c.o.dead || !c.o.go.activeInHierarchy)
					c.done = true;
				else if (end || frame > c.f && !(c.w is WaitForSeconds && time < c.t - 1e-6 || c.w is Coroutine k && !k.done || c.w is AsyncOperation a && !a.isDone))
					Step(c);
			}
		}

		internal static void Step(Coroutine c)
		{
			try
			{
				if (!c.e.MoveNext())
				{
					c.done = true;
					return;
				}
			}
			catch (Exception x)
			{
				Debug.LogError(x);
				c.done = true;
				return;
			}
			c.w = c.e.Current;
			c.f = frame;
			if (c.w is WaitForSeconds s)
				c.t = time + s.s;
		}
	}
}
