// Stand-in for the Unity engine's physics: box colliders as world boxes, raycasts, trigger callbacks, gravity on
// rigidbodies and a layer collision matrix. Written from the project's callers.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal Vector3 Center => transform.TransformPoint(center);
		internal Vector3[] Axes { get { var r = transform.rotation; return new[] { r * Vector3.right, r * Vector3.up, r * Vector3.forward }; } }
		internal float[] Half { get { var s = Vector3.Scale(size, transform.lossyScale); return new[] { System.Math.Abs(s.x) / 2, System.Math.Abs(s.y) / 2, System.Math.Abs(s.z) / 2 }; } }
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool useGravity = true;
		public bool isKinematic;
	}

	public struct RaycastHit
	{
		public Collider collider;
		public float distance;
		public Vector3 point;
		public Transform transform => collider ? collider.transform : null;
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();

		internal static void Clear() => touching.Clear();

		// The project's layer collision matrix: trigger pairs on these two layers are never reported.
		public static void IgnoreLayerCollision(int a, int b) { ignored.Add((a, b)); ignored.Add((b, a)); }

		static IEnumerable<BoxCollider> Colliders() => Engine.Behaviours<BoxCollider>().Where(c => c.enabled);

		// The nearest collider that the ray enters, triggers included; never one that holds the origin.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			hit = default;
			var d = direction.normalized;
			float best = float.PositiveInfinity;
			foreach (var c in Colliders().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0))
			{
				var o = origin - c.Center;
				var axes = c.Axes;
				var half = c.Half;
				float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
				bool miss = false;
				for (int i = 0; i < 3 && !miss; i++)
				{
					float e = Vector3.Dot(axes[i], o), f = Vector3.Dot(axes[i], d);
					if (System.Math.Abs(f) > 1e-7f)
					{
						float t1 = (-e - half[i]) / f, t2 = (-e + half[i]) / f;
						tmin = System.Math.Max(tmin, System.Math.Min(t1, t2));
						tmax = System.Math.Min(tmax, System.Math.Max(t1, t2));
					}
					else if (System.Math.Abs(e) > half[i]) miss = true;
				}
				if (miss || tmin > tmax || tmin < -1e-5f || tmin > maxDistance || tmin >= best) continue;
				best = tmin;
				hit = new RaycastHit { collider = c, distance = System.Math.Max(tmin, 0), point = origin + d * System.Math.Max(tmin, 0) };
			}
			return hit.collider != null;
		}

		internal static void Step()
		{
			// Only velocity and gravity move bodies, and no contact response pushes overlapping
			// boxes apart, unlike Unity's physics solver.
			foreach (var rb in Engine.Behaviours<Rigidbody>().Where(r => !r.isKinematic).ToList())
			{
				if (rb.useGravity) rb.velocity += gravity * Time.deltaTime;
				rb.transform.position += rb.velocity * Time.deltaTime;
			}
			var all = Colliders().ToList();
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					BoxCollider a = all[i], b = all[j];
					if ((a.isTrigger || b.isTrigger) && (Body(a) || Body(b)) && !ignored.Contains((a.gameObject.layer, b.gameObject.layer)) && Overlap(a, b))
						now.Add((a, b));
				}
			// Only enter and stay messages are sent; a pair that stops overlapping is dropped from
			// touching with no message, whereas Unity sends OnTriggerExit.
			foreach (var (a, b) in now)
			{
				string message = touching.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter";
				Tell(a, b, message);
				Tell(b, a, message);
			}
			touching.Clear();
			touching.UnionWith(now);
		}

		static bool Body(Collider c)
		{
			for (var t = c.transform; t != null; t = t.parent)
				if (t.gameObject.GetComponent<Rigidbody>() != null) return true;
			return false;
		}

		static void Tell(Collider to, Collider other, string message)
		{
			if (!to || !other) return;
			foreach (var b in to.gameObject.components.OfType<MonoBehaviour>().ToList())
				Engine.Send(b, message, other);
		}

		// Separating axis test; boxes that only touch do not overlap.
		static bool Overlap(BoxCollider a, BoxCollider b)
		{
			var t = b.Center - a.Center;
			Vector3[] A = a.Axes, B = b.Axes;
			float[] ha = a.Half, hb = b.Half;
			var axes = new List<Vector3>(A.Concat(B));
			foreach (var x in A)
				foreach (var y in B)
				{
					var c = Vector3.Cross(x, y);
					if (c.magnitude > 1e-4f) axes.Add(c.normalized);
				}
			foreach (var l in axes)
			{
				float ra = 0, rb = 0;
				for (int i = 0; i < 3; i++)
				{
					ra += ha[i] * System.Math.Abs(Vector3.Dot(A[i], l));
					rb += hb[i] * System.Math.Abs(Vector3.Dot(B[i], l));
				}
				if (System.Math.Abs(Vector3.Dot(t, l)) >= ra + rb - 1e-3f) return false;
			}
			return true;
		}
	}
}
