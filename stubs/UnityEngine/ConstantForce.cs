// Stand-in for Unity 4's UnityEngine.ConstantForce (the engine can't be had here): a force the body gets each fixed step.
namespace UnityEngine
{
	public class ConstantForce : Behaviour
	{
		public Vector3 force;
	}
}
