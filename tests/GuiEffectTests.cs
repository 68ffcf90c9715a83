/*
 * Attaches single GUI effect components to bare objects under a main-menu scene and steps frames,
 * sometimes with a set time step. It then checks positions, alphas, insets and child objects. Gui
 * builds each object with its GUI element first and the effect second, named after the effect
 * type. Several checks send a level-load or show/hide broadcast through the messenger and watch
 * the response.
 */
using UnityEngine;
using Xunit;

// GUI effects.
public class GuiEffectTests : GameTest
{
	public GuiEffectTests()
	{
		Scene("BTC_Menu_MainMenu", () => Levels.MainCamera());
	}

	static T Gui<T>(Vector3 position, System.Type element) where T : Component
	{
		// The element is added before T, so T's object already holds its GUITexture or GUIText
		// when T is attached.
		return Make(typeof(T).Name, position, element).AddComponent<T>();
	}

	[Fact]
	public void FadesRiseToTheirAlphaAndFallOnLoad()
	{
		// The starting alpha 0.8 is the level the fade returns to: below 0.2 after one frame, 0.8
		// again after a second.
		GUIFadeInOutScript texture = Gui<GUIFadeInOutScript>(Vector3.zero, typeof(GUITexture));
		texture.guiTexture.color = new Color(1f, 1f, 1f, 0.8f);
		GUITextFadeInOutScript text = Gui<GUITextFadeInOutScript>(Vector3.zero, typeof(GUIText));
		GUITextFadeOutScript fadeOut = Gui<GUITextFadeOutScript>(Vector3.zero, typeof(GUIText));
		fadeOut.m_StartFadeTime = 1.5f;
		fadeOut.m_Rate = 3f;
		Frames(1);
		Assert.True(texture.guiTexture.color.a < 0.2f && text.guiText.material.color.a < 0.2f);
		// The disabled text stays faded, and the fade-out with a 1.5 s start is still fully opaque
		// after the first second.
		text.guiText.enabled = false;
		Seconds(1f);
		Assert.Equal(0.8f, texture.guiTexture.color.a, 2);
		Assert.True(text.guiText.material.color.a < 0.2f);
		Assert.Equal(1f, fadeOut.guiText.material.color.a);
		// A loadlevel broadcast sends the fades downward: within a second the texture is at 0 and
		// the fade-out text below 0.1.
		Messenger<string>.Broadcast("loadlevel", "BTC_Nowhere");
		Seconds(1f);
		Assert.Equal(0f, texture.guiTexture.color.a, 2);
		Assert.True(fadeOut.guiText.material.color.a < 0.1f);
	}

	[Fact]
	public void RollOnsEaseInAndUnlockTheirLevelButtonOnArrival()
	{
		GUIRollOnScript rollOn = Gui<GUIRollOnScript>(new Vector3(0.5f, 0.5f, 0f), typeof(GUITexture));
		// With offset -1 and rate 10 the roll-on is expected at -1/3 after the first frame and at
		// 0.5 a second later.
		rollOn.m_StartOffset = new Vector3(-1f, 0.5f, 0f);
		rollOn.m_Rate = 10f;
		GameObject button = Make("Level1", new Vector3(0.5f, 0.5f, 0f), typeof(GUITexture), typeof(LevelSelectButtonScript));
		button.GetComponent<LevelSelectButtonScript>().m_LevelName = "BTC_Night_01";
		GUIRollOnOffScript rollOnOff = button.AddComponent<GUIRollOnOffScript>();
		// The level button waits at x = 2 until showlevels. A click during its roll-on broadcasts
		// no unpausegame, a click once it has arrived at 0.5 does, and hidelevels sends it back to
		// 2.
		rollOnOff.m_StartPosition = new Vector3(2f, 0.5f, 0f);
		rollOnOff.m_RollOnMessage = "showlevels";
		rollOnOff.m_RollOffMessage = "hidelevels";
		rollOnOff.m_MoveRate = 2f;
		rollOnOff.m_LerpMovement = false;
		Frames(1);
		Assert.Equal(-1f / 3f, rollOn.transform.position.x, 3);
		Seconds(1f);
		Assert.Equal(2f, button.transform.position.x);
		Listen("unpausegame");
		Messenger.Broadcast("showlevels");
		Frames(1);
		button.SendMessage("OnButtonClick");
		Assert.Equal(0, Heard["unpausegame"]);
		Seconds(1f);
		Assert.Equal(0.5f, rollOn.transform.position.x, 2);
		Assert.Equal(0.5f, button.transform.position.x, 2);
		button.SendMessage("OnButtonClick");
		Assert.Equal(1, Heard["unpausegame"]);
		Messenger.Broadcast("hidelevels");
		Seconds(1f);
		Assert.Equal(2f, button.transform.position.x, 2);
	}

