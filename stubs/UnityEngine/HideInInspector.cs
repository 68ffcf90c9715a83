// Stand-in for Unity 4's HideInInspector attribute (the engine can't be had here); the field is still copied.
namespace UnityEngine
{
	public class HideInInspector : System.Attribute { }
}
