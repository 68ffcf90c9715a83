// Stand-in for Unity 4's UnityEngine.TextMesh (the engine can't be had here): text in the world; nothing is drawn.
namespace UnityEngine
{
	public class TextMesh : Component
	{
		public string text = string.Empty;
	}
}
