// The host: builds the scenes (Scenes.cs), loads one and plays the actions read from stdin, one a line.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Program
{
	public static void Main(string[] args)
	{
		Scenes.Register();
		string scene = "MainMenu";
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--url")
				Application.absoluteURL = args[++i];
			else
				scene = args[i];
		}
		Host.Load(scene);
		Host.Frame();
		string line;
		while (!Host.QuitRequested && (line = Console.ReadLine()) != null && line.Trim() != "quit")
		{
			try
			{
				Play(line.Trim());
			}
			catch (Exception e)
			{
				Console.WriteLine("Error: " + (e.InnerException ?? e).Message);
			}
		}
		Application.Quit();
	}

	// Plays one action line, then runs at least one frame.
	public static void Play(string line)
	{
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0 || w[0].StartsWith("#"))
			return;
		string rest = line.Substring(w[0].Length).Trim();
		switch (w[0])
		{
			case "click":
				// Input is handled in a frame, after the Start of whatever the last frame loaded.
				Host.Frame();
				Click(Scenes.Find(w[1]), w[2], w.Skip(3).ToArray());
				break;
			case "key":
				Host.Key(Enum.Parse<KeyCode>(w[1]));
				break;
			case "mouse":
				Host.Mouse(F(w[1]), F(w[2]));
				break;
			case "touch":
				Host.Touch(F(w[1]), F(w[2]), Enum.Parse<TouchPhase>(w[3]));
				break;
			case "gui":
				Host.Gui(rest);
				break;
			case "type":
				int s = rest.LastIndexOf(' ');
				Host.Type(rest.Substring(0, s), rest.Substring(s + 1));
				break;
			case "move":
				Transform t = Scenes.Find(w[1]).transform;
				if (float.TryParse(w[2], NumberStyles.Float, CultureInfo.InvariantCulture, out float x))
				{
					t.position = new Vector3(x, F(w[3]), F(w[4]));
					if (w.Length > 5)
						t.eulerAngles = new Vector3(0, F(w[5]), 0);
				}
				else
				{
					// Onto another object, turned by the yaw given.
					Transform to = Scenes.Find(w[2]).transform;
					t.position = to.position;
					t.eulerAngles = to.eulerAngles + new Vector3(0, w.Length > 3 ? F(w[3]) : 0, 0);
				}
				break;
			case "wait":
				Host.Run(F(w[1]));
				break;
			case "show":
				Show(Scenes.Find(w[1]));
				break;
			default:
				Console.WriteLine("Unknown action: " + line);
				return;
		}
		Host.Frame();
	}

	static float F(string s)
	{
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	// What an NGUI button does: calls the method on the first of the object's components that has it; a disabled button sends nothing.
	static void Click(GameObject g, string method, string[] args)
	{
		UIButton button = g.GetComponent<UIButton>();
		if (button != null && !button.isEnabled)
		{
			Console.WriteLine(g.name + " is disabled");
			return;
		}
		foreach (Component c in g.GetComponents<Component>())
		{
			MethodInfo m = c.GetType().GetMethods().Where(x => x.Name == method).OrderBy(x => Math.Abs(x.GetParameters().Length - args.Length)).FirstOrDefault();
			FieldInfo f = c.GetType().GetField(method);
			if (m == null && f != null)
			{
				// A popup list's or slider's choice sets its value.
				f.SetValue(c, Arg(string.Join(" ", args), f.FieldType));
				return;
			}
			if (m == null)
				continue;
			ParameterInfo[] p = m.GetParameters();
			object[] values = new object[p.Length];
			for (int i = 0; i < p.Length; i++)
				values[i] = Arg(i < p.Length - 1 ? args[i] : string.Join(" ", args.Skip(i)), p[i].ParameterType);
			object r = m.Invoke(c, values);
			if (m.ReturnType != typeof(void))
				Console.WriteLine(method + " -> " + Text(r));
			return;
		}
		Console.WriteLine("No " + method + " on " + g.name);
	}

	static object Arg(string s, Type t)
	{
		if (t.IsArray)
		{
			string[] w = s.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			Array a = Array.CreateInstance(t.GetElementType(), w.Length);
			for (int i = 0; i < w.Length; i++)
				a.SetValue(Arg(w[i], t.GetElementType()), i);
			return a;
		}
		if (t == typeof(GameObject))
			return Scenes.Find(s);
		if (typeof(Component).IsAssignableFrom(t))
			return Scenes.Find(s).GetComponent(t);
		if (t.IsEnum)
			return Enum.Parse(t, s);
		return Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
	}

	static readonly Type[] Hidden = { typeof(Object), typeof(Component), typeof(MonoBehaviour), typeof(ALRORIO) };

	static void Show(GameObject g)
	{
		Transform t = g.transform;
		Console.WriteLine(g.name + (g.activeInHierarchy ? " active" : " inactive") + " at " + t.position + " angles " + t.eulerAngles + " scale " + t.localScale + ", " + t.childCount + " children");
		foreach (Component c in g.GetComponents<Component>().Skip(1))
		{
			var members = c.GetType().GetMembers(BindingFlags.Public | BindingFlags.Instance)
				.Where(m => !Hidden.Contains(m.DeclaringType)).Select(m => Value(c, m)).Where(v => v != null);
			Console.WriteLine("  " + c.GetType().Name + ": " + string.Join(", ", members));
		}
	}

	static string Value(Component c, MemberInfo m)
	{
		try
		{
			if (m is FieldInfo f)
				return f.Name + "=" + Text(f.GetValue(c));
			if (m is PropertyInfo p && p.GetIndexParameters().Length == 0 && p.CanRead)
				return p.Name + "=" + Text(p.GetValue(c));
		}
		catch (Exception)
		{
		}
		return null;
	}

	static string Text(object v)
	{
		if (v == null || v is string)
			return v == null ? "null" : (string)v;
		if (v is UILabel l && l)
			return "\"" + l.text + "\"" + (l.enabled ? "" : "(off)");
		if (v is TerrainData d)
			return "mean height " + d.GetHeights(0, 0, d.heightmapWidth, d.heightmapHeight).Cast<float>().Average() * d.size.y;
		if (v is Mesh mesh)
			v = mesh.vertices;
		if (v is Object o)
			return o == null ? "null" : o.name;
		if (v is IEnumerable e)
			return "[" + string.Join(" ", e.Cast<object>().Take(9).Select(Text)) + "]";
		if (v.GetType().IsDefined(typeof(SerializableAttribute), false) && v.GetType().IsClass)
			return "{" + string.Join(", ", v.GetType().GetFields().Select(f => f.Name + "=" + Text(f.GetValue(v)))) + "}";
		return v.ToString();
	}
}
