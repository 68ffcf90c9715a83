// Stand-in for Unity 4's UnityEngine.Collision (the engine can't be had here): one side's view of a
// contact the host reports.
namespace UnityEngine
{
	public class Collision
	{
		internal Collision(Collider other, Vector3 relativeVelocity, Vector3 point, Vector3[] normals)
		{
			collider = other;
			this.relativeVelocity = relativeVelocity;
			contacts = System.Array.ConvertAll(normals, n => new ContactPoint { point = point, normal = n });
		}

		public Collider collider { get; private set; }
		public Vector3 relativeVelocity { get; private set; }
		public ContactPoint[] contacts { get; private set; }
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
	}
}
