using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Launching (job 2): LauncherScript, LaunchableScript, ThoughtBubbleScript, YumScript, BabyZillaScript.
public class LaunchTests : GameTest
{
	LauncherScript m_Launcher;
	GameObject m_Platform, m_Bubble;
	readonly List<GameObject> m_Launched = new List<GameObject>();

	static Transform Launchable(string name, LaunchableScript.LAUNCHABLE_TYPE type)
	{
		GameObject go = Host.MakePrefab(name);
		go.tag = "Launchable";
		go.AddComponent<Collider>();
		go.AddComponent<Rigidbody>();
		go.AddComponent<MeshRenderer>();
		go.AddComponent<LaunchableScript>().m_LaunchableType = type;
		return go.transform;
	}

	public LaunchTests()
	{
		Messenger<GameObject>.AddListener("launcher launch", m_Launched.Add);
		Scene("BTC_Night_01", () =>
		{
			Levels.MainCamera();
			m_Platform = Make("Platform", new Vector3(-8f, 0f, 0f), typeof(Rigidbody));
			m_Platform.rigidbody.useGravity = false;
			GameObject zilla = Tagged("BabyZilla", Make("BabyZilla", new Vector3(-8f, 0f, 0f), typeof(Collider), typeof(LauncherScript), typeof(BabyZillaScript)));
			zilla.transform.parent = m_Platform.transform;
			m_Launcher = zilla.GetComponent<LauncherScript>();
			m_Launcher.m_LaunchableOffset = new Vector3(1f, 0f, 0f);
			m_Launcher.m_SpawnLaunchable = Launchable("Fireball", LaunchableScript.LAUNCHABLE_TYPE.ELT_Fireball);
			m_Bubble = Make("BombBubble", typeof(MeshRenderer), typeof(tk2dSprite), typeof(ThoughtBubbleScript));
			m_Bubble.GetComponent<ThoughtBubbleScript>().m_LaunchableType = LaunchableScript.LAUNCHABLE_TYPE.ELT_Bomb;
			m_Bubble.transform.parent = zilla.transform;
		});
		Frames(1);
	}

	LaunchableScript Load()
	{
		LaunchableScript launchable;
		m_Launcher.LoadLaunchable(out launchable);
		return launchable;
	}

	// Pulled toward a world point for a second, then launched.
	LaunchableScript Shoot(Vector3 toward)
	{
		LaunchableScript ball = Load();
		Host.SetMouse(Camera.main.WorldToScreenPoint(toward));
		for (int i = 0; i < 60; i++)
		{
			ball.UpdateLaunchParameters();
			Frames(1);
		}
		ball.Launch();
		return ball;
	}

	static void Hit(LaunchableScript ball, GameObject other, Vector3 velocity, Vector3 normal)
	{
		Host.Contact(ball.collider, other.collider, velocity, ball.transform.position, normal);
	}

	[Fact]
	public void LaunchablePulledWithinItsReachFliesAtPullScaledSpeed()
	{
		LaunchableScript ball = Load();
		Frames(1);
		Assert.Same(ball, Load());
		Assert.True(ball.rigidbody.isKinematic && ball.collider.isTrigger);
		ball.m_MaxPullDistance = 3f;
		ball = Shoot(new Vector3(-7f, 30f, 0f));
		Assert.Equal(new Vector3(-7f, 0f, 0f), ball.transform.position);
		Assert.Equal(15f, ball.rigidbody.velocity.magnitude, 3);
		Assert.False(ball.rigidbody.isKinematic || ball.collider.isTrigger);
		Assert.Equal(new[] { ball.gameObject }, m_Launched);
		Assert.False(m_Launcher.CanLaunch());
		Frames(2);
		Assert.True(m_Platform.rigidbody.velocity.y < -1f);
		Seconds(1f);
		Assert.True(m_Launcher.CanLaunch());
		Assert.NotSame(ball, Load());
	}

	[Fact]
	public void ShortPullLaunchesSlowlyAlongX()
	{
		LaunchableScript ball = Load();
		ball.Launch();
		Assert.Equal(Vector3.right, ball.rigidbody.velocity);
	}

