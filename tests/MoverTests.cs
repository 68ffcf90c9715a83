/*
 * Checks world movers and weapons in a BTC_Night_01 scene whose builder is empty. It covers
 * keeping bodies upright, hit-triggered movers and their followers, spinners, rotation matchers,
 * impulses, camera tracking, force volumes, projectiles and an instant-hit scan. Contacts are
 * injected with Host.Contact rather than coming from real collisions. Most tests wait a frame
 * first so the scripts have started.
 */
using UnityEngine;
using Xunit;

// World movers and weapons.
public class MoverTests : GameTest
{
	[Fact]
	public void TiltedBodyIsTurnedUprightWithoutBeingPushed()
	{
		GameObject body = Make("Tower", new Vector3(5f, 0f, 0f), typeof(Rigidbody), typeof(KeepUprightScript));
		body.rigidbody.useGravity = false;
		// Tilted 30° about z, the body must spin back with negative z angular velocity while its
		// linear velocity stays near zero, so it is turned without being pushed.
		body.transform.rotation = Quaternion.AngleAxis(30f, Vector3.forward);
		body.GetComponent<KeepUprightScript>().m_UprightForce = 10f;
		Frames(3);
		Assert.True(body.rigidbody.angularVelocity.z < -0.1f);
		Assert.True(body.rigidbody.velocity.magnitude < 1e-4f);
	}

	public MoverTests() { Scene("BTC_Night_01", () => { }); }

	/// <summary>
	/// The Launchable tag is what lets a contact start a hit mover; the untagged Rock in the mover
	/// test does not.
	/// </summary>
	static Collider Ball()
	{
		GameObject ball = Tagged("Launchable", Make("Ball", typeof(Collider), typeof(Rigidbody)));
		ball.rigidbody.isKinematic = true;
		return ball.collider;
	}

	[Fact]
	public void HitMoverMovesForItsTimeAndItsFollowerWithIt()
	{
		ObjectManipulateScript mover = Make("Mover", typeof(Collider), typeof(ObjectManipulateScript)).GetComponent<ObjectManipulateScript>();
		mover.m_MoveOnHit = true;
		mover.m_MoveTime = 1f;
		mover.m_MoveRate = Vector3.right;
		ObjectManipulateScript follower = Make("Follower", typeof(ObjectManipulateScript)).GetComponent<ObjectManipulateScript>();
		follower.m_MoveOnRef = mover.gameObject;
		follower.m_MoveRate = Vector3.up;
		Frames(1);
		// The first contact, from an untagged rock, must leave the mover still.
		Host.Contact(Make("Rock", typeof(Collider)).collider, mover.collider, Vector3.right, Vector3.zero, Vector3.up);
		Seconds(0.5f);
		Assert.False(mover.IsMoving());
		// A launchable hit moves the mover at m_MoveRate for m_MoveTime: 1 unit/s for 1 s gives x
		// ≈ 1. The follower, tied by m_MoveOnRef, moves at its own rate for the same time, giving
		// y ≈ 1, and then stops.
		Host.Contact(Ball(), mover.collider, Vector3.right, Vector3.zero, Vector3.up);
		Seconds(2f);
		Assert.Equal(1f, mover.transform.position.x, 1);
		Assert.Equal(1f, follower.transform.position.y, 1);
		Assert.False(follower.IsMoving());
	}

	[Fact]
	public void SpinnersImpulsesAndTrackersDoTheirPart()
	{
		Transform cam = Levels.MainCamera().gameObject.AddComponent<CamControlScript>().transform;
		ObjectRotateScript spinner = Make("Spinner", typeof(ObjectRotateScript)).GetComponent<ObjectRotateScript>();
		// 90°/s about z for 1 s turns the up vector from +y to -x. The matcher, at rate 1000, has
		// caught up with it by then.
		spinner.m_RotateRate = new Vector3(0f, 0f, 90f);
		MatchRotationScript match = Make("Match", typeof(MatchRotationScript)).GetComponent<MatchRotationScript>();
		match.m_MatchObject = spinner.gameObject;
		match.m_RotateRate = 1000f;
		ApplyImpulseScript impulse = Make("Crate", typeof(Rigidbody), typeof(ApplyImpulseScript), typeof(CamTrackScript)).GetComponent<ApplyImpulseScript>();
		impulse.rigidbody.useGravity = false;
		// After 1 s, force 500 shows as velocity 10 along x and torque 50 as angular velocity 1
		// about z.
		impulse.m_InitialForce = new Vector3(500f, 0f, 0f);
		impulse.m_InitialTorque = new Vector3(0f, 0f, 50f);
		impulse.GetComponent<CamTrackScript>().m_LockMovement = true;
		Seconds(1f);
		Assert.Equal(-Vector3.right, spinner.transform.up);
		Assert.Equal(-Vector3.right, match.transform.up);
		Assert.Equal(new Vector3(10f, 0f, 0f), impulse.rigidbody.velocity);
		Assert.Equal(1f, impulse.rigidbody.angularVelocity.z, 3);
		// Half a second after "camtrack" names the spinner, the camera's x must lie between 8 and
		// 12.
		Messenger<GameObject>.Broadcast("camtrack", spinner.gameObject);
		Seconds(0.5f);
		Assert.InRange(cam.position.x, 8f, 12f);
	}

