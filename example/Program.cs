// The start. Unity can't run here, so this does the engine's part through the stand-in's Host: it builds
// the scenes from code (art, sounds and sprites are blank placeholders), runs frames, gives touch input
// and reports contacts as the physics engine would. The game's own scripts do the rest.
using System;
using UnityEngine;

static class Program
{
	/// <summary>
	/// The last scene name printed. Main sets it right after the first load and Run updates it, so
	/// each scene is named once.
	/// </summary>
	static string s_Scene = string.Empty;
	/// <summary>
	/// The object carried by the most recent "launcher launch" broadcast. Shoot reads its rigidbody
	/// and collider, and the value stays set from one shot to the next.
	/// </summary>
	static GameObject s_Launched;

	/// <summary>
	/// Scenes and listeners are registered before the first scene loads. Messenger's tables are
	/// static and these listeners are never removed, so they hear every later scene.
	/// </summary>
	static void Main()
	{
		Host.Reset();
		Host.SetPlatform(RuntimePlatform.Android);
		// Both night scenes are built by Level, so they share one layout. Their names must match
		// the level names given to LevelInfo and to the Night 1 button.
		Host.AddScene("BTC_Menu_MainMenu", MainMenu);
		Host.AddScene("BTC_Night_01", Level);
		Host.AddScene("BTC_Night_02", Level);
		// This scene holds only the GUIText named Bucks, which Main reads after the first
		// "loadlevel" request.
		Host.AddScene("BTC_Menu_AwardBucks_NextLevel", () => Gui("Bucks", 0.5f, 0.8f, false).AddComponent<BucksTotalScript>());
		SoundPrefab("ZillaBurnyBreatheSoundPrefab");
		SoundPrefab("ZillaBurnyFireballLaunchSoundPrefab");

		Messenger<GameObject>.AddListener("launcher launch", launched => s_Launched = launched);
		// These listeners only print, so the console lists the game's events between the scene
		// lines.
		Messenger.AddListener("zilla hide", () => Console.WriteLine("  zilla hide"));
		Messenger.AddListener("zilla show", () => Console.WriteLine("  zilla show"));
		Messenger<int>.AddListener("score", score => Console.WriteLine("  score pop-up +" + score));
		Messenger<bool>.AddListener("roundend", success => Console.WriteLine("  round result: " + (success ? "success" : "failure")));
		Messenger<int>.AddListener("updatehighscore", total => Console.WriteLine("  summary total: " + total));

		Host.LoadFirstScene("BTC_Menu_MainMenu");
		// Recording the first scene here keeps Run from printing it a second time.
		Console.WriteLine("scene " + (s_Scene = Application.loadedLevelName));
		Run(0.5f);
		Console.WriteLine("tap the level button");
		Tap("Night 1");
		Run(1f);

		// The pointer ends three units left of the press point at x -7. Shoot reports the contact
		// whatever the aim, so the drag only sets the launch velocity that is printed and passed
		// on.
		Shoot(GameObject.FindWithTag("Building"), new Vector3(-10f, 0f, 0f));
		Run(3f);
		Console.WriteLine("tap back to the creature");
		Tap("Back");
		Run(3f);
		Shoot(GameObject.FindWithTag("Enemy"), new Vector3(-10f, -1.5f, 0f));
		Run(10f);

		LoadManagerScript load = GameObject.FindWithTag("LoadManager").GetComponent<LoadManagerScript>();
		// The score is read through the check-value scheme, so a stored score whose "_Check" entry
		// doesn't match reads as 0.
		int best = EncryptedPlayerPrefs.GetInt("BTC_HighScore_Encrypt_BTC_Night_01", 0);
		string[] medals = { "none", "bronze", "silver", "gold" };
		// GetMedalIndex's result is shifted by one into the array, so -1 reads "none" and 0 to 2
		// read bronze to gold. Any other result would fall outside the array.
		Console.WriteLine("  best score: " + best + ", medal: " + medals[load.GetMedalIndex("BTC_Night_01", best) + 1]);

		Console.WriteLine("next level");
		// Each request is followed by a second of frames, which gives the load time to happen and
		// gives Run the chance to print the new scene.
		Messenger<string>.Broadcast("loadlevel", "NextLevel");
		Run(1f);
		// Bucks exists only in the award scene, so this line depends on the request above having
		// loaded it.
		Console.WriteLine("  bucks total: " + GameObject.Find("Bucks").guiText.text);
		Messenger<string>.Broadcast("loadlevel", "NextLevel");
		Run(1f);
	}