	[Fact]
	public void RiseWaveAndPulsesMoveWithTime()
	{
		GUIRiseScript rise = Gui<GUIRiseScript>(Vector3.zero, typeof(GUIText));
		GUITextureWaveScript wave = Gui<GUITextureWaveScript>(new Vector3(0.5f, 0.5f, 0f), typeof(GUITexture));
		wave.m_MaxWaveOffset = new Vector3(0.1f, 0f, 0f);
		GUIAlphaScript alpha = Gui<GUIAlphaScript>(Vector3.zero, typeof(GUITexture));
		alpha.guiTexture.color = new Color(1f, 1f, 1f, 1f);
		MatAlphaScript mat = Gui<MatAlphaScript>(Vector3.zero, typeof(MeshRenderer));
		// The asserted values fit the second argument being the frame's time step. Steps 0, π/2
		// and π put the running time at 0, π/2 and 3π/2, where sine is 0, 1 and -1. That matches
		// alpha 0.625 ± 0.375 and wave 0.5 ± 0.1, while Rise has climbed π/2 by the second step.
		Host.RunFrames(1, 0f);
		Assert.Equal(0.625f, alpha.guiTexture.color.a);
		Host.RunFrames(1, Mathf.PI / 2f);
		Assert.Equal(Mathf.PI / 2f, rise.transform.position.y, 4);
		Assert.Equal(0.6f, wave.transform.position.x, 4);
		Assert.Equal(1f, alpha.guiTexture.color.a, 4);
		Assert.Equal(1f, mat.renderer.material.GetColor("_Color").a, 4);
		Host.RunFrames(1, Mathf.PI);
		Assert.Equal(0.4f, wave.transform.position.x, 4);
		Assert.Equal(0.25f, alpha.guiTexture.color.a, 4);
		Assert.Equal(0.25f, mat.renderer.material.GetColor("_Color").a, 4);
	}

	[Fact]
	public void ShadowsFollowTheirText()
	{
		TextShadowScript one = Gui<TextShadowScript>(new Vector3(0f, 0f, 5f), typeof(GUIText));
		TextShadowScript four = Gui<TextShadowScript>(Vector3.zero, typeof(GUIText));
		// With m_NumShadows 2 the object is expected to end with four children.
		four.m_NumShadows = 2;
		Frames(2);
		one.guiText.text = "Burn";
		one.guiText.material.color = new Color(1f, 0f, 0f, 0.5f);
		// Each shadow copies the text and alpha but is black, sits 2.5 px to the right and 0.5
		// lower in z (5 to 4.5). Disabling the script removes every shadow child.
		Frames(1);
		GUIText shadow = one.transform.GetComponentsInChildren<GUIText>()[1];
		Assert.Equal("Burn", shadow.text);
		Assert.Equal(new Color(0f, 0f, 0f, 0.5f).ToString(), shadow.material.color.ToString());
		Assert.Equal(2.5f, shadow.pixelOffset.x);
		Assert.Equal(4.5f, shadow.transform.position.z);
		Assert.Equal(4, four.transform.childCount);
		one.enabled = false;
		Frames(1);
		Assert.Equal(0, one.transform.childCount);
	}

	[Fact]
	public void TextToTextureBlanksTheFirstMatch()
	{
		Texture fire = new Texture(), coin = new Texture();
		GUITextToTextureScript swap = Gui<GUITextToTextureScript>(Vector3.zero, typeof(GUIText));
		// List order decides. [coin] comes first in the list though [fire] comes first in the
		// text, so only [coin] turns into six spaces and the TextToTexture object shows the coin
		// texture.
		swap.m_TextToTextureList = new[]
		{
			new GUITextToTextureScript.TextToTextureInfo { m_String = "[coin]", m_Texture = coin },
			new GUITextToTextureScript.TextToTextureInfo { m_String = "[fire]", m_Texture = fire },
		};
		swap.guiText.text = "Burn [fire] for [coin]";
		Frames(2);
		Assert.Equal("Burn [fire] for       ", swap.guiText.text);
		Assert.Same(coin, GameObject.Find("TextToTexture").guiTexture.texture);
	}

