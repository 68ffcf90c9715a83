// Stand-in for Unity 4's UnityEngine.Texture (the engine can't be had here): a blank, named placeholder.
namespace UnityEngine
{
	public class Texture : Object { }
}
