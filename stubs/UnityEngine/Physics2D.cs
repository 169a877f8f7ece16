// Stand-in for Unity's 2D physics: box colliders, raycasts and OnCollisionStay2D for overlapping boxes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider2D : Component
	{
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);
		public Vector2 offset;

		/// <summary>
		/// The box ignores rotation and stays axis-aligned, unlike Unity.
		/// </summary>
		internal Rect box
		{
			get
			{
				Vector3 scale = transform.lossyScale, centre = transform.position;
				float w = Math.Abs(size.x * scale.x), h = Math.Abs(size.y * scale.y);
				return new Rect(centre.x + offset.x * scale.x - w / 2, centre.y + offset.y * scale.y - h / 2, w, h);
			}
		}
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public class Collision2D
	{
		public Collider2D collider;
		public GameObject gameObject { get { return collider.gameObject; } }
	}

	public static class Physics2D
	{
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity)
		{
			RaycastHit2D[] hits = RaycastAll(origin, direction, distance);
			return hits.Length > 0 ? hits[0] : new RaycastHit2D();
		}

		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity)
		{
			float length = (float)Math.Sqrt(direction.x * direction.x + direction.y * direction.y);
			List<KeyValuePair<float, BoxCollider2D>> met = new List<KeyValuePair<float, BoxCollider2D>>();
			List<BoxCollider2D> all = Boxes();
			Rect[] at = rects;
			for (int i = 0; i < all.Count; i++)
			{
				BoxCollider2D c = all[i];
				Rect r = at[i];
				float near = 0, far = length == 0 ? 0 : distance;
				if (!Slab(origin.x, length == 0 ? 0 : direction.x / length, r.x, r.x + r.width, ref near, ref far)) continue;
				if (!Slab(origin.y, length == 0 ? 0 : direction.y / length, r.y, r.y + r.height, ref near, ref far)) continue;
				met.Add(new KeyValuePair<float, BoxCollider2D>(near, c));
			}
			// Hits with the same entry distance are ordered by lower z, then by the most recently
			// created object.
			met.Sort((a, b) => a.Key != b.Key ? a.Key.CompareTo(b.Key)
				: a.Value.transform.position.z != b.Value.transform.position.z ? a.Value.transform.position.z.CompareTo(b.Value.transform.position.z)
				: b.Value.gameObject.id.CompareTo(a.Value.gameObject.id));
			return met.ConvertAll(m => new RaycastHit2D { collider = m.Value }).ToArray();
		}

		static bool Slab(float start, float step, float min, float max, ref float near, ref float far)
		{
			if (step == 0) return start >= min && start <= max;
			float t1 = (min - start) / step, t2 = (max - start) / step;
			near = Math.Max(near, Math.Min(t1, t2));
			far = Math.Min(far, Math.Max(t1, t2));
			return near <= far;
		}

		static int seen = -1, seenMoves = -1;
		static List<BoxCollider2D> boxes;
		static Rect[] rects;

		static List<BoxCollider2D> Boxes()
		{
			if (seen == Host.version && seenMoves == Host.moves) return boxes;
			seen = Host.version;
			seenMoves = Host.moves;
			boxes = new List<BoxCollider2D>();
			foreach (GameObject g in Host.Objects())
				foreach (Component c in g.components)
					if (c is BoxCollider2D && !c.destroyed) boxes.Add((BoxCollider2D)c);
			rects = boxes.ConvertAll(b => b.box).ToArray();
			return boxes;
		}

		/// <summary>
		/// OnCollisionStay2D fires for every pair of overlapping boxes, whereas Unity needs a
		/// Rigidbody2D and skips triggers. Boxes that only touch edges do not count.
		/// </summary>
		internal static void Collide()
		{
			List<BoxCollider2D> all = Boxes();
			Rect[] at = rects;
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					Rect a = at[i], b = at[j];
					if (a.x >= b.x + b.width || b.x >= a.x + a.width || a.y >= b.y + b.height || b.y >= a.y + a.height) continue;
					Stay(all[i], all[j]);
					Stay(all[j], all[i]);
				}
		}

		static void Stay(BoxCollider2D self, BoxCollider2D other)
		{
			if (self.destroyed || !self.gameObject.live) return;
			foreach (Component c in self.gameObject.components.ToArray())
				if (c is MonoBehaviour && !c.destroyed) Host.Call((MonoBehaviour)c, "OnCollisionStay2D", new Collision2D { collider = other });
		}
	}
}
