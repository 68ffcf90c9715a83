/*
 * Checks that the creature and hint scripts react to the game's broadcasts. Sprite registers a
 * per-character prefab whose animated sprite clip lasts one second, and Placeholder adds a layer 8
 * mesh the creature scripts are given. Tests broadcast Messenger events, move time on with Seconds
 * and read the sprite's current clip, renderer states, parents, and whether hint objects still
 * exist.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The creature and hints: BabyZillaAnimScript with BabyZillaLoadScript, CharacterSelectAnimScript, TutorialScript.
public class CreatureTests : GameTest
{
	/// <summary>
	/// The prefab is named Zilla, then the character, then AnimatedSpritePrefab; its sprite's
	/// clipLength is set to 1, and the waits of 1.1 and 1.6 seconds below are longer than that.
	/// </summary>
	static void Sprite(string character)
	{
		Host.MakePrefab("Zilla" + character + "AnimatedSpritePrefab").AddComponent<tk2dAnimatedSprite>().clipLength = 1f;
	}

	static GameObject Placeholder(GameObject parent)
	{
		GameObject placeholder = Make("Placeholder", typeof(MeshRenderer));
		placeholder.layer = 8;
		placeholder.transform.parent = parent.transform;
		return placeholder;
	}

	[Fact]
	public void CreatureAnimatesWithTheGamesEvents()
	{
		Sprite("Burny");
		List<GameObject> breaths = new List<GameObject>();
		Messenger<GameObject>.AddListener("breathesound", breaths.Add);
		GameObject zilla = null, placeholder = null;
		Scene("BTC_Night_01", () =>
		{
			zilla = Make("BabyZilla");
			placeholder = Placeholder(zilla);
			zilla.AddComponent<BabyZillaAnimScript>().m_PlaceHolder = placeholder;
		});
		Frames(1);
		tk2dAnimatedSprite sprite = zilla.GetComponentInChildren<tk2dAnimatedSprite>();
		// Once started the placeholder is hidden and the spawned sprite is on the placeholder's
		// layer 8.
		Assert.False(placeholder.renderer.enabled);
		Assert.Equal(8, sprite.gameObject.layer);
		Assert.Equal("ZillaIdle", sprite.CurrentClip);
		Messenger<GameObject>.Broadcast("launchable pull", zilla);
		Assert.Equal("ZillaBreathe", sprite.CurrentClip);
		Messenger<GameObject>.Broadcast("launcher launch", zilla);
		Assert.Equal("ZillaBlow", sprite.CurrentClip);
		// After blowing, and again after eating, the sprite has to be back on ZillaIdle once the
		// wait is over.
		Seconds(1.6f);
		Assert.Equal("ZillaIdle", sprite.CurrentClip);
		Messenger.Broadcast("yum eaten");
		Assert.Equal("ZillaEat", sprite.CurrentClip);
		Seconds(1.1f);
		Assert.Equal("ZillaIdle", sprite.CurrentClip);
		Messenger.Broadcast("power select");
		Assert.Equal("ZillaGrin", sprite.CurrentClip);
		Messenger.Broadcast("power deselect");
		Assert.Equal("ZillaIdle", sprite.CurrentClip);
		Messenger.Broadcast("zilla killed");
		// A kill followed by a lost round leaves the creature cowering, and the breath sound was
		// broadcast once, for the pulled creature.
		Messenger<bool>.Broadcast("roundend", false);
		Assert.Equal("ZillaCower", sprite.CurrentClip);
		Assert.Equal(new[] { zilla }, breaths);
	}

	[Fact]
	public void CharacterSelectGrinsForTheChosenCharacter()
	{
		Sprite("Burny");
		Sprite("Spiky");
		CharacterSelectAnimScript burny = null, spiky = null;
		Scene("BTC_Menu_Chars", () =>
		{
			burny = Make("Burny").AddComponent<CharacterSelectAnimScript>();
			burny.m_Placeholder = Placeholder(burny.gameObject);
			spiky = Make("Spiky").AddComponent<CharacterSelectAnimScript>();
			spiky.m_Placeholder = Placeholder(spiky.gameObject);
			// Burny's prefab comes from its object name and Spiky's from the override, as the
			// clone names show; only Burny grins.
			spiky.m_NameOverride = "Spiky";
		});
		Frames(1);
		Assert.Equal("ZillaBurnyAnimatedSpritePrefab(Clone)", burny.GetComponentInChildren<tk2dAnimatedSprite>().name);
		Assert.Equal("ZillaSpikyAnimatedSpritePrefab(Clone)", spiky.GetComponentInChildren<tk2dAnimatedSprite>().name);
		Assert.Equal("ZillaGrin", burny.GetComponentInChildren<tk2dAnimatedSprite>().CurrentClip);
		Assert.Equal("ZillaIdle", spiky.GetComponentInChildren<tk2dAnimatedSprite>().CurrentClip);
	}

	/// <summary>
	/// The hint holds an Arrow with a Tip beneath it, both hidden; among the hint's MeshRenderers
	/// index 0 is the arrow and index 1 the tip.
	/// </summary>
	static TutorialScript Hint(string name)
	{
		GameObject hint = Make(name, typeof(TutorialScript));
		GameObject arrow = Make("Arrow", typeof(MeshRenderer)), tip = Make("Tip", typeof(MeshRenderer));
		arrow.transform.parent = hint.transform;
		tip.transform.parent = arrow.transform;
		arrow.renderer.enabled = tip.renderer.enabled = false;
		return hint.GetComponent<TutorialScript>();
	}

	[Fact]
	public void HintsShowAndGoOnEatAndLaunch()
	{
		TutorialScript onEat = null, onLaunch = null;
		GameObject ball = null;
		Scene("BTC_Night_01", () =>
		{
			onEat = Hint("EatHint");
			onEat.m_ShowOnEat = true;
			onLaunch = Hint("LaunchHint");
			onLaunch.m_ShowOnLaunch = onLaunch.m_AttachToLaunchable = true;
			ball = Make("Ball", typeof(LaunchableScript), typeof(Collider), typeof(Rigidbody));
			// Kinematic, so the fixed steps apply no gravity and the ball stays where it is.
			ball.rigidbody.isKinematic = true;
		});
		Frames(1);
		Messenger<GameObject>.Broadcast("launcher launch", ball);
		// The launch hint moves onto the ball and shows its tip, while the eat hint stays hidden.
		Assert.Same(ball.transform, onLaunch.transform.parent);
		Assert.True(onLaunch.GetComponentsInChildren<MeshRenderer>()[1].enabled);
		Assert.False(onEat.GetComponentInChildren<MeshRenderer>().enabled);
		Seconds(1.1f);
		// Both hints still exist 1.1 seconds after the first launch.
		Assert.True(onLaunch && onEat);
		Messenger.Broadcast("yum eaten");
		Assert.True(onEat.GetComponentsInChildren<MeshRenderer>()[1].enabled);
		// After eating and a second launch, both hints still exist at 0.9 seconds and both are
		// destroyed by 1.1 seconds.
		Messenger<GameObject>.Broadcast("launcher launch", ball);
		Seconds(0.9f);
		Assert.True(onLaunch && onEat);
		Seconds(0.2f);
		Assert.False(onLaunch || onEat);
	}
}
