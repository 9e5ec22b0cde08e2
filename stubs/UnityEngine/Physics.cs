// Stand-in for the Unity engine: plain bounds-based physics, triggers and terrain.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Behaviour
	{
		internal Vector3 c, s = Vector3.one;

		public bool isTrigger;
		public Bounds bounds => Physics.Box(transform, c, s);

		public Rigidbody attachedRigidbody
		{
			get
			{
				for (var t = transform; t != null; t = t.parent)
					if (t.GetComponent<Rigidbody>() is Rigidbody r)
						return r;
				return null;
			}
		}

		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) => Physics.Cast(new[] { this }, ray, out hitInfo, maxDistance);
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get => c; set => c = value; }
		public Vector3 size { get => s; set => s = value; }
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public bool isKinematic;
	}

	public static class Physics
	{
		internal static HashSet<(Collider, Collider)> over = new HashSet<(Collider, Collider)>();
		internal static bool telling;

		// World bounds of a box of size s at c in t's space.
		internal static Bounds Box(Transform t, Vector3 c, Vector3 s)
		{
			var r = t.rotation;
			var h = Vector3.Scale(t.lossyScale, s) * 0.5f;
			var e = new Vector3();
			foreach (var a in new[] { r * new Vector3(h.x, 0, 0), r * new Vector3(0, h.y, 0), r * new Vector3(0, 0, h.z) })
				e += new Vector3(Math.Abs(a.x), Math.Abs(a.y), Math.Abs(a.z));
			return new Bounds(t.TransformPoint(c), e * 2);
		}

		static Collider[] All() => Engine.Live<Collider>().Where(c => c.enabled).ToArray();

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) => Raycast(new Ray(origin, direction), out hitInfo);
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity) => Cast(All(), ray, out hitInfo, maxDistance);

		// The nearest box the ray enters from outside.
		internal static bool Cast(Collider[] cs, Ray ray, out RaycastHit hit, float max)
		{
			hit = default;
			float best = max;
			foreach (var c in cs)
			{
				Bounds b = c.bounds;
				float t0 = 0, t1 = best;
				var n = new Vector3();
				int i = 0;
				for (; i < 3; i++)
				{
					float o = ray.origin[i], d = ray.direction[i], lo = b.min[i], hi = b.max[i];
					if (Math.Abs(d) < 1e-9f)
					{
						if (o < lo || o > hi)
							break;
						continue;
					}
					float a = (lo - o) / d, z = (hi - o) / d;
					if (a > z)
						(a, z) = (z, a);
					if (a > t0)
					{
						t0 = a;
						n = new Vector3();
						n[i] = -Math.Sign(d);
					}
					t1 = Math.Min(t1, z);
					if (t0 > t1)
						break;
				}
				if (i == 3 && t0 > 0)
				{
					best = t0;
					hit = new RaycastHit { point = ray.GetPoint(t0), normal = n, distance = t0, collider = c };
				}
			}
			return hit.collider != null;
		}

		/// <summary>
		/// The sphere is tested against each collider's world-aligned bounds, so a rotated box
		/// reaches further than it would in Unity, which tests the box's own shape.
		/// </summary>
		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			return All().Where(c =>
			{
				var b = c.bounds;
				var p = new Vector3(Mathf.Clamp(position.x, b.min.x, b.max.x), Mathf.Clamp(position.y, b.min.y, b.max.y), Mathf.Clamp(position.z, b.min.z, b.max.z));
				return (p - position).sqrMagnitude <= radius * radius;
			}).ToArray();
		}

		// Moves bodies by their velocity, then sends trigger messages for overlaps of a trigger and another collider.
		internal static void Step()
		{
			// Only velocity moves a body here: unlike Unity, no gravity, mass, drag or
			// angularVelocity is applied, and colliders never push bodies apart.
			foreach (var r in Engine.Live<Rigidbody>())
				if (!r.isKinematic)
					r.transform.position += r.velocity * Time.deltaTime;
			var cs = All();
			var bs = cs.Select(c => c.bounds).ToArray();
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < cs.Length; i++)
				for (int j = 0; j < cs.Length && cs[i].isTrigger; j++)
				{
					Collider a = cs[Math.Min(i, j)], b = cs[Math.Max(i, j)];
					if ((j > i || !cs[j].isTrigger) && a.gameObject != b.gameObject && bs[i].Intersects(bs[j]))
					{
						Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
						if ((ra || rb) && ra != rb)
							now.Add((a, b));
					}
				}
			foreach (var p in now)
				Tell(p, over.Contains(p) ? "OnTriggerStay" : "OnTriggerEnter");
			foreach (var p in over)
				if (!now.Contains(p) && p.Item1 && p.Item2)
					Tell(p, "OnTriggerExit");
			over = now;
		}

		static void Tell((Collider, Collider) p, string n)
		{
			telling = true;
			foreach (var (a, b) in new[] { p, (p.Item2, p.Item1) })
			{
				var r = a.attachedRigidbody;
				foreach (var g in new[] { a.gameObject, r && r.gameObject != a.gameObject ? r.gameObject : null })
					if (g)
						foreach (var m in g.GetComponents<MonoBehaviour>())
							Engine.Send(m, n, b);
			}
			telling = false;
		}
	}

	public class TerrainData : Object
	{
		float[,] h = new float[33, 33];

		public Vector3 size = new Vector3(1000, 600, 1000);
		public int heightmapResolution { get => h.GetLength(0); set => h = new float[value, value]; }
		public int heightmapWidth => h.GetLength(1);
		public int heightmapHeight => h.GetLength(0);

		// Indexed [y, x], as Unity's are.
		public float[,] GetHeights(int xBase, int yBase, int width, int height)
		{
			var r = new float[height, width];
			for (int y = 0; y < height; y++)
				for (int x = 0; x < width; x++)
					r[y, x] = h[yBase + y, xBase + x];
			return r;
		}

		public void SetHeights(int xBase, int yBase, float[,] heights)
		{
			for (int y = 0; y < heights.GetLength(0); y++)
				for (int x = 0; x < heights.GetLength(1); x++)
					h[yBase + y, xBase + x] = heights[y, x];
		}

		internal float At(float u, float v)
		{
			u = Mathf.Clamp01(u) * (heightmapWidth - 1);
			v = Mathf.Clamp01(v) * (heightmapHeight - 1);
			int x = (int)u, y = (int)v, x1 = Math.Min(x + 1, heightmapWidth - 1), y1 = Math.Min(y + 1, heightmapHeight - 1);
			u -= x;
			v -= y;
			return (h[y, x] * (1 - u) + h[y, x1] * u) * (1 - v) + (h[y1, x] * (1 - u) + h[y1, x1] * u) * v;
		}
	}

	public class Terrain : Behaviour
	{
		public TerrainData terrainData;

		// The height below a world position, relative to the terrain's position.
		public float SampleHeight(Vector3 worldPosition)
		{
			var l = worldPosition - transform.position;
			return terrainData.At(l.x / terrainData.size.x, l.z / terrainData.size.z) * terrainData.size.y;
		}
	}
}