	[Fact]
	public void ForceVolumePushesOnlyBodiesMovingAlongIt()
	{
		GameObject engine = Make("Engine", typeof(Rigidbody));
		engine.rigidbody.isKinematic = true;
		// The engine's z spin of 2 drives the volume, and being kinematic keeps it from being
		// moved by physics.
		engine.rigidbody.angularVelocity = new Vector3(0f, 0f, 2f);
		ForceVolumeScript volume = Make("Fan", typeof(Collider), typeof(ForceVolumeScript)).GetComponent<ForceVolumeScript>();
		volume.collider.isTrigger = true;
		volume.m_ForceEngineRef = engine;
		Make("Jet", typeof(ParticleEmitter)).transform.parent = volume.transform;
		GameObject along = Make("Along", typeof(Collider), typeof(Rigidbody)), across = Make("Across", typeof(Collider), typeof(Rigidbody));
		along.rigidbody.useGravity = across.rigidbody.useGravity = false;
		along.rigidbody.velocity = Vector3.right;
		across.rigidbody.velocity = Vector3.up;
		Frames(1);
		// Stay contacts are sent for both bodies. After two frames the body moving along x has x
		// velocity 7, and the one moving along y keeps its velocity. The child emitter's maximum
		// emission is set to 50.
		Host.Contact(volume.collider, along.collider, Vector3.zero, Vector3.zero, Vector3.up, "Stay");
		Host.Contact(volume.collider, across.collider, Vector3.zero, Vector3.zero, Vector3.up, "Stay");
		Frames(2);
		Assert.Equal(7f, along.rigidbody.velocity.x, 3);
		Assert.Equal(Vector3.up, across.rigidbody.velocity);
		Assert.Equal(50f, volume.GetComponentInChildren<ParticleEmitter>().maxEmission);
	}

	static Transform Effect() { return Tagged("Effect", Host.MakePrefab("Impact")).transform; }

	[Fact]
	public void ProjectilesFlyAtTheirTargetHomeAndExplode()
	{
		GameObject target = Make("Target", new Vector3(0f, 10f, 0f), typeof(Collider));
		Projectile[] shots = new Projectile[2];
		for (int i = 0; i < 2; i++)
		{
			shots[i] = Make("Shot", typeof(Collider), typeof(Rigidbody), typeof(Projectile)).GetComponent<Projectile>();
			shots[i].rigidbody.useGravity = false;
			// Each shot spawns an effect on impact and a trail on firing. The trail is parented to
			// the shot, giving childCount 1.
			shots[i].m_ImpactSpawnList = new[] { Effect() };
			shots[i].m_InitSpawnList = new[] { Host.MakePrefab("Trail").transform };
		}
		shots[1].m_ExplosionTime = 0.5f;
		shots[1].m_Homing = true;
		shots[1].m_HomingRate = 50f;
		Frames(1);
		// Fired at the target 10 units up, the plain shot flies straight at it at speed 5. After
		// the target moves to x = 10, the homing shot (rate 50) turns toward it with x velocity
		// above 4, while the plain shot still faces up.
		shots[0].Fire(target);
		shots[1].Fire(target);
		Assert.Equal(new Vector3(0f, 5f, 0f), shots[0].rigidbody.velocity);
		Assert.Equal(1, shots[0].transform.childCount);
		target.transform.position = new Vector3(10f, 0f, 0f);
		Seconds(0.3f);
		Assert.True(shots[1].rigidbody.velocity.x > 4f);
		Assert.Equal(Vector3.up, shots[0].transform.forward);
		// The plain shot is gone after its contact and the homing shot after its 0.5 s explosion
		// time. Each leaves one effect, and the trail is still found after its shot is gone.
		Host.Contact(shots[0].collider, target.collider, Vector3.up, Vector3.zero, -Vector3.right);
		Seconds(0.3f);
		Assert.False(shots[0] || shots[1]);
		Assert.Equal(2, GameObject.FindGameObjectsWithTag("Effect").Length);
		Assert.NotNull(GameObject.Find("Trail(Clone)"));
	}

	[Fact]
	public void InstantScanHitsWhatItsRayMeets()
	{
		GameObject wall = Make("Wall", new Vector3(5f, 0f, 0f), typeof(Collider)), target = Make("Target", new Vector3(10f, 0f, 0f));
		InstantScan scan = Make("Scanner", typeof(InstantScan)).GetComponent<InstantScan>();
		scan.m_ImpactSpawnList = new[] { Effect() };
		Frames(1);
		// The ray toward the target at x = 10 is stopped by the wall centred at x = 5. The impact
		// lands at 4.5 facing back toward the scanner, the scanner is gone one frame later, and
		// the wall survives.
		scan.Fire(target);
		Frames(1);
		Assert.False(scan);
		GameObject impact = GameObject.FindWithTag("Effect");
		Assert.Equal(new Vector3(4.5f, 0f, 0f), impact.transform.position);
		Assert.Equal(-Vector3.right, impact.transform.forward);
		Assert.True(wall);
	}
}
