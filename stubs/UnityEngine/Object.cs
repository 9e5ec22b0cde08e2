// Stand-in for the Unity engine: the object model, components, coroutines and attributes.
using System;
using System.Collections;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		internal bool dead;
		string n = "";

		public virtual string name { get => n; set => n = value; }
		public override string ToString() => name + " (" + GetType().FullName + ")";
		public override bool Equals(object o) => o is Object b ? this == b : o == null && dead;
		public override int GetHashCode() => base.GetHashCode();
		internal Object Dup() => (Object)MemberwiseClone();

		// A destroyed object compares equal to null and converts to false.
		public static implicit operator bool(Object o) => !(o is null) && !o.dead;
		public static bool operator ==(Object a, Object b) => a ? ReferenceEquals(a, b) : !b;
		public static bool operator !=(Object a, Object b) => !(a == b);

		public static void Destroy(Object o, float t = 0f)
		{
			if (o)
				Engine.Kill.Add((o, Engine.time + t));
		}

		// Refused, as Unity refuses it, inside trigger callbacks.
		public static void DestroyImmediate(Object o, bool allowDestroyingAssets = false)
		{
			if (Physics.telling)
				Debug.LogError("DestroyImmediate is not allowed in a trigger callback: use Destroy");
			else
				Engine.Destroy(o);
		}

		public static void DontDestroyOnLoad(Object o)
		{
			var g = o as GameObject ?? (o as Component)?.gameObject;
			// A GameObject that has a parent is skipped silently here, while Unity logs a warning
			// that DontDestroyOnLoad only works for root GameObjects.
			if (g && g.transform.parent == null)
				g.keep = true;
		}

		public static T Instantiate<T>(T original) where T : Object => (T)Engine.Clone(original, null);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Engine.Clone(original, (position, rotation));
		public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
		public static Object FindObjectOfType(Type t) => FindObjectsOfType(t).FirstOrDefault();
		public static T[] FindObjectsOfType<T>(bool includeInactive = false) where T : Object => (T[])FindObjectsOfType(typeof(T), includeInactive);

		public static Object[] FindObjectsOfType(Type t, bool includeInactive = false)
		{
			var g = Engine.Objs(includeInactive);
			var l = g.Cast<object>().Concat(g.SelectMany(o => o.cs)).Where(t.IsInstanceOfType).ToArray();
			var a = Array.CreateInstance(t, l.Length);
			l.CopyTo(a, 0);
			return (Object[])a;
		}
	}

	public class Component : Object
	{
		internal GameObject go;
		internal bool awoken, started;

		public GameObject gameObject => go;
		public Transform transform => go.transform;
		public string tag { get => go.tag; set => go.tag = value; }
		public override string name { get => go.name; set => go.name = value; }
		public T GetComponent<T>() => go.GetComponent<T>();
		public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
		internal virtual void Enabled() { }
	}

	public class Behaviour : Component
	{
		bool on = true;

		public bool enabled
		{
			get { return on; }
			set
			{
				if (on == value)
					return;
				on = value;
				if (awoken && go.activeInHierarchy)
					Engine.On(this, value);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { e = routine, o = this };
			Engine.Cos.Add(c);
			Engine.Step(c);
			return c;
		}

		public Coroutine StartCoroutine(string methodName) => StartCoroutine((IEnumerator)Engine.Send(this, methodName));

		public void StopCoroutine(Coroutine routine)
		{
			if (routine != null)
				routine.done = true;
		}

		public void StopAllCoroutines()
		{
			foreach (var c in Engine.Cos)
				if (c.o == this)
					c.done = true;
		}
	}

	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal IEnumerator e;
		internal MonoBehaviour o;
		internal object w;
		internal int f;
		internal double t;
		internal bool done;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float s;

		public WaitForSeconds(float seconds)
		{
			s = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public class SerializeFieldAttribute : Attribute
	{
	}

	public class HideInInspectorAttribute : Attribute
	{
	}

	public class ExecuteInEditModeAttribute : Attribute
	{
	}

	public class HeaderAttribute : Attribute
	{
		/// <summary>
		/// The header text is dropped here, while Unity's HeaderAttribute keeps it in its header
		/// field; TooltipAttribute and RangeAttribute below also drop their arguments, which Unity
		/// keeps as tooltip, min and max.
		/// </summary>
		public HeaderAttribute(string header) { }
	}

	public class TooltipAttribute : Attribute
	{
		public TooltipAttribute(string tooltip) { }
	}

	public class RangeAttribute : Attribute
	{
		public RangeAttribute(float min, float max) { }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponentAttribute : Attribute
	{
		internal Type t;

		public RequireComponentAttribute(Type type)
		{
			t = type;
		}
	}
}
