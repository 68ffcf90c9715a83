// Stand-in for Unity 4's UnityEngine.HingeJoint (the engine can't be had here): exists to be found.
namespace UnityEngine
{
	public class HingeJoint : Component { }
}
