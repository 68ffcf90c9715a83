// Stand-in for Unity 4's UnityEngine.Collider (the engine can't be had here): a box of the object's
// position and scale; contacts come from the host.
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool isTrigger;

		public Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return new Bounds(transform.position, new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)));
			}
		}
	}
}