	// Frames of 1/60 s; says each scene as it loads.
	static void Run(float seconds)
	{
		// The loop runs seconds × 60 frames, bounded by a float comparison: 0.1 s gives 6 frames
		// and 0.5 s gives 30. A change of scene during Shoot, which calls RunFrames directly, is
		// printed at the next Run.
		for (int i = 0; i < seconds * 60f; i++)
		{
			Host.RunFrames(1);
			if (Application.loadedLevelName == s_Scene) continue;
			s_Scene = Application.loadedLevelName;
			Console.WriteLine("scene " + s_Scene);
		}
	}

	// The player's finger: down on the launchable the creature holds, dragged back to a world point for a
	// second, then lifted, so the shot flies the other way; then the contact with the target at the launch
	// speed, as the physics engine would report it.
	static void Shoot(GameObject target, Vector3 pointer)
	{
		// The press lands one unit right of the creature, the spot that Level's launchable offset
		// (1, 0, 0) names. LauncherInputScript starts a pull on any press that hits no bubble, yum
		// or throwable while a launchable is loaded.
		Host.SetMouse(Camera.main.WorldToScreenPoint(GameObject.FindWithTag("BabyZilla").transform.position + Vector3.right));
		Host.SetButton("Fire1", true);
		// One frame with the button down lets the press count as a new one.
		Host.RunFrames(1);
		Host.SetMouse(Camera.main.WorldToScreenPoint(pointer));
		// The button is held for a second, and the input script updates the launch parameters on
		// each of these frames.
		Host.RunFrames(60);
		Host.SetButton("Fire1", false);
		// On the release frame the input script launches and lets go of the launchable. s_Launched
		// must be set by then, or the next line fails.
		Host.RunFrames(1);
		// The velocity is taken before the contact, which uses it as the relative velocity and its
		// reverse as the normal. A velocity of (12, 3, 0) gives a normal of about (-0.97, -0.24,
		// 0).
		Vector3 velocity = s_Launched.rigidbody.velocity;
		Console.WriteLine("  launch at " + target.name + ", speed " + velocity.magnitude.ToString("0.0"));
		Host.RunFrames(1);
		// The hit point given is the target's centre, not where the shot would meet it.
		Host.Contact(s_Launched.collider, target.collider, velocity, target.transform.position, -velocity.normalized);
	}

	// A finger's tap on a GUI button.
	static void Tap(string button)
	{
		// GUI objects are placed in 0..1 screen fractions, so the centre scales to pixels: x 0.5
		// on a screen 800 wide gives 400.
		Vector3 position = GameObject.Find(button).transform.position;
		Vector2 centre = new Vector2(position.x * Screen.width, position.y * Screen.height);
		Host.SetTouches(new Touch { position = centre, phase = TouchPhase.Began });
		Run(0.1f);
		// Began and Ended are each held for 6 frames, and the empty call afterwards leaves no
		// touches for later frames.
		Host.SetTouches(new Touch { position = centre, phase = TouchPhase.Ended });
		Run(0.1f);
		Host.SetTouches();
	}

