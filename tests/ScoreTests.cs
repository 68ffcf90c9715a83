/*
 * Checks the on-screen score text and the pop-up text that follows a world point, both in a
 * BTC_Night_01 scene.
 */
using UnityEngine;
using Xunit;

// Score display: ScoreScript, GUITextToWorldScript, TextColorScript, GUITextAltFontScript.
public class ScoreTests : GameTest
{
	[Fact]
	public void ScoreCountsUpOnScreenAndHidesAtTheEnd()
	{
		GameObject score = null;
		Scene("BTC_Night_01", () => score = Make("Score", typeof(GUIText), typeof(ScoreScript)));
		Frames(1);
		Assert.Equal("Damage: 0", score.guiText.text);
		// The two scores total 1200. The text climbs 500 per frame from 0, through 500 and 1000,
		// and stops at 1200 instead of overshooting.
		Messenger<int>.Broadcast("score", 1000);
		Messenger<int>.Broadcast("score", 200);
		string[] shown = new string[3];
		for (int i = 0; i < 3; i++) { Frames(1); shown[i] = score.guiText.text; }
		Assert.Equal(new[] { "Damage: 500", "Damage: 1000", "Damage: 1200" }, shown);
		Messenger<bool>.Broadcast("roundend", true);
		Assert.False(score.guiText.enabled);
	}

	[Fact]
	public void PopUpFollowsItsWorldPointInItsColour()
	{
		GameObject target = null, popUp = null;
		Scene("BTC_Night_01", () =>
		{
			Levels.MainCamera();
			target = Make("Target");
			popUp = Make("PopUp", new Vector3(0f, 0f, 12f), typeof(GUIText), typeof(GUITextToWorldScript), typeof(TextColorScript), typeof(GUITextAltFontScript));
			popUp.GetComponent<TextColorScript>().m_Color = Color.red;
		});
		Frames(1);
		popUp.GetComponent<GUITextToWorldScript>().SetReference(target, Vector3.up);
		popUp.GetComponent<GUITextAltFontScript>().SetAltFont();
		// The camera at z -20 is 20 units from the origin; with a 60° field of view the
		// half-height there is 20·tan 30° ≈ 11.55. A point 1 unit up therefore maps to 0.5 +
		// 0.5/11.55 ≈ 0.543 in viewport y, and z keeps the pop-up's 12.
		Assert.Equal(new Vector3(0.5f, 0.5f + 0.5f / (20f * Mathf.Sin(Mathf.PI / 6f) / Mathf.Sqrt(0.75f)), 12f), popUp.transform.position);
		Assert.Equal(Color.red.g, popUp.guiText.material.color.g);
		// After SetAltFont the font is null.
		Assert.Null(popUp.guiText.font);
		target.transform.position = new Vector3(0f, -5f, 0f);
		Frames(1);
		float followed = popUp.transform.position.y;
		Assert.True(followed < 0.5f);
		// Once the target is destroyed, the pop-up stays where it last was.
		Object.Destroy(target);
		Frames(2);
		Assert.Equal(followed, popUp.transform.position.y);
	}
}
