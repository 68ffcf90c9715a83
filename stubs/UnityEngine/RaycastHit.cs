// Stand-in for Unity 4's UnityEngine.RaycastHit (the engine can't be had here).
namespace UnityEngine
{
	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
	}
}
