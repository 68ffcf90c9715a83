// Stand-in for Unity 4's UnityEngine.Random (the engine can't be had here); seeded anew by the host's reset.
namespace UnityEngine
{
	public static class Random
	{
		static System.Random s_Random = new System.Random(1);

		internal static void Reset() { s_Random = new System.Random(1); }

		public static float value { get { return (float)s_Random.NextDouble(); } }
		public static float Range(float min, float max) { return min + (max - min) * value; }
		public static int Range(int min, int max) { return max > min ? s_Random.Next(min, max) : min; }

		public static Vector3 onUnitSphere
		{
			get
			{
				Vector3 v;
				do v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f)); while (v.sqrMagnitude < 1e-4f || v.sqrMagnitude > 1f);
				return v.normalized;
			}
		}
	}
}
