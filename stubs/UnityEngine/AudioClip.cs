// Stand-in for Unity 4's UnityEngine.AudioClip (the engine can't be had here): a silent clip of a given length.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public AudioClip(string name, float length) { this.name = name; this.length = length; }

		public float length { get; private set; }
	}
}
