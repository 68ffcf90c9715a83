// Stand-in for Unity 4's UnityEngine.Font (the engine can't be had here): a blank, named placeholder.
namespace UnityEngine
{
	public class Font : Object { }
}
