// Stand-in for Unity 4's UnityEngine.Bounds (the engine can't be had here): an axis-aligned box.
namespace UnityEngine
{
	public struct Bounds
	{
		public Vector3 center, size;

		public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }

		public Vector3 extents { get { return size * 0.5f; } }

		internal Vector3 ClosestPoint(Vector3 p)
		{
			Vector3 min = center - extents, max = center + extents;
			return new Vector3(Mathf.Clamp(p.x, min.x, max.x), Mathf.Clamp(p.y, min.y, max.y), Mathf.Clamp(p.z, min.z, max.z));
		}
	}
}
