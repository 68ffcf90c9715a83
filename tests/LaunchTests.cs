/*
 * Builds a scene where a launcher and its thought bubble ride a gravity-free platform, then plays
 * mouse presses, drags and releases through the host to launch, pick and throw objects. Launch and
 * pull broadcasts are collected into lists, and "launchable loaded" is counted through Listen.
 * Shoot is the usual path: press on the held launchable, drag, hold a second, release and take the
 * last launched object. Tests follow it with contacts that check damage, combos, bounces, camera
 * tracking and removal.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Launching: LauncherInputScript, LauncherScript, LaunchableScript, ThoughtBubbleScript, YumScript, BabyZillaScript.
public class LaunchTests : GameTest
{
	LauncherScript m_Launcher;
	GameObject m_Platform, m_Bubble;
	readonly List<GameObject> m_Launched = new List<GameObject>(), m_Pulled = new List<GameObject>();

	/// <summary>
	/// Made as a prefab so the launcher can spawn copies; tagged Launchable, with collider, body,
	/// renderer and camera tracking.
	/// </summary>
	static Transform Launchable(string name, LaunchableScript.LAUNCHABLE_TYPE type)
	{
		GameObject go = Host.MakePrefab(name);
		go.tag = "Launchable";
		go.AddComponent<Collider>();
		go.AddComponent<Rigidbody>();
		go.AddComponent<MeshRenderer>();
		go.AddComponent<CamTrackScript>();
		go.AddComponent<LaunchableScript>().m_LaunchableType = type;
		return go.transform;
	}

	public LaunchTests()
	{
		Listen("launchable loaded");
		Messenger<GameObject>.AddListener("launcher launch", m_Launched.Add);
		Messenger<GameObject>.AddListener("launchable pull", m_Pulled.Add);
		Scene("BTC_Night_01", () =>
		{
			Levels.MainCamera();
			// The launcher sits at x = -8 on the platform, and its held launchable is one unit to
			// the right at (-7, 0, 0). The bubble offers bombs.
			m_Platform = Make("Platform", new Vector3(-8f, 0f, 0f), typeof(Rigidbody));
			m_Platform.rigidbody.useGravity = false;
			GameObject zilla = Tagged("BabyZilla", Make("BabyZilla", new Vector3(-8f, 0f, 0f), typeof(Collider), typeof(LauncherScript), typeof(BabyZillaScript), typeof(LauncherInputScript)));
			zilla.transform.parent = m_Platform.transform;
			m_Launcher = zilla.GetComponent<LauncherScript>();
			m_Launcher.m_LaunchableOffset = new Vector3(1f, 0f, 0f);
			m_Launcher.m_SpawnLaunchable = Launchable("Fireball", LaunchableScript.LAUNCHABLE_TYPE.ELT_Fireball);
			m_Bubble = Make("BombBubble", typeof(Collider), typeof(MeshRenderer), typeof(tk2dSprite), typeof(ThoughtBubbleScript));
			m_Bubble.GetComponent<ThoughtBubbleScript>().m_LaunchableType = LaunchableScript.LAUNCHABLE_TYPE.ELT_Bomb;
			m_Bubble.transform.parent = zilla.transform;
		});
		Frames(2);
	}

	// The launchable the launcher holds.
	LaunchableScript Load()
	{
		LaunchableScript launchable;
		// Returns the held launchable through the out parameter; the killed-zilla test expects
		// null here once nothing more is loaded.
		m_Launcher.LoadLaunchable(out launchable);
		return launchable;
	}

	// The player's finger goes down on a world point.
	static void Press(Vector3 at)
	{
		Host.SetMouse(Camera.main.WorldToScreenPoint(at));
		Host.SetButton("Fire1", true);
		Frames(1);
	}

	// A press on the held launchable, a drag to a world point held for a second, and the release.
	LaunchableScript Shoot(Vector3 toward)
	{
		// The press starts at the launchable offset, and the drag target is where the pointer
		// rests for the second before release. The result is the last object broadcast as
		// launched.
		Press(m_Launcher.GetLaunchableOffset());
		Host.SetMouse(Camera.main.WorldToScreenPoint(toward));
		Seconds(1f);
		Host.SetButton("Fire1", false);
		Frames(1);
		return m_Launched[m_Launched.Count - 1].GetComponent<LaunchableScript>();
	}

	static void Hit(LaunchableScript ball, GameObject other, Vector3 velocity, Vector3 normal)
	{
		Host.Contact(ball.collider, other.collider, velocity, ball.transform.position, normal);
	}

	[Fact]
	public void PressDragAndReleaseLaunchAtABuildingAndABubblePressPicksTheNextLoad()
	{
		// Dragging back to x = -10 sends the ball toward the building at x = 6. Its own velocity,
		// fed back as the contact, leaves health between 80 and 90, and the round clock has
		// counted the held second.
		RoundManagerScript round = Levels.RoundManager(null);
		GameObject building = Levels.Building("Building", new Vector3(6f, 0f, 0f), Levels.Points());
		LaunchableScript ball = Shoot(new Vector3(-10f, 0f, 0f));
		Hit(ball, building, ball.rigidbody.velocity, -Vector3.right);
		Assert.InRange(building.GetComponent<HealthScript>().GetHealth(), 80f, 90f);
		Assert.Equal(1, Heard["launchable loaded"]);
		Assert.Equal(new[] { ball.gameObject }, m_Pulled);
		Assert.True(round.GetSeconds() > 0.9f);
		// With a bomb added, pressing the bubble sets its sprite to 1. A second later the bomb is
		// loaded and the bubble hidden, and after the bomb is shot the next load is a fireball
		// again.
		m_Launcher.AddSpecialLaunchable(Launchable("Bomb", LaunchableScript.LAUNCHABLE_TYPE.ELT_Bomb));
		Press(m_Bubble.transform.position);
		Host.SetButton("Fire1", false);
		Assert.Equal(1, m_Bubble.GetComponent<tk2dSprite>().spriteId);
		Seconds(1f);
		Assert.Equal(LaunchableScript.LAUNCHABLE_TYPE.ELT_Bomb, Load().m_LaunchableType);
		Assert.False(m_Bubble.renderer.enabled);
		Shoot(Vector3.zero);
		Seconds(1f);
		Assert.Equal(LaunchableScript.LAUNCHABLE_TYPE.ELT_Fireball, Load().m_LaunchableType);
	}

	[Fact]
	public void LaunchablePulledWithinItsReachFliesAtPullScaledSpeed()
	{
		LaunchableScript ball = Load();
		Assert.True(ball.rigidbody.isKinematic && ball.collider.isTrigger);
		// The drag to (-7, 30) goes far past the 3-unit reach. The ball stays at the launch point
		// and leaves at speed 15. The platform is pushed upward, and no new shot is allowed until
		// a second has passed.
		ball.m_MaxPullDistance = 3f;
		Assert.Same(ball, Shoot(new Vector3(-7f, 30f, 0f)));
		Assert.Equal(new Vector3(-7f, 0f, 0f), ball.transform.position);
		Assert.Equal(15f, ball.rigidbody.velocity.magnitude, 3);
		Assert.False(ball.rigidbody.isKinematic || ball.collider.isTrigger);
		Assert.False(m_Launcher.CanLaunch());
		Frames(2);
		Assert.True(m_Platform.rigidbody.velocity.y > 1f);
		Seconds(1f);
		Assert.True(m_Launcher.CanLaunch());
		Assert.NotSame(ball, Load());
	}

	[Fact]
	public void HitsRaiseTheComboExplodeAndStick()
	{
		GameObject building = Tagged("Building", Make("Building", typeof(Collider)));
		LaunchableScript ball = Shoot(new Vector3(0f, 0f, 0f));
		ball.m_CollisionStickPrefab = Host.MakePrefab("Scorch").transform;
		ball.m_CollisionPrefabList = new[] { Tagged("Effect", Host.MakePrefab("Burst")).transform };
		// A speed-10 hit raises the combo to 1, the speed-3 hit leaves it there, and the next
		// speed-10 hit makes 2. Only the two fast hits leave a scorch stuck under the building and
		// a tagged burst.
		Hit(ball, building, new Vector3(10f, 0f, 0f), -Vector3.right);
		Hit(ball, building, new Vector3(3f, 0f, 0f), -Vector3.right);
		Assert.Equal(1, ball.GetScoreCombo());
		Hit(ball, building, new Vector3(10f, 0f, 0f), -Vector3.right);
		Assert.Equal(2, ball.GetScoreCombo());
		Assert.Equal(2, building.transform.childCount);
		Assert.Equal(2, GameObject.FindGameObjectsWithTag("Effect").Length);
	}

	[Fact]
	public void BouncesEndOnTheGroundFromAbove()
	{
		GameObject ground = Tagged("Ground", Make("Ground", typeof(Collider)));
		LaunchableScript ball = Shoot(new Vector3(0f, 0f, 0f));
		// Only ground hits with an upward normal count: the side hit (normal +x) leaves the ball
		// alive, and the second hit from above removes it.
		Hit(ball, ground, -Vector3.up, Vector3.up);
		Hit(ball, ground, -Vector3.right, Vector3.right);
		Frames(1);
		Assert.True(ball);
		Hit(ball, ground, -Vector3.up, Vector3.up);
		Frames(1);
		Assert.False(ball);
		// A hinged breakable ends the ball on a single hit.
		GameObject gate = Make("Gate", typeof(Collider), typeof(HingeJoint), typeof(BreakableScript));
		Seconds(1f);
		ball = Shoot(Vector3.zero);
		Hit(ball, gate, Vector3.right, -Vector3.right);
		Frames(1);
		Assert.False(ball);
		Seconds(1f);
		ball = Shoot(Vector3.zero);
		ball.m_FullSpeedBounce = true;
		// Full-speed bounce against normal -x: (10, -5, 0) has -10 along the normal, so reflection
		// subtracts 2·(-10)·(-1, 0, 0) and gives (-10, -5, 0) with no speed lost. Gravity is off
		// so the frame does not bend it.
		ball.rigidbody.velocity = new Vector3(10f, -5f, 0f);
		Physics.gravity = Vector3.zero;
		Frames(1);
		Host.Contact(ball.collider, m_Platform.AddComponent<Collider>(), Vector3.zero, Vector3.zero, -Vector3.right, "Enter", new Vector3(0f, 0.6f, -0.8f));
		Assert.Equal(new Vector3(-10f, -5f, 0f), ball.rigidbody.velocity);
	}

	[Fact]
	public void CameraFollowsAShotOffScreenUntilResetAndTheCreatureSaysSoAndTakesInputUntilTheRoundEnds()
	{
		Listen("zilla show", "zilla hide");
		m_Launcher.gameObject.AddComponent<MeshRenderer>();
		Camera.main.gameObject.AddComponent<CamControlScript>();
		Physics.gravity = Vector3.zero;
		m_Platform.rigidbody.isKinematic = true;
		Frames(1);
		// A pull toward x = -20 sends the shot right. Within 2 s the camera follows to between 20
		// and 100 and one zilla hide is heard. After camreset it returns to 0 within 5 s with one
		// zilla show.
		Shoot(new Vector3(-20f, 0f, 0f));
		Seconds(2f);
		Assert.InRange(Camera.main.transform.position.x, 20f, 100f);
		Assert.Equal(1, Heard["zilla hide"]);
		Messenger.Broadcast("camreset");
		Seconds(5f);
		Assert.Equal(0f, Camera.main.transform.position.x, 1);
		Assert.Equal(1, Heard["zilla show"]);
		// After roundend, a distant camera brings no second hide, and a further Shoot loads, pulls
		// and launches nothing new.
		Messenger<bool>.Broadcast("roundend", true);
		Camera.main.transform.position = new Vector3(30f, 0f, -20f);
		Frames(1);
		Assert.Equal(1, Heard["zilla hide"]);
		int loaded = Heard["launchable loaded"];
		Seconds(1f);
		Shoot(Vector3.zero);
		Assert.Equal(loaded, Heard["launchable loaded"]);
		Assert.Single(m_Pulled);
		Assert.Single(m_Launched);
	}

	[Fact]
	public void ShortPullLaunchesSlowlyAlongXAndDiesAfterItsDeathTime()
	{
		Physics.gravity = Vector3.zero;
		// Releasing on the launch point itself gives velocity exactly +x at magnitude 1. The ball
		// lives past 1.9 s and is gone by 2.1 s.
		LaunchableScript ball = Shoot(m_Launcher.GetLaunchableOffset());
		Assert.Equal(Vector3.right, ball.rigidbody.velocity);
		Seconds(1.9f);
		Assert.True(ball);
		Seconds(0.2f);
		Assert.False(ball);
	}

	[Fact]
	public void EatenYumGivesThrowModeToDragAndFlingThrowablesThenDropsTheHeldLaunchable()
	{
		LaunchableScript held = Load();
		GameObject yum = Tagged("Yum", Make("Yum", typeof(Collider), typeof(Rigidbody), typeof(YumScript)));
		yum.collider.isTrigger = true;
		yum.GetComponent<YumScript>().m_SpecialLaunchable = Launchable("Bomb", LaunchableScript.LAUNCHABLE_TYPE.ELT_Bomb);
		ThrowableScript rock = Make("Rock", new Vector3(0f, 5f, 0f), typeof(Collider), typeof(Rigidbody), typeof(ThrowableScript)).GetComponent<ThrowableScript>();
		Frames(1);
		// Touching the yum removes it and shows the bubble. A rock dragged with the button held
		// loses gravity and gets it back on touching the bubble. A second drag and release flings
		// it at speed 25 with negative z spin.
		Host.Contact(m_Launcher.collider, yum.collider, Vector3.zero, Vector3.zero, Vector3.up);
		Frames(1);
		Assert.False(yum);
		Assert.True(m_Bubble.renderer.enabled);
		Press(rock.transform.position);
		Host.SetMouse(Camera.main.WorldToScreenPoint(new Vector3(40f, 35f, 0f)));
		Frames(5);
		Assert.False(rock.rigidbody.useGravity);
		Host.Contact(rock.collider, m_Bubble.collider, Vector3.zero, Vector3.zero, Vector3.up);
		Frames(2);
		Assert.True(rock.rigidbody.useGravity);
		Host.SetButton("Fire1", false);
		Frames(1);
		Press(rock.transform.position);
		Host.SetMouse(Camera.main.WorldToScreenPoint(new Vector3(40f, 35f, 0f)));
		Frames(5);
		Host.SetButton("Fire1", false);
		Frames(3);
		Assert.Equal(25f, rock.rigidbody.velocity.magnitude, 0);
		Assert.True(rock.rigidbody.angularVelocity.z < 0f && rock.rigidbody.useGravity);
		// Throws broadcast no pull, and the held launchable is still there after the throw but
		// gone within 5 s.
		Assert.Empty(m_Pulled);
		Assert.True(held);
		Seconds(5f);
		Assert.False(held);
	}

	[Fact]
	public void KilledZillaDropsItsHeldLaunchableAndLoadsNoMore()
	{
		LaunchableScript ball = Load();
		// After zilla killed, the held ball is destroyed within a frame and Load returns null.
		Messenger.Broadcast("zilla killed");
		Frames(1);
		Assert.False(ball);
		Assert.Null(Load());
	}
}
