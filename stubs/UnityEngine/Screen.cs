// Stand-in for Unity 4's UnityEngine.Screen (the engine can't be had here): the size the host sets.
namespace UnityEngine
{
	public static class Screen
	{
		internal static int s_Width = 960, s_Height = 640;

		public static int width { get { return s_Width; } }
		public static int height { get { return s_Height; } }
	}
}
