// Stand-in for the Unity engine (no Unity here): plain 2D physics. Box and circle colliders with world bounds,
// point/ray/circle queries, trigger messages, and rigidbodies moved by velocity and gravity each fixed step.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Imitates Unity's 2D physics. Each fixed step, Simulate moves every awake, non-kinematic body
	/// by gravity and velocity, and undoes a move into a solid collider. It then compares the
	/// overlapping trigger pairs with the previous step's set to send enter, stay and exit
	/// messages.
	/// </summary>
	public enum ForceMode2D { Force, Impulse }

	public abstract class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 offset;
		public Vector2 center { get { return offset; } set { offset = value; } }
		public Bounds bounds { get { return new Bounds(WorldCenter, Extents * 2f); } }
		public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }
		internal Vector2 WorldCenter { get { return transform.TransformPoint(offset); } }
		internal abstract Vector2 Extents { get; }
		internal abstract bool Contains(Vector2 p);
		internal bool Live { get { return !destroyed && enabled && gameObject.activeInHierarchy && !gameObject.isAsset; } }
		public bool OverlapPoint(Vector2 p) { return Contains(p); }
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;
		internal override Vector2 Extents { get { Vector3 s = transform.lossyScale; return new Vector2(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y)) / 2f; } }
		internal override bool Contains(Vector2 p)
		{
			Vector2 local = transform.InverseTransformPoint(p);
			return Mathf.Abs(local.x - offset.x) <= size.x / 2f && Mathf.Abs(local.y - offset.y) <= size.y / 2f;
		}
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
		internal float WorldRadius { get { Vector3 s = transform.lossyScale; return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y)); } }
		internal override Vector2 Extents { get { return new Vector2(WorldRadius, WorldRadius); } }
		internal override bool Contains(Vector2 p) { return (p - WorldCenter).magnitude <= WorldRadius; }
	}

	/// <summary>Its points are not used: the box around them counts.</summary>
	public class PolygonCollider2D : BoxCollider2D { }

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float gravityScale = 1f;
		public bool isKinematic;
		internal bool sleeping;
		/// <summary>A sleeping body stands still (velocity zeroed) until woken or pushed.</summary>
		public void Sleep() { sleeping = true; velocity = Vector2.zero; }
		public void WakeUp() { sleeping = false; }
		public void AddForce(Vector2 force) { AddForce(force, ForceMode2D.Force); }
		/// <summary>
		/// This stub ignores mass, unlike Unity, which divides both a force and an impulse by the
		/// body's mass.
		/// </summary>
		public void AddForce(Vector2 force, ForceMode2D mode)
		{
			sleeping = false;
			velocity += mode == ForceMode2D.Impulse ? force : force * Time.fixedDeltaTime;
		}
	}

	public class SpringJoint2D : Behaviour
	{
		public Rigidbody2D connectedBody;
	}

	public struct RaycastHit2D
	{
		public Collider2D collider { get; internal set; }
		public Vector2 point { get; internal set; }
		public float distance { get; internal set; }
	}

	public static class Physics2D
	{
		public static Vector2 gravity = new Vector2(0f, -9.81f);
		private static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

		internal static void Reset() { touching = new HashSet<(Collider2D, Collider2D)>(); }

		private static IEnumerable<Collider2D> All(int layerMask)
		{
			return Player.Live().Where(g => g.activeInHierarchy && (layerMask & (1 << g.layer)) != 0)
				.SelectMany(g => g.GetComponents<Collider2D>()).Where(c => c.Live);
		}
		public static Collider2D[] OverlapPointAll(Vector2 point, int layerMask = -5) { return All(layerMask).Where(c => c.Contains(point)).ToArray(); }
		public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = -5)
		{
			return All(layerMask).Where(c => Distance(c, point) <= radius).ToArray();
		}
		private static float Distance(Collider2D c, Vector2 p)
		{
			if (c is CircleCollider2D circle) return Mathf.Max(0f, (p - circle.WorldCenter).magnitude - circle.WorldRadius);
			Vector2 center = c.WorldCenter, e = c.Extents;
			float dx = Mathf.Max(0f, Mathf.Abs(p.x - center.x) - e.x), dy = Mathf.Max(0f, Mathf.Abs(p.y - center.y) - e.y);
			return new Vector2(dx, dy).magnitude;
		}

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = -5)
		{
			return RaycastAll(origin, direction, distance, layerMask).FirstOrDefault();
		}
		/// <summary>Hits in order of distance; a zero direction tests the origin point only.</summary>
		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = -5)
		{
			var hits = new List<RaycastHit2D>();
			Vector2 dir = direction.sqrMagnitude > 0f ? direction.normalized : Vector2.zero;
			// The ray is sampled at points 0.02 apart for at most 1000 units, unlike Unity, which
			// computes the exact entry point, so thin colliders can be missed.
			float length = dir == Vector2.zero ? 0f : Mathf.Min(distance, 1000f);
			foreach (var c in All(layerMask))
			{
				float? t = Enter(c, origin, dir, length);
				if (t.HasValue) hits.Add(new RaycastHit2D { collider = c, distance = t.Value, point = origin + dir * t.Value });
			}
			return hits.OrderBy(h => h.distance).ToArray();
		}
		private static float? Enter(Collider2D c, Vector2 origin, Vector2 dir, float length)
		{
			if (c.Contains(origin)) return 0f;
			if (length <= 0f) return null;
			int steps = Mathf.Max(1, Mathf.CeilToInt(length / 0.02f));
			for (int i = 1; i <= steps; i++)
			{
				float t = length * i / steps;
				if (c.Contains(origin + dir * t)) return t;
			}
			return null;
		}

		private static bool Overlap(Collider2D a, Collider2D b)
		{
			if (a is CircleCollider2D ca && b is CircleCollider2D cb) return (ca.WorldCenter - cb.WorldCenter).magnitude <= ca.WorldRadius + cb.WorldRadius;
			if (a is CircleCollider2D) return Distance(b, a.WorldCenter) <= ((CircleCollider2D)a).WorldRadius;
			if (b is CircleCollider2D) return Distance(a, b.WorldCenter) <= ((CircleCollider2D)b).WorldRadius;
			Vector2 d = a.WorldCenter - b.WorldCenter, e = a.Extents + b.Extents;
			return Mathf.Abs(d.x) <= e.x && Mathf.Abs(d.y) <= e.y;
		}

		/// <summary>One fixed step: bodies move, a dynamic body stops against a solid collider, then trigger messages go out.</summary>
		internal static void Simulate()
		{
			var colliders = All(-1).ToList();
			foreach (var body in Player.Live().Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Rigidbody2D>()).Where(b => b != null).ToList())
			{
				if (body.isKinematic || body.sleeping) continue;
				body.velocity += gravity * body.gravityScale * Time.fixedDeltaTime;
				Vector3 before = body.transform.position;
				body.transform.position = before + (Vector3)(body.velocity * Time.fixedDeltaTime);
				var own = colliders.Where(c => c.attachedRigidbody == body && !c.isTrigger).ToList();
				foreach (var other in colliders)
				{
					if (other.isTrigger || other.attachedRigidbody != null || own.Contains(other)) continue;
					if (own.Any(c => Overlap(c, other)) && !own.Any(c => WasOverlapping(c, other, before, body.transform)))
					{
						// A blocked body only returns to its last position and stops, and no
						// collision message is sent, unlike Unity, which sends OnCollisionEnter2D.
						body.transform.position = before;
						body.velocity = Vector2.zero;
						break;
					}
				}
			}
			var now = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
				{
					var a = colliders[i]; var b = colliders[j];
					if (a.attachedRigidbody == null && b.attachedRigidbody == null) continue;
					if (a.attachedRigidbody == b.attachedRigidbody) continue;
					if ((a.isTrigger || b.isTrigger) && Overlap(a, b)) now.Add((a, b));
				}
			foreach (var pair in now) Notify(pair, touching.Contains(pair) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
			foreach (var pair in touching.Where(p => !now.Contains(p)).ToList())
				if (pair.Item1 && pair.Item2) Notify(pair, "OnTriggerExit2D");
			touching = now;
		}
		private static bool WasOverlapping(Collider2D own, Collider2D other, Vector3 before, Transform t)
		{
			Vector3 now = t.position;
			t.position = before;
			bool was = Overlap(own, other);
			t.position = now;
			return was;
		}
		private static void Notify((Collider2D, Collider2D) pair, string message)
		{
			Send(pair.Item1, pair.Item2, message);
			Send(pair.Item2, pair.Item1, message);
		}
		private static void Send(Collider2D to, Collider2D other, string message)
		{
			if (!to || !other) return;
			var targets = new List<GameObject> { to.gameObject };
			var body = to.attachedRigidbody;
			if (body != null && body.gameObject != to.gameObject) targets.Add(body.gameObject);
			foreach (var go in targets)
				foreach (var mb in go.GetComponents<MonoBehaviour>())
					if (mb.enabled && !mb.destroyed) Messages.Send(mb, message, other, false);
		}
	}
}
