// Stand-in for Unity 4's UnityEngine.ParticleEmitter (the engine can't be had here): emission rates; no particles.
namespace UnityEngine
{
	public class ParticleEmitter : Component
	{
		public float minEmission = 50f, maxEmission = 50f;
	}
}
