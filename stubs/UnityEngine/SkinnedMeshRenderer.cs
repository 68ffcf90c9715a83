// Stand-in for Unity 4's UnityEngine.SkinnedMeshRenderer (the engine can't be had here).
namespace UnityEngine
{
	public class SkinnedMeshRenderer : Renderer { }
}
