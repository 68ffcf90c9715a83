/*
 * Runs frames of fixed length to move the performance manager's FPS estimate. At 30 fps it reads
 * 45 after 16 frames and 37.5 after 15 more, so it falls gradually rather than jumping. Below 30
 * fps an emitter with PerfAdjustParticleScript drops to emission 1, and a new
 * PerformanceLimitScript object is destroyed within a frame. A long run at 120 fps restores the
 * emitter to its 5–10 range.
 */
using UnityEngine;
using Xunit;

// Performance: PerformanceManagerScript, PerformanceLimitScript, PerfAdjustParticleScript.
public class PerformanceTests : GameTest
{
	[Fact]
	public void SlowFramesThrottleEmittersAndDropSpawnedExtras()
	{
		PerformanceManagerScript manager = null;
		ParticleEmitter smoke = null;
		Scene("BTC_Night_01", () =>
		{
			manager = Tagged("PerformanceManager", Make("Performance", typeof(PerformanceManagerScript))).GetComponent<PerformanceManagerScript>();
			smoke = Make("Smoke", typeof(ParticleEmitter), typeof(PerfAdjustParticleScript)).particleEmitter;
			smoke.minEmission = 5f;
			smoke.maxEmission = 10f;
		});
		GameObject extra = Host.MakePrefab("Extra");
		extra.AddComponent<PerformanceLimitScript>();
		Host.RunFrames(16, 1f / 30f);
		Assert.Equal(45f, manager.GetFPS(), 1);
		Host.RunFrames(15, 1f / 30f);
		Assert.Equal(37.5f, manager.GetFPS(), 1);
		GameObject kept = (GameObject)Object.Instantiate(extra);
		Frames(1);
		Assert.True(kept);
		Host.RunFrames(40, 0.1f);
		Assert.True(manager.GetFPS() < 30f);
		Assert.Equal(new[] { 1f, 1f }, new[] { smoke.minEmission, smoke.maxEmission });
		GameObject dropped = (GameObject)Object.Instantiate(extra);
		Frames(1);
		Assert.False(dropped);
		Host.RunFrames(360, 1f / 120f);
		Assert.Equal(new[] { 5f, 10f }, new[] { smoke.minEmission, smoke.maxEmission });
	}
}
