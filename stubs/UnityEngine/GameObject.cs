// Stand-in for the Unity engine: game objects and the transform hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal List<Component> cs = new List<Component>();
		internal bool on = true, keep, asset;

		public string tag = "Untagged";
		public Transform transform { get; }

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { go = this, awoken = true };
			cs.Add(transform);
			Engine.All.Add(this);
		}

		internal bool IsAsset => transform.root.go.asset;
		public bool activeSelf => on;
		public bool activeInHierarchy => on && (transform.parent == null || transform.parent.go.activeInHierarchy);
		public void SetActive(bool value) => Engine.SetActive(this, value);
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type t) => Engine.Add(this, t);
		public Component GetComponent(Type t) => cs.FirstOrDefault(t.IsInstanceOfType);
		public T GetComponent<T>() => cs.OfType<T>().FirstOrDefault();
		public T[] GetComponents<T>() => cs.OfType<T>().ToArray();
		public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			return Engine.Tree(this).Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.cs.OfType<T>()).ToArray();
		}

		// By name, or by a path such as "Parent/Child"; active scene objects only.
		public static GameObject Find(string name)
		{
			var s = name.Split('/');
			return Engine.Objs().FirstOrDefault(g =>
			{
				var t = g.transform;
				for (int i = s.Length - 1; i >= 0; i--, t = t.parent)
				{
					if (i == 0 && s[0] == "")
						return t == null;
					if (t == null || t.name != s[i])
						return false;
				}
				return true;
			});
		}

		public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
		/// <summary>
		/// A tag that is not defined gives an empty array here, and null from
		/// FindGameObjectWithTag, unlike Unity, which throws for a tag missing from the tag
		/// manager.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.Objs().Where(g => g.tag == tag).ToArray();
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform p;
		internal List<Transform> kids = new List<Transform>();

		public Vector3 localPosition, localScale = Vector3.one;
		public Quaternion localRotation = Quaternion.identity;

		internal Transform()
		{
		}

		public Transform parent { get => p; set => SetParent(value); }
		public Transform root => p == null ? this : p.root;
		public Vector3 lossyScale => p == null ? localScale : Vector3.Scale(p.lossyScale, localScale);
		public Vector3 forward => rotation * Vector3.forward;
		public Vector3 up => rotation * Vector3.up;
		public int childCount => kids.Count;
		public Transform GetChild(int i) => kids[i];
		/// <summary>
		/// Enumerates a copy of the children, so reparenting them during a foreach skips none,
		/// while Unity walks the live children by index, where moving one out mid-loop skips the
		/// next.
		/// </summary>
		public IEnumerator GetEnumerator() => kids.ToList().GetEnumerator();

		public Vector3 position
		{
			get { return p == null ? localPosition : p.TransformPoint(localPosition); }
			set { localPosition = p == null ? value : p.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return p == null ? localRotation : p.rotation * localRotation; }
			set { localRotation = p == null ? value : Quaternion.Inverse(p.rotation) * value; }
		}

		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 TransformPoint(Vector3 v) => position + rotation * Vector3.Scale(lossyScale, v);

		public Vector3 InverseTransformPoint(Vector3 v)
		{
			Vector3 l = Quaternion.Inverse(rotation) * (v - position), s = lossyScale;
			return new Vector3(l.x / s.x, l.y / s.y, l.z / s.z);
		}

		// Keeps the world position, rotation and scale, as Unity does.
		public void SetParent(Transform parent, bool worldPositionStays = true)
		{
			Vector3 wp = position, ws = lossyScale;
			var wr = rotation;
			p?.kids.Remove(this);
			p = parent;
			p?.kids.Add(this);
			if (!worldPositionStays)
				return;
			position = wp;
			rotation = wr;
			var s = p == null ? Vector3.one : p.lossyScale;
			localScale = new Vector3(ws.x / s.x, ws.y / s.y, ws.z / s.z);
		}

		public void Rotate(float x, float y, float z) => localRotation = localRotation * Quaternion.Euler(x, y, z);
		public void LookAt(Transform target) => LookAt(target.position);
		public void LookAt(Vector3 point) => rotation = Quaternion.LookRotation(point - position, Vector3.up);
		public Transform FindChild(string name) => Find(name);

		public Transform Find(string name)
		{
			var t = this;
			foreach (var s in name.Split('/'))
				if ((t = t.kids.FirstOrDefault(k => k.name == s)) == null)
					return null;
			return t;
		}
	}
}