	/// <summary>
	/// Level makes no managers, yet Main finds the LoadManager while a night level is loaded, so
	/// the managers made here must outlast the scene change.
	/// </summary>
	static void MainMenu()
	{
		GameObject manager = Manager("LoadManager", typeof(LoadManagerScript));
		LoadManagerScript load = manager.GetComponent<LoadManagerScript>();
		GameObject fade = Gui("Fade", 0.5f, 0.5f, true);
		// The fade texture is made a child of the load manager and is its only load texture.
		fade.transform.parent = manager.transform;
		load.m_LoadTextureList = new[] { fade };
		// There is one stage, Night, without visuals. BTC_Night_01 leads to BTC_Night_02, and both
		// use medal scores of 100, 300 and 600.
		load.m_StageProgressionList = new[] { new LoadManagerScript.StageProgressionInfo
		{
			m_StageName = "Night",
			m_StageVisualsList = new LoadManagerScript.StageVisualsInfo[0],
			m_LevelProgressionList = new[] { LevelInfo("BTC_Night_01", "BTC_Night_02"), LevelInfo("BTC_Night_02", string.Empty) },
		} };

		SoundManagerScript sound = Manager("SoundManager", typeof(SoundManagerScript), typeof(AudioSource)).GetComponent<SoundManagerScript>();
		sound.m_GameSoundPrefab = SoundPrefab("GameSound");
		MusicManagerScript music = Manager("MusicManager", typeof(MusicManagerScript), typeof(AudioSource)).GetComponent<MusicManagerScript>();
		// The two prefixes cover every scene name registered in Main, and each is given a silent
		// 60-second clip.
		music.m_LevelMusicList = new[]
		{
			new MusicManagerScript.LevelMusicInfo { m_LoadedLevelPrefix = "BTC_Menu", m_MusicClip = new AudioClip("MenuMusic", 60f) },
			new MusicManagerScript.LevelMusicInfo { m_LoadedLevelPrefix = "BTC_Night", m_MusicClip = new AudioClip("NightMusic", 60f) },
		};
		Manager("PerformanceManager", typeof(PerformanceManagerScript));
		Manager("OnlineTablesManager", typeof(GUITexture), typeof(OnlineTablesManagerScript));
		Manager("StoreManager", typeof(StoreManagerScript));
		MainCamera();
		// Tap finds this button by its name, Night 1.
		Gui("Night 1", 0.5f, 0.5f, true).AddComponent<LevelSelectButtonScript>().m_LevelName = "BTC_Night_01";
	}

	static void Level()
	{
		MainCamera().AddComponent<CamControlScript>();
		Gui("Back", 0.1f, 0.1f, true).AddComponent<BackToZillaScript>();
		// LauncherInputScript's Start fetches LauncherScript and BabyZillaScript from its own
		// object, so all three must stay together. The BabyZilla tag is how Shoot finds the
		// creature.
		GameObject zilla = Make("BabyZilla", "BabyZilla", new Vector3(-8f, 0f, 0f), typeof(MeshRenderer), typeof(LauncherScript), typeof(BabyZillaScript), typeof(LauncherInputScript));
		LauncherScript launcher = zilla.GetComponent<LauncherScript>();
		launcher.m_LaunchableOffset = new Vector3(1f, 0f, 0f);
		launcher.m_SpawnLaunchable = Host.MakePrefab("Fireball").transform;
		launcher.m_SpawnLaunchable.tag = "Launchable";
		// Shoot needs a rigidbody and a collider on the launched copy, and these components give
		// it both.
		foreach (Type t in new[] { typeof(Collider), typeof(Rigidbody), typeof(MeshRenderer), typeof(CamTrackScript), typeof(LaunchableScript) })
			launcher.m_SpawnLaunchable.gameObject.AddComponent(t);

		GameObject points = Host.MakePrefab("Points");
		points.tag = "Points";
		foreach (Type t in new[] { typeof(GUIText), typeof(PointsScript), typeof(GUITextToWorldScript), typeof(TextColorScript), typeof(GUITextAltFontScript) })
			points.AddComponent(t);
		// Both targets share one Points prefab, and their tags are how Main picks each one to
		// shoot at.
		Target("Building", new Vector3(6f, 0f, 0f), points.transform);
		Target("Enemy", new Vector3(6f, 3f, 0f), points.transform);

		Make("RoundManager", "RoundManager", Vector3.zero, typeof(RoundManagerScript)).GetComponent<RoundManagerScript>().m_RoundSummaryPrefab = Summary();
		Gui("Score", 0.1f, 0.9f, false).AddComponent<ScoreScript>();
		Gui("Best", 0.9f, 0.9f, false).AddComponent<HighScoreScript>();
	}