	[Fact]
	public void BackgroundScalesToCoverTheScreen()
	{
		// Screen 960×800 against a 480×320 inset: width needs scale 2 and height 2.5. The larger
		// wins, giving 1200×800 centred at (-600, -400), which covers the whole screen.
		Host.SetScreen(960, 800);
		GUITextureScaleToFit fit = Gui<GUITextureScaleToFit>(Vector3.zero, typeof(GUITexture));
		fit.guiTexture.pixelInset = new Rect(-240f, -160f, 480f, 320f);
		Frames(1);
		Rect inset = fit.guiTexture.pixelInset;
		Assert.Equal(new[] { -600f, -400f, 1200f, 800f }, new[] { inset.x, inset.y, inset.width, inset.height });
	}

	[Fact]
	public void CreditsWrapAndTheIntroStopsAtItsEdge()
	{
		GameObject credits = Make("Credits", typeof(CreditsScrollScript));
		credits.GetComponent<CreditsScrollScript>().m_ScrollRate = 0.5f;
		GameObject line = Make("Line", new Vector3(0.5f, 0.4f, 0f), typeof(GUIText));
		line.transform.parent = credits.transform;
		IntroScrollScript intro = Gui<IntroScrollScript>(Vector3.zero, typeof(GUITexture));
		intro.guiTexture.pixelInset = new Rect(0f, 0f, 1160f, 640f);
		// With a zero step the line starts at -0.6. Four steps of 0.5 at rate 0.5 move it 1.0 to
		// 0.4, and five more wrap it to -0.5. The intro inset holds at 0 over the first 2 s,
		// reaches -80 after 2.5 s more and stops at -200.
		Host.RunFrames(1, 0f);
		Assert.Equal(-0.6f, line.transform.position.y, 4);
		Host.RunFrames(4, 0.5f);
		Assert.Equal(0.4f, line.transform.position.y, 4);
		Assert.Equal(0f, intro.guiTexture.pixelInset.x);
		Host.RunFrames(5, 0.5f);
		Assert.Equal(-0.5f, line.transform.position.y, 4);
		Assert.Equal(-80f, intro.guiTexture.pixelInset.x, 2);
		Host.RunFrames(20, 0.5f);
		Assert.Equal(-200f, intro.guiTexture.pixelInset.x, 2);
	}

	[Fact]
	public void MeshPinsItsGuiAndCameraDistanceKeepsItsSize()
	{
		GameObject marker = Make("Marker", new Vector3(0f, 0f, 0f), typeof(MeshToGUIScript));
		GameObject icon = Make("Icon", typeof(GUITexture));
		GameObject mesh = Make("Mesh", typeof(MeshRenderer));
		icon.transform.parent = mesh.transform.parent = marker.transform;
		ScaleCamDistanceScript scale = Make("Far", new Vector3(0f, 0f, 80f), typeof(ScaleCamDistanceScript)).GetComponent<ScaleCamDistanceScript>();
		Make("Label").transform.parent = scale.transform;
		scale.transform.localScale = new Vector3(2f, 2f, 1f);
		Frames(1);
		Assert.Equal(new Vector3(0.5f, 0.5f, 0f), icon.transform.position);
		Assert.False(mesh.renderer.enabled);
		// Pixels per unit: 960 over the visible width at distance 100, which is 2·100·tan 30° (sin
		// 30° over √0.75) times 1.5. The parent is expected at 20/perUnit and its child at
		// 2/(that), so their product stays at the 2 set before the frame.
		float perUnit = 960f / (2f * 100f * Mathf.Sin(Mathf.PI / 6f) / Mathf.Sqrt(0.75f) * 1.5f);
		Assert.Equal(20f / perUnit, scale.transform.localScale.x, 3);
		Assert.Equal(2f * perUnit / 20f, scale.transform.GetComponentsInChildren<Transform>()[1].localScale.x, 3);
	}
}
