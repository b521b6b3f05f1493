// Stand-in for the engine's 2D physics (UnityEngine): bodies under gravity, circle/box overlap callbacks, no collision response.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float gravityScale = 1f;
		public float drag;   // linear drag: slows the body, so a fall reaches a top speed
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 offset;
		public Rigidbody2D attachedRigidbody {
			get {
				for (var t = transform; t != null; t = t.parent) {
					var rb = t.gameObject.GetComponent<Rigidbody2D> ();
					if (rb != null)
						return rb;
				}
				return null;
			}
		}
		internal Vector2 Center => transform.TransformPoint (offset);
		internal Vector2 Scale { get { var s = transform.lossyScale; return new Vector2 (Math.Abs (s.x), Math.Abs (s.y)); } }
		// the point of this shape nearest to p
		internal virtual Vector2 Closest (Vector2 p) => Center;
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
		internal float WorldRadius => radius * Math.Max (Scale.x, Scale.y);
		internal override Vector2 Closest (Vector2 p)
		{
			var d = p - Center;
			float m = d.magnitude;
			return m <= WorldRadius ? p : Center + d / m * WorldRadius;
		}
	}

	// axis-aligned (rotation is ignored)
	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;
		internal Vector2 Half => new Vector2 (size.x * Scale.x / 2f, size.y * Scale.y / 2f);
		internal override Vector2 Closest (Vector2 p)
		{
			Vector2 c = Center, h = Half;
			return new Vector2 (Mathf.Clamp (p.x, c.x - h.x, c.x + h.x), Mathf.Clamp (p.y, c.y - h.y, c.y + h.y));
		}
	}

	public struct ContactPoint2D
	{
		public Vector2 point;
		public Vector2 normal;
	}

	// what OnCollisionEnter2D receives: the other object, as seen from the receiver
	public class Collision2D
	{
		public Collider2D collider { get; internal set; }
		public GameObject gameObject => collider.gameObject;
		public ContactPoint2D[] contacts { get; internal set; }
	}

	public static class Physics2D
	{
		public static Vector2 gravity = new Vector2 (0f, -9.81f);
		static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)> ();

		internal static void Reset () => touching.Clear ();

		// one step: bodies move, then pairs that start to overlap get their callbacks
		internal static void Simulate (float dt)
		{
			var objects = Host.Walk (false);
			var colliders = new List<Collider2D> ();
			foreach (var g in objects)
				foreach (var c in g.components) {
					if (c is Rigidbody2D rb && !rb.destroyed)
						Move (rb, dt);
					else if (c is Collider2D col && col.enabled && !col.destroyed)
						colliders.Add (col);
				}
			var now = new HashSet<(Collider2D, Collider2D)> ();
			var started = new List<(Collider2D, Collider2D)> ();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++) {
					Collider2D a = colliders[i], b = colliders[j];
					if (a.GetInstanceID () > b.GetInstanceID ())
						(a, b) = (b, a);
					if (ReferenceEquals (a.gameObject, b.gameObject) || !Overlap (a, b))
						continue;
					// Pairs where neither collider has a Rigidbody2D still get callbacks here.
					// Unity sends trigger and collision messages only when at least one of the two
					// has a body.
					var rb = a.attachedRigidbody;
					if (rb != null && ReferenceEquals (rb, b.attachedRigidbody))
						continue;
					now.Add ((a, b));
					if (!touching.Contains ((a, b)))
						started.Add ((a, b));
				}
			// Pairs that stop overlapping are simply dropped from the set, so no OnTriggerExit2D,
			// OnCollisionExit2D or Stay messages are ever sent, unlike Unity.
			touching = now;
			foreach (var (a, b) in started)
				Notify (a, b);
		}

		static void Move (Rigidbody2D rb, float dt)
		{
			rb.velocity += gravity * rb.gravityScale * dt;
			rb.velocity *= 1f / (1f + dt * rb.drag);
			rb.transform.position += (Vector3)(rb.velocity * dt);
		}

		static bool Overlap (Collider2D a, Collider2D b)
		{
			if (a is CircleCollider2D ca && b is CircleCollider2D cb) {
				float r = ca.WorldRadius + cb.WorldRadius;
				return (ca.Center - cb.Center).sqrMagnitude < r * r;
			}
			if (a is BoxCollider2D ba && b is BoxCollider2D bb) {
				Vector2 d = ba.Center - bb.Center, h = ba.Half + bb.Half;
				return Math.Abs (d.x) < h.x && Math.Abs (d.y) < h.y;
			}
			var circle = a as CircleCollider2D ?? b as CircleCollider2D;
			var box = a as BoxCollider2D ?? b as BoxCollider2D;
			if (circle == null || box == null)
				return false;
			return (box.Closest (circle.Center) - circle.Center).sqrMagnitude < circle.WorldRadius * circle.WorldRadius;
		}

		static void Notify (Collider2D a, Collider2D b)
		{
			if (a.isTrigger || b.isTrigger) {
				Host.SendAll (a.gameObject, "OnTriggerEnter2D", b);
				Host.SendAll (b.gameObject, "OnTriggerEnter2D", a);
				return;
			}
			Vector2 point = (a.Closest (b.Center) + b.Closest (a.Center)) / 2f;
			Host.SendAll (a.gameObject, "OnCollisionEnter2D", Hit (b, a, point));
			Host.SendAll (b.gameObject, "OnCollisionEnter2D", Hit (a, b, point));
		}

		static Collision2D Hit (Collider2D other, Collider2D self, Vector2 point)
		{
			var normal = (self.Center - other.Center).normalized;
			return new Collision2D { collider = other, contacts = new[] { new ContactPoint2D { point = point, normal = normal } } };
		}
	}
}