	// The round summary: its title, and counters that count the fire damage into the total and the total
	// into "updatehighscore", which saves the best score and pays the bucks.
	static Transform Summary()
	{
		GameObject summary = Host.MakePrefab("RoundSummary");
		Gui("Title", 0.5f, 0.8f, false).AddComponent<RoundSummaryTitleScript>().transform.parent = summary.transform;
		GUITextFromPlayerPrefScript fire = Gui("Fire", 0.5f, 0.6f, false).AddComponent<GUITextFromPlayerPrefScript>();
		fire.transform.parent = summary.transform;
		fire.m_PlayerPref = "BTC_Pref_FireBallDamageValue";
		fire.m_StringPref = false;
		fire.m_AddToPref = "BTC_Pref_TotalCountDamage";
		fire.m_AddToScoreMult = 10;
		fire.m_StepTime = 0.5f;
		fire.m_CountDoneEvent = "firecountdone";
		GUITextFromPlayerPrefScript total = Gui("Total", 0.5f, 0.4f, false).AddComponent<GUITextFromPlayerPrefScript>();
		total.transform.parent = summary.transform;
		total.m_PlayerPref = "BTC_Pref_TotalCountDamage";
		total.m_StringPref = false;
		total.m_StepTime = 0.5f;
		// The total counter starts on the fire counter's done event, so the two counters run one
		// after the other.
		total.m_StartCountEvent = "firecountdone";
		total.m_CountDoneEvent = "updatehighscore";
		total.m_CountDoneStandardEvent = "LastCountDone";
		return summary.transform;
	}

	static void Target(string tag, Vector3 position, Transform points)
	{
		GameObject target = Make(tag, tag, position, typeof(Collider), typeof(Rigidbody), typeof(MeshRenderer), typeof(HealthScript), typeof(BreakableScript));
		target.rigidbody.isKinematic = true;
		target.GetComponent<HealthScript>().m_HealthMax = 10f;
		target.GetComponent<HealthScript>().m_DieTime = 1f;
		target.GetComponent<BreakableScript>().m_PointsPrefab = points;
		target.GetComponent<BreakableScript>().m_DeathPoints = true;
	}

	static LoadManagerScript.LevelProgressionInfo LevelInfo(string name, string next)
	{
		return new LoadManagerScript.LevelProgressionInfo
		{
			m_LevelName = name, m_NextLevelName = next, m_StageNameOverride = string.Empty,
			m_BronzeScore = 100, m_SilverScore = 300, m_GoldScore = 600,
		};
	}

	static GameObject Make(string name, string tag, Vector3 position, params Type[] components)
	{
		GameObject go = new GameObject(name);
		go.tag = tag;
		go.transform.position = position;
		foreach (Type t in components) go.AddComponent(t);
		return go;
	}

	/// <summary>
	/// A manager's name also serves as its tag, which is how Main finds the LoadManager by tag.
	/// </summary>
	static GameObject Manager(string name, params Type[] components) { return Make(name, name, Vector3.zero, components); }

	/// <summary>
	/// The camera sits 20 units from the z = 0 plane where the level objects stand. With the 60°
	/// field of view, and if it faces that plane, about 11.5 units above and below the centre fit
	/// on screen.
	/// </summary>
	static GameObject MainCamera() { return Make("Main Camera", "MainCamera", new Vector3(0f, 0f, -20f), typeof(Camera)); }

	// A GUI element at a screen point (0..1); a texture is a blank placeholder.
	static GameObject Gui(string name, float x, float y, bool texture)
	{
		GameObject go = Make(name, "Untagged", new Vector3(x, y, 0f), texture ? typeof(GUITexture) : typeof(GUIText));
		go.transform.localScale = new Vector3(0.2f, 0.1f, 1f);
		return go;
	}

	// A one-shot sound object with a silent clip.
	static Transform SoundPrefab(string name)
	{
		GameObject sound = Host.MakePrefab(name);
		// The 1-second silent clip makes the stub's AudioSource report playing for one second
		// after Play.
		sound.AddComponent<AudioSource>().clip = new AudioClip(name, 1f);
		sound.AddComponent<GameSoundScript>();
		return sound.transform;
	}
}
