// Stand-in for Unity 4's UnityEngine.Physics (the engine can't be had here): plain motion of bodies each
// fixed step, and overlap and ray queries against the colliders' boxes. No collision detection.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

		static IEnumerable<Collider> Colliders()
		{
			foreach (GameObject go in Engine.SceneObjects())
				foreach (Component c in go.m_Components.ToArray())
					if (c is Collider && !c.m_Destroyed) yield return (Collider)c;
		}

		// Colliders whose bounds touch the sphere.
		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			List<Collider> hits = new List<Collider>();
			foreach (Collider c in Colliders())
				if ((c.bounds.ClosestPoint(position) - position).sqrMagnitude <= radius * radius) hits.Add(c);
			return hits.ToArray();
		}

		// The nearest collider box the ray meets; boxes holding the origin are passed through.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			direction.Normalize();
			bool hit = false;
			foreach (Collider c in Colliders())
			{
				Bounds b = c.bounds;
				float near = float.NegativeInfinity, far = float.PositiveInfinity;
				int nearAxis = 0;
				for (int axis = 0; axis < 3; axis++)
				{
					float lo = b.center[axis] - b.extents[axis], hi = b.center[axis] + b.extents[axis];
					if (Mathf.Abs(direction[axis]) < 1e-8f)
					{
						if (origin[axis] < lo || origin[axis] > hi) far = float.NegativeInfinity;
						continue;
					}
					float t1 = (lo - origin[axis]) / direction[axis], t2 = (hi - origin[axis]) / direction[axis];
					if (t1 > t2) { float swap = t1; t1 = t2; t2 = swap; }
					if (t1 > near) { near = t1; nearAxis = axis; }
					far = Mathf.Min(far, t2);
				}
				if (near > far || near < 0f || near > distance || (hit && near >= hitInfo.distance)) continue;
				hit = true;
				Vector3 normal = Vector3.zero;
				normal[nearAxis] = direction[nearAxis] > 0f ? -1f : 1f;
				hitInfo.point = origin + direction * near;
				hitInfo.normal = normal;
				hitInfo.distance = near;
				hitInfo.collider = c;
			}
			return hit;
		}

		internal static void Step(float dt)
		{
			foreach (GameObject go in Engine.SceneObjects())
			{
				Rigidbody body = go.rigidbody;
				if (body) body.Step(dt);
			}
		}
	}
}
