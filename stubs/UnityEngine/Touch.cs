// Stand-in for Unity 4's UnityEngine.Touch (the engine can't be had here); the host sets it as input.
namespace UnityEngine
{
	public struct Touch
	{
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}
}
