/*
 * Drives buildings, launchables, shields and other damage takers in a night scene through
 * simulated contacts and direct OnTakeDamage messages. It then checks health, pop-up texts,
 * broadcast scores and stored totals. The constructor subscribes to the score and break-sound
 * broadcasts before the scene builds, and the tests read those lists afterwards. The Points
 * transform taken from the scene is handed to every Building so hits can spawn pop-ups. Ball gives
 * a launchable already past its held frame, Hit feeds one contact along x, and PopUps reads the
 * visible point texts.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Damage and destruction: HealthScript, BreakableScript and their neighbours.
public class DamageTests : GameTest
{
	/// <summary>
	/// Filled by the scene build callback; Building and the weak-zone test both read it.
	/// </summary>
	Transform m_Points;
	readonly List<int> m_Scores = new List<int>();
	readonly List<GameObject> m_Sounds = new List<GameObject>();

	public DamageTests()
	{
		// The base constructor has already cleared the messenger tables when this body runs, so
		// these listeners survive the reset and collect only this test's broadcasts.
		Messenger<int>.AddListener("score", m_Scores.Add);
		Messenger<GameObject>.AddListener("breaksound", m_Sounds.Add);
		Scene("BTC_Night_01", () =>
		{
			Levels.MainCamera();
			m_Points = Levels.Points();
		});
	}

	GameObject Building(string name, Vector3 position) { return Levels.Building(name, position, m_Points); }

	// A launchable held, then in flight.
	static LaunchableScript Ball(Vector3 position, params System.Type[] more)
	{
		// The body is kinematic for one frame so the script's first frame sees a held ball; then
		// trigger and kinematic are both cleared so later contacts meet a ball in flight.
		GameObject go = Tagged("Launchable", Make("Ball", position, typeof(Collider), typeof(Rigidbody)));
		foreach (System.Type t in more) go.AddComponent(t);
		LaunchableScript ball = go.AddComponent<LaunchableScript>();
		go.rigidbody.isKinematic = true;
		Frames(1);
		go.collider.isTrigger = go.rigidbody.isKinematic = false;
		return ball;
	}

	static void Hit(Object a, Object b, float speed, Vector3 point)
	{
		// Every contact has relative velocity (speed, 0, 0) and normal -x, so calls differ only in
		// speed and contact point.
		Host.Contact(Col(a), Col(b), new Vector3(speed, 0f, 0f), point, -Vector3.right);
	}

	/// <summary>
	/// Accepts either a GameObject or any component, so tests can pass a script, a building or a
	/// bare object alike.
	/// </summary>
	static Collider Col(Object o) { return o is GameObject ? ((GameObject)o).collider : ((Component)o).collider; }

	static float Health(GameObject go) { return go.GetComponent<HealthScript>().GetHealth(); }

	static string[] PopUps()
	{
		// Keeps only Points-tagged objects above y = -500, so point objects placed far below are
		// not counted as pop-ups; order follows FindGameObjectsWithTag.
		return GameObject.FindGameObjectsWithTag("Points").Where(p => p.transform.position.y > -500f).Select(p => p.guiText.text).ToArray();
	}

	[Fact]
	public void LaunchableHitsDamageByMultiplierAndCombo()
	{
		GameObject first = Building("First", Vector3.zero), second = Building("Second", new Vector3(0f, 5f, 0f));
		LaunchableScript ball = Ball(Vector3.zero);
		// With multiplier 2 the first speed-10 hit takes First from 100 to 80, and Second loses 40
		// over two hits. Only two scores are broadcast, 200 and then 400 with the "x 2" combo
		// text, so the speed-4 hit adds no score.
		ball.m_DamageMult = 2f;
		Seconds(0.2f);
		Hit(ball, first, 10f, Vector3.zero);
		Hit(ball, second, 10f, new Vector3(0f, 5f, 0f));
		Hit(ball, second, 4f, new Vector3(0f, 5f, 0f));
		Assert.Equal(80f, Health(first));
		Assert.Equal(60f, Health(second));
		Assert.Equal(new[] { "+200", "+200 x 2" }, PopUps());
		Assert.Equal(new[] { 200, 400 }, m_Scores);
		Assert.Equal(40, CachedPlayerPrefs.GetInt("BTC_Pref_FireBallDamageValue", 0));
	}

	[Fact]
	public void WeakZoneOpensAtItsStageAndAHitThereDealsFullHealth()
	{
		GameObject building = Building("Building", Vector3.zero);
		Make("Wall", typeof(MeshRenderer)).transform.parent = building.transform;
		BreakableScript breakable = building.GetComponent<BreakableScript>();
		Material weak = new Material("Weak");
		// One stage opens at health 90, swaps in the weak material and marks the weak point; the
		// zone spans (-1, 1) to (1, -1).
		breakable.m_StaticDamageList = new[] { new BreakableScript.StaticDamageInfo { m_Enabled = true, m_WeakPointMaterial = true, m_SwapMaterial = weak, m_HealthStart = 90f } };
		breakable.m_WeakZoneTopLeft = new Vector2(-1f, 1f);
		breakable.m_WeakZoneBottomRight = new Vector2(1f, -1f);
		m_Points.GetComponent<GUITextAltFontScript>().m_AltFont = new Font();
		LaunchableScript ball = Ball(Vector3.zero);
		// Inside the zone but before the stage opens, the hit is ordinary: 100 to 94. The extra 4
		// damage reaches 90, the stage start, and the material has swapped one frame later.
		Hit(ball, building, 6f, new Vector3(0.5f, 0.5f, 0f));
		Assert.Equal(94f, Health(building));
		building.SendMessage("OnTakeDamage", 4f);
		Frames(1);
		Assert.StartsWith("Weak", building.GetComponentsInChildren<MeshRenderer>()[0].material.name);
		// x = 3 lies outside the zone, so this hit stays ordinary (90 to 78). The next hit at x =
		// 0.5 kills outright and scores 3000, and its pop-up uses the alt font.
		Hit(ball, building, 6f, new Vector3(3f, 0.5f, 0f));
		Assert.Equal(78f, Health(building));
		Hit(ball, building, 6f, new Vector3(0.5f, 0.5f, 0f));
		Assert.True(building.GetComponent<HealthScript>().IsDead());
		Assert.Equal(3000, m_Scores.Last());
		Assert.Same(m_Points.GetComponent<GUITextAltFontScript>().m_AltFont, GameObject.FindGameObjectsWithTag("Points").Last().guiText.font);
	}

	[Fact]
	public void BuildingsKnockingTogetherShareOnePopUpPerPair()
	{
		GameObject a = Building("A", Vector3.zero), b = Building("B", Vector3.right);
		Seconds(0.2f);
		// Three A–B contacts and one boulder contact leave A at 70 and B at 76, yet only two
		// pop-ups appear, +240 and +250, and their scores sum to 490.
		Hit(a, b, 6f, Vector3.zero);
		Hit(a, b, 6f, Vector3.zero);
		Hit(a, b, 3f, Vector3.zero);
		Hit(Tagged("Boulder", Make("Boulder", typeof(Collider))), a, 6f, Vector3.zero);
		Assert.Equal(70f, Health(a));
		Assert.Equal(76f, Health(b));
		Assert.Equal(new[] { "+240", "+250" }, PopUps());
		Assert.Equal(490, m_Scores.Sum());
		Assert.Equal(49, CachedPlayerPrefs.GetInt("BTC_Pref_CollDamageValue", 0));
	}

	[Fact]
	public void ExplosionDamagesWhatIsTaggedInItsRadius()
	{
		// Rock sits 1 unit from the blast, Building 2, Enemy 3 and Far 20. Building is expected
		// halved to 50 and pushed to x velocity 20, and Enemy killed. Far is untouched, and so is
		// Rock, though it is closest and carries no tag.
		GameObject building = Building("Building", new Vector3(2f, 0f, 0f)), far = Building("Far", new Vector3(20f, 0f, 0f));
		GameObject enemy = Tagged("Enemy", Building("Enemy", new Vector3(0f, 3f, 0f)));
		GameObject rock = Make("Rock", new Vector3(1f, 0f, 0f), typeof(Collider), typeof(HealthScript));
		GameObject tank = Tagged("Enemy", Make("Tank", new Vector3(-3f, 0f, 0f), typeof(Collider), typeof(HealthScript), typeof(ExplosionDeathScript)));
		// The tank's own blast radius is tiny. It survives the bomb, and after 500 damage it
		// counts as dead only once 0.8 s have passed.
		tank.GetComponent<ExplosionDeathScript>().m_ExplosionRadius = 0.1f;
		GameObject ground = Tagged("Ground", Make("Ground", new Vector3(0f, -1f, 0f), typeof(Collider)));
		LaunchableScript bomb = Ball(Vector3.zero, typeof(ExplosionDeathScript));
		Hit(bomb, ground, 10f, Vector3.zero);
		Frames(2);
		Assert.Equal(new[] { 50f, 100f, 0f, 100f }, new[] { Health(building), Health(far), Health(enemy), Health(rock) });
		Assert.Equal(20f, building.rigidbody.velocity.x, 3);
		Assert.Equal(150, CachedPlayerPrefs.GetInt("BTC_Pref_ExplosiveDamageValue", 0));
		Assert.Equal(1, CachedPlayerPrefs.GetInt("BTC_Pref_RoundEnemiesDestroyed", 0));
		Assert.False(tank.GetComponent<HealthScript>().IsDead());
		tank.SendMessage("OnTakeDamage", 500f);
		Seconds(0.8f);
		Assert.True(tank.GetComponent<HealthScript>().IsDead());
		Seconds(1.5f);
		// Unity objects convert to false once destroyed, which is how these checks detect removal.
		Assert.False(enemy);
	}

	[Fact]
	public void BurnWearsDownSlowlyNearTheEnd()
	{
		GameObject building = Building("Building", Vector3.zero);
		Make("Fire", typeof(BurnDamageScript)).transform.parent = building.transform;
		// 30 damage with a one-second burn time. Sampling once per cycle of one frame plus 0.99 s
		// gives 70, then 40, and then only one more point as the building nears its end.
		building.GetComponentInChildren<BurnDamageScript>().m_BurnDamage = 30f;
		building.GetComponentInChildren<BurnDamageScript>().m_BurnTime = 1f;
		List<float> health = new List<float>();
		for (int i = 0; i < 3; i++) { Frames(1); health.Add(Health(building)); Seconds(0.99f); }
		Assert.Equal(new[] { 70f, 40f, 39f }, health);
	}

	[Fact]
	public void ToppledBuildingTakesDamageWhileItLies()
	{
		GameObject fallen = Building("Fallen", Vector3.zero), standing = Building("Standing", Vector3.right);
		// Tilted 60 degrees about z. Seventy Stay contacts with the standing building, one per
		// frame, leave it at 50 while Standing keeps 100.
		fallen.transform.rotation = Quaternion.AngleAxis(60f, Vector3.forward);
		Frames(1);
		for (int i = 0; i < 70; i++)
		{
			Host.Contact(fallen.collider, standing.collider, Vector3.zero, Vector3.zero, Vector3.up, "Stay");
			Frames(1);
		}
		Assert.Equal(50f, Health(fallen));
		Assert.Equal(100f, Health(standing));
	}

	[Fact]
	public void DeadBuildingStopsHidesScoresAndGoes()
	{
		GameObject building = Building("Building", Vector3.zero);
		building.AddComponent<MeshRenderer>();
		Make("Roof", typeof(MeshRenderer)).transform.parent = building.transform;
		building.rigidbody.isKinematic = false;
		GameObject ground = Tagged("Ground", Make("Ground", -Vector3.up, typeof(Collider)));
		Frames(1);
		// A speed-60 fall onto the ground kills the building. Its collider becomes a trigger, its
		// body turns kinematic and every renderer, down to the child roof, is hidden. One break
		// sound names the building, 1000 and 600 are scored, and it is destroyed within 0.6 s.
		Hit(building, ground, 60f, Vector3.zero);
		Assert.True(building.collider.isTrigger && building.rigidbody.isKinematic);
		Assert.DoesNotContain(building.GetComponentsInChildren<MeshRenderer>(), r => r.enabled);
		Assert.Equal(new[] { building }, m_Sounds);
		Assert.Equal(new[] { 1000, 600 }, m_Scores);
		Assert.Equal(160, CachedPlayerPrefs.GetInt("BTC_Pref_CollDamageValue", 0));
		Assert.Equal(1, CachedPlayerPrefs.GetInt("BTC_Pref_RoundBuildingsDestroyed", 0));
		Seconds(0.6f);
		Assert.False(building);
	}

	[Fact]
	public void DamageStagesSwapMaterialThenMeshThenSpawn()
	{
		GameObject building = Building("Building", Vector3.zero);
		GameObject whole = Make("Whole", typeof(MeshRenderer)), cracked = Make("Cracked", typeof(MeshRenderer));
		whole.transform.parent = cracked.transform.parent = building.transform;
		// From 100, 25 damage gives 75, under the 80 stage, so the material swaps. 30 more gives
		// 45, under 50, and the mesh swap hides Whole and shows Cracked. 20 more gives 25, inside
		// 30 to 20, and smoke spawns as a child at the building's position plus up. 10 more gives
		// 15, past the 20 end, and the smoke is gone two frames later.
		building.GetComponent<BreakableScript>().m_StaticDamageList = new[]
		{
			new BreakableScript.StaticDamageInfo { m_Enabled = true, m_HealthStart = 80f, m_SwapMaterial = new Material("Cracks") },
			new BreakableScript.StaticDamageInfo { m_Enabled = true, m_HealthStart = 50f, m_SwapMesh = cracked },
			new BreakableScript.StaticDamageInfo { m_Enabled = true, m_HealthStart = 30f, m_HealthEnd = 20f, m_Parent = true,
				m_SpawnPrefab = Host.MakePrefab("Smoke").transform, m_SpawnOffset = Vector3.up },
		};
		Seconds(0.2f);
		building.SendMessage("OnTakeDamage", 25f);
		Frames(1);
		Assert.StartsWith("Cracks", whole.renderer.material.name);
		building.SendMessage("OnTakeDamage", 30f);
		Frames(1);
		Assert.False(whole.renderer.enabled);
		Assert.True(cracked.renderer.enabled);
		building.SendMessage("OnTakeDamage", 20f);
		Frames(1);
		GameObject smoke = GameObject.Find("Smoke(Clone)");
		Assert.Same(building.transform, smoke.transform.parent);
		Assert.Equal(Vector3.up, smoke.transform.position);
		building.SendMessage("OnTakeDamage", 10f);
		Frames(2);
		Assert.False(smoke);
	}

	[Fact]
	public void ShieldStopsLaunchablesInFlightAndFallsWithItsPowerSource()
	{
		GameObject generator = Building("Generator", new Vector3(5f, 0f, 0f));
		GameObject shield = Make("Shield", typeof(Collider), typeof(ShieldScript));
		shield.collider.isTrigger = true;
		shield.GetComponent<ShieldScript>().m_PowerSource = generator;
		shield.GetComponent<ShieldScript>().m_PointsPrefab = m_Points;
		// Held is made kinematic again after Ball, so the shield leaves it alone while the flying
		// ball is removed.
		LaunchableScript held = Ball(Vector3.zero), flying = Ball(Vector3.zero);
		held.rigidbody.isKinematic = true;
		Hit(held, shield, 10f, Vector3.zero);
		Hit(flying, shield, 10f, Vector3.zero);
		Frames(1);
		Assert.True(held);
		Assert.False(flying);
		// The shield outlasts its generator by at least one frame and is gone by 0.6 s, with 2500
		// scored.
		generator.SendMessage("OnTakeDamage", 500f);
		Frames(1);
		Assert.True(shield);
		Seconds(0.6f);
		Assert.False(shield);
		Assert.Equal(2500, m_Scores.Last());
		Assert.Equal(350, CachedPlayerPrefs.GetInt("BTC_Pref_FireBallDamageValue", 0));
	}

	[Fact]
	public void RainFallAndTouchRemoveWhatTheyShould()
	{
		GameObject rain = Make("Rain", typeof(Collider), typeof(RainVolumeScript));
		rain.collider.isTrigger = true;
		LaunchableScript ball = Ball(Vector3.zero);
		GameObject fallen = Make("Fallen", new Vector3(0f, -80f, 0f), typeof(KillYScript));
		GameObject hint = Make("Hint", typeof(DestroyOnTouchScript));
		// One Stay contact with the rain volume is enough for the ball to be gone within 1.9 s;
		// Fallen at y = -80 and Hint both outlast it.
		Host.Contact(ball.collider, rain.collider, Vector3.zero, Vector3.zero, Vector3.up, "Stay");
		Seconds(1.9f);
		Assert.False(ball);
		Assert.True(fallen && hint);
		// With Fire1 held, Fallen is gone within 0.5 s, while Hint survives that and is gone 0.6 s
		// later.
		Host.SetButton("Fire1", true);
		Seconds(0.5f);
		Assert.False(fallen);
		Assert.True(hint);
		Seconds(0.6f);
		Assert.False(hint);
	}
}
