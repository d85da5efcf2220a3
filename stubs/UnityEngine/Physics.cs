// Stand-in for the Unity engine's physics, not Unity's code: axis-aligned box colliders and raycasts;
// Host.cs sends OnTriggerEnter. Written from how src/ calls them.
namespace UnityEngine
{
	public struct Bounds
	{
		public Vector3 min, max;

		internal bool Contains(Vector3 p) =>
			min.x <= p.x && p.x <= max.x && min.y <= p.y && p.y <= max.y && min.z <= p.z && p.z <= max.z;

		internal bool Intersects(Bounds o) =>
			min.x < o.max.x && o.min.x < max.x && min.y < o.max.y && o.min.y < max.y && min.z < o.max.z && o.min.z < max.z;
	}

	public abstract class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public abstract Bounds bounds { get; }
	}

	/// <summary>A box of the given size around the object's position.</summary>
	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		public override Bounds bounds => new Bounds { min = transform.position - size / 2, max = transform.position + size / 2 };
	}

	public struct Ray
	{
		public Vector3 origin, direction;

		public Ray(Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
			this.direction = direction.normalized;
		}
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point, normal;
	}

	public static class Physics
	{
		/// <summary>The nearest collider that the ray enters, trigger colliders and those holding the
		/// ray's origin left out.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
		{
			hit = default;
			float nearest = maxDistance;
			foreach (Collider collider in Host.Colliders())
			{
				Bounds box = collider.bounds;
				if (collider.isTrigger || box.Contains(ray.origin)) continue;
				float enter = 0, exit = float.MaxValue;
				int axis = -1;
				for (int i = 0; i < 3; i++)
				{
					float from = ray.origin[i], step = ray.direction[i];
					if (step == 0)
					{
						if (from < box.min[i] || from > box.max[i]) exit = -1;
						continue;
					}
					float near = System.Math.Min((box.min[i] - from) / step, (box.max[i] - from) / step);
					float far = System.Math.Max((box.min[i] - from) / step, (box.max[i] - from) / step);
					if (near > enter)
					{
						enter = near;
						axis = i;
					}
					exit = System.Math.Min(exit, far);
				}
				if (axis < 0 || enter > exit || enter > nearest) continue;
				float side = -System.Math.Sign(ray.direction[axis]);
				nearest = enter;
				hit = new RaycastHit
				{
					collider = collider,
					point = ray.origin + ray.direction * enter,
					normal = new Vector3(axis == 0 ? side : 0, axis == 1 ? side : 0, axis == 2 ? side : 0),
				};
			}
			return hit.collider != null;
		}
	}
}