	[Fact]
	public void HitsRaiseTheComboExplodeAndStick()
	{
		GameObject building = Tagged("Building", Make("Building", typeof(Collider)));
		LaunchableScript ball = Shoot(new Vector3(0f, 0f, 0f));
		ball.m_CollisionStickPrefab = Host.MakePrefab("Scorch").transform;
		ball.m_CollisionPrefabList = new[] { Tagged("Effect", Host.MakePrefab("Burst")).transform };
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
		Hit(ball, ground, -Vector3.up, Vector3.up);
		Hit(ball, ground, -Vector3.right, Vector3.right);
		Frames(1);
		Assert.True(ball);
		Hit(ball, ground, -Vector3.up, Vector3.up);
		Frames(1);
		Assert.False(ball);
		GameObject gate = Make("Gate", typeof(Collider), typeof(HingeJoint), typeof(BreakableScript));
		ball = Shoot(Vector3.zero);
		Hit(ball, gate, Vector3.right, -Vector3.right);
		Frames(1);
		Assert.False(ball);
	}

	[Fact]
	public void CreatureLeavingTheScreenSaysSoUntilTheRoundEnds()
	{
		Listen("zilla show", "zilla hide");
		m_Launcher.gameObject.AddComponent<MeshRenderer>();
		Frames(1);
		Camera.main.transform.position = new Vector3(30f, 0f, -20f);
		Frames(1);
		Camera.main.transform.position = new Vector3(0f, 0f, -20f);
		Frames(1);
		Messenger<bool>.Broadcast("roundend", true);
		Camera.main.transform.position = new Vector3(30f, 0f, -20f);
		Frames(1);
		Assert.Equal(1, Heard["zilla hide"]);
		Assert.Equal(1, Heard["zilla show"]);
	}

	[Fact]
	public void SlowLaunchableDiesAfterItsDeathTime()
	{
		Physics.gravity = Vector3.zero;
		LaunchableScript ball = Shoot(new Vector3(0f, 0f, 0f));
		Seconds(1.9f);
		Assert.True(ball);
		Seconds(0.2f);
		Assert.False(ball);
	}

	[Fact]
	public void EatenYumQueuesItsSpecialForOneShot()
	{
		Listen("yum eaten", "power select");
		GameObject yum = Tagged("Yum", Make("Yum", typeof(Collider), typeof(Rigidbody), typeof(YumScript)));
		yum.collider.isTrigger = true;
		Transform bombPrefab = Launchable("Bomb", LaunchableScript.LAUNCHABLE_TYPE.ELT_Bomb);
		yum.GetComponent<YumScript>().m_SpecialLaunchable = bombPrefab;
		Frames(1);
		Host.Contact(m_Launcher.collider, yum.collider, Vector3.zero, Vector3.zero, Vector3.up);
		Frames(1);
		Assert.False(yum);
		Assert.Equal(1, Heard["yum eaten"]);
		Assert.True(m_Launcher.GetComponent<BabyZillaScript>().InThrowMode());
		Assert.True(m_Bubble.renderer.enabled);
		Assert.Equal("Fireball(Clone)", Load().name);
		m_Launcher.ResetForLaunch();
		m_Launcher.AddSpecialLaunchable(bombPrefab);
		m_Bubble.GetComponent<ThoughtBubbleScript>().OnActivate();
		Assert.Equal(1, Heard["power select"]);
		Assert.Equal(1, m_Bubble.GetComponent<tk2dSprite>().spriteId);
		LaunchableScript bomb = Load();
		Assert.Equal(LaunchableScript.LAUNCHABLE_TYPE.ELT_Bomb, bomb.m_LaunchableType);
		Assert.Equal(0, m_Bubble.GetComponent<tk2dSprite>().spriteId);
		Assert.True(m_Bubble.renderer.enabled);
		bomb.Launch();
		Assert.Equal(LaunchableScript.LAUNCHABLE_TYPE.ELT_Fireball, Load().m_LaunchableType);
	}

	[Fact]
	public void KilledZillaDropsItsHeldLaunchableAndLoadsNoMore()
	{
		LaunchableScript ball = Load();
		Messenger.Broadcast("zilla killed");
		Frames(1);
		Assert.False(ball);
		Assert.Null(Load());
	}
}
