// Stand-in for the game engine's 2D physics (UnityEngine): bodies move by their velocity each step,
// colliders are circles or boxes scaled with their object, and overlaps that begin send OnTriggerEnter2D.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Rigidbody2D : Component
	{
		internal bool sleeping;

		public Vector2 velocity;
		public float gravityScale = 1f;
		public float drag;
		public float mass = 1f;

		public void AddForce(Vector2 force)
		{
			velocity += force * (Time.fixedDeltaTime / mass);
			sleeping = false;
		}

		public void Sleep() { sleeping = true; }
		public void WakeUp() { sleeping = false; }
	}

	public class Collider2D : Behaviour
	{
		private static int counter;
		internal readonly int id = ++counter;

		// Centre and half extents in the world; a circle reports its radius in both.
		internal virtual Vector2 HalfSize { get { Vector3 s = transform.lossyScale; return new Vector2(Math.Abs(s.x) * 0.5f, Math.Abs(s.y) * 0.5f); } }
		internal virtual bool IsCircle { get { return false; } }
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;

		internal override bool IsCircle { get { return true; } }

		internal override Vector2 HalfSize
		{
			get
			{
				Vector3 s = transform.lossyScale;
				float r = radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
				return new Vector2(r, r);
			}
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1f, 1f);

		internal override Vector2 HalfSize
		{
			get { Vector3 s = transform.lossyScale; return new Vector2(Math.Abs(s.x * size.x) * 0.5f, Math.Abs(s.y * size.y) * 0.5f); }
		}
	}

	/// <summary>Taken as its bounding box.</summary>
	public class PolygonCollider2D : BoxCollider2D { }

	public static class Physics2D
	{
		public static Vector2 gravity = new Vector2(0f, -9.81f);

		private static readonly HashSet<long> ignored = new HashSet<long>();
		private static HashSet<long> touching = new HashSet<long>();

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
		{
			long key = LayerKey(layer1, layer2);
			if (ignore)
				ignored.Add(key);
			else
				ignored.Remove(key);
		}

		public static bool GetIgnoreLayerCollision(int layer1, int layer2) { return ignored.Contains(LayerKey(layer1, layer2)); }

		private static long LayerKey(int a, int b) { return ((long)Math.Min(a, b) << 32) | (uint)Math.Max(a, b); }

		internal static void Reset()
		{
			ignored.Clear();
			touching.Clear();
		}

		internal static void Step(float dt)
		{
			List<Rigidbody2D> bodies = Headless.Host.Live<Rigidbody2D>();
			foreach (Rigidbody2D rb in bodies)
			{
				if (rb.sleeping)
					continue;
				rb.velocity += gravity * (rb.gravityScale * dt);
				rb.velocity = rb.velocity * (1f / (1f + rb.drag * dt));
				rb.transform.position = rb.transform.position + (Vector3)(rb.velocity * dt);
			}

			// Any two overlapping enabled colliders on different objects raise OnTriggerEnter2D
			// here, with no isTrigger check and no pushing apart. Unity sends trigger messages
			// only when one of the colliders is a trigger, and otherwise resolves the contact.
			List<Collider2D> colliders = Headless.Host.Live<Collider2D>().FindAll(c => c.enabled);
			HashSet<long> now = new HashSet<long>();
			List<Collider2D[]> entered = new List<Collider2D[]>();
			foreach (Rigidbody2D rb in bodies)
			{
				foreach (Collider2D a in colliders)
				{
					if (a.gameObject != rb.gameObject)
						continue;
					foreach (Collider2D b in colliders)
					{
						if (b.gameObject == a.gameObject || GetIgnoreLayerCollision(a.gameObject.layer, b.gameObject.layer) || !Overlap(a, b))
							continue;
						long key = ((long)Math.Min(a.id, b.id) << 32) | (uint)Math.Max(a.id, b.id);
						if (now.Add(key) && !touching.Contains(key))
							entered.Add(new Collider2D[] { a, b });
					}
				}
			}
			touching = now;
			foreach (Collider2D[] pair in entered)
			{
				Headless.Host.Notify(pair[1].gameObject, "OnTriggerEnter2D", pair[0]);
				Headless.Host.Notify(pair[0].gameObject, "OnTriggerEnter2D", pair[1]);
			}
		}

		private static bool Overlap(Collider2D a, Collider2D b)
		{
			Vector2 pa = a.transform.position, pb = b.transform.position;
			Vector2 ha = a.HalfSize, hb = b.HalfSize;
			if (a.IsCircle && b.IsCircle)
			{
				float dx = pa.x - pb.x, dy = pa.y - pb.y;
				return dx * dx + dy * dy <= (ha.x + hb.x) * (ha.x + hb.x);
			}
			if (a.IsCircle || b.IsCircle)
			{
				Vector2 c = a.IsCircle ? pa : pb, p = a.IsCircle ? pb : pa, h = a.IsCircle ? hb : ha;
				float r = a.IsCircle ? ha.x : hb.x;
				float nx = Math.Max(p.x - h.x, Math.Min(c.x, p.x + h.x)) - c.x;
				float ny = Math.Max(p.y - h.y, Math.Min(c.y, p.y + h.y)) - c.y;
				return nx * nx + ny * ny <= r * r;
			}
			// Boxes are compared axis-aligned from position and scale alone, ignoring rotation and
			// collider offset, which Unity takes into account.
			return Math.Abs(pa.x - pb.x) <= ha.x + hb.x && Math.Abs(pa.y - pb.y) <= ha.y + hb.y;
		}
	}
}
