// Stand-in for Unity 4's UnityEngine.Resources (the engine can't be had here): the host's prefabs by name.
namespace UnityEngine
{
	public static class Resources
	{
		public static Object Load(string path, System.Type systemTypeInstance)
		{
			GameObject prefab;
			return Engine.s_Resources.TryGetValue(path, out prefab) && systemTypeInstance.IsInstanceOfType(prefab) ? prefab : null;
		}
	}
}
