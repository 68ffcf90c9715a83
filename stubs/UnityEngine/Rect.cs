// Stand-in for Unity 4's UnityEngine.Rect (the engine can't be had here): the members the scripts use.
namespace UnityEngine
{
	public struct Rect
	{
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}
}
