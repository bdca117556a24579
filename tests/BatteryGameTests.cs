/*
 * Drives the battery game through its scene with xUnit and checks what the player sees and what is
 * saved. Play seeds the saved level and tries, builds the scene, can swap in a CSV level table,
 * and taps Play. Hold presses the game button and steps frames until the gauge reaches a given
 * score, so each case can land on an exact score. The cases cover passing and failing a level,
 * retrying with a saved try count, passing through a watched video, wrapping past the last level
 * and parsing CSV rows.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Host;

public class BatteryGameTests : SceneTest
{
	/// <summary>
	/// The prefs are written before Build so the new scene starts on that level and try count. A
	/// CSV replaces the level table after Build and before the first frame.
	/// </summary>
	static void Play (int p_level = 0, int p_tries = 0, string p_csv = null) {
		PlayerPrefs.SetInt("Level", p_level);
		PlayerPrefs.SetInt("Tries", p_tries);
		BatteryGameScene.Build();
		if (p_csv != null)
			Find<AEGameScene>("GameScene").m_csvLevelData = new TextAsset(p_csv);
		EngineHost.Frame(FRAME);
		Tap("HomeScene/btn_play");
	}

	/// <summary>Holds btn_game through the frames until the gauge reaches that score, then lets go.</summary>
	static void Hold (int p_score) {
		PointerDown("GameScene/btn_game");
		// Drops the four-character "Max " prefix, so a label of "Max 50" gives 50.
		int max = int.Parse(Text("Max").Substring(4));
		// Score is floor(gauge / 2 * max). With max 50 and gauge 0.9 that is floor(22.5) = 22. A
		// full gauge of 2 also stops the loop, so a score above max cannot hang it.
		while (Gauge() < 2 && Mathf.FloorToInt(Gauge() / 2 * max) < p_score)
			EngineHost.Frame(FRAME);
		PointerUp();
	}

	static float Gauge () {
		return Find("GameScene/Gauge").transform.localScale.x;
	}

	static string Text (string p_name) {
		return Find<Text>("GameScene/" + p_name).text;
	}

	static string[] Texts (params string[] p_names) {
		return System.Array.ConvertAll(p_names, Text);
	}

	static Color Background () {
		return Find<Camera>("GameScene/Camera").backgroundColor;
	}

	[Fact]
	public void HoldingGrowsTheGaugeAndReleasingInRangePassesTheLevel () {
		AdService.interstitialsShown = 0;
		Play();
		// Saved level 0 is shown as "Level 1", and no try count is shown while tries are 0.
		Assert.Equal(new[] { "Max 50", "14-26", "Level 1", "HOLD AND RELEASE", "" }, Texts("Max", "Target", "Level", "Description", "Tries"));

		PointerDown("GameScene/btn_game");
		EngineHost.Run(1.35f);
		Assert.Equal(0.9f, Gauge(), 2);
		PointerUp();

		// Holding for 1.35 s gives a gauge of 0.9, and 0.9 / 2 * 50 gives 22. That falls inside
		// 14-26, so the level passes.
		Assert.Equal(new[] { "22", "PERFECT!" }, Texts("Score", "Perfect"));
		Assert.Equal(Color.green, Background());
		Assert.Equal(1, PlayerPrefs.GetInt("Level"));
		Assert.Equal(1, AdService.interstitialsShown);
		EngineHost.Run(1.5f);
		// About 1.5 s after a pass the label switches to capitals and the target and result clear.
		// The next level's number appears 0.6 s later.
		Assert.Equal(new[] { "LEVEL 1", "", "" }, Texts("Level", "Target", "Perfect"));
		EngineHost.Run(0.6f);
		Assert.Equal("LEVEL 2", Text("Level"));
		Assert.Equal(-1f, Find("GameScene/BatteryGroup/Battery").transform.localPosition.y);
		EngineHost.Run(1f);
		Assert.Equal(0f, Find("GameScene/BatteryGroup/Battery").transform.localPosition.x, 2);
		Assert.Equal(new[] { "Max 200", "83-95", "Level 2", "HOLD AND RELEASE", "" }, Texts("Max", "Target", "Level", "Description", "Score"));
		Assert.Equal(Color.white, Background());
	}

	[Theory]
	[InlineData(0, "14-26", 14, "PERFECT!")]
	[InlineData(0, "14-26", 26, "PERFECT!")]
	[InlineData(0, "14-26", 13, "FAIL!")]
	[InlineData(0, "14-26", 27, "FAIL!")]
	[InlineData(29, "65", 65, "PERFECT!")]
	[InlineData(29, "65", 64, "FAIL!")]
	public void OnlyScoresWithinTheRangePass (int p_level, string p_target, int p_score, string p_shown) {
		Play(p_level);
		Assert.Equal(p_target, Text("Target"));
		Hold(p_score);
		Assert.Equal(new[] { p_score.ToString(), p_shown }, Texts("Score", "Perfect"));
	}

	[Fact]
	public void FailSavesTheTryAndATapRetriesTheSameLevel () {
		Play(3, 10);
		// A level whose tries are saved still shows an empty tries label until a fail has
		// happened.
		Assert.Equal(new[] { "Level 4", "Max 150", "76-88", "" }, Texts("Level", "Max", "Target", "Tries"));

		Hold(90);
		Assert.Equal("FAIL!", Text("Perfect"));
		Assert.Equal(Color.red, Background());
		Assert.Equal(11, PlayerPrefs.GetInt("Tries"));
		EngineHost.Run(0.9f);
		Assert.Equal("", Text("Description"));
		EngineHost.Run(0.2f);
		Assert.Equal("TAP TO CONTINUE", Text("Description"));

		Tap("GameScene/btn_game");
		EngineHost.Run(0.5f);
		Assert.Equal(0f, Gauge());
		// The retry stays on the same level, resets the gauge and shows the tries that were saved
		// on the fail.
		Assert.Equal(new[] { "Level 4", "76-88", "HOLD AND RELEASE", "TRIES 11", "", "" }, Texts("Level", "Target", "Description", "Tries", "Score", "Perfect"));
		Assert.Equal(Color.white, Background());
		Assert.Equal(3, PlayerPrefs.GetInt("Level"));

		Hold(82);
		Assert.Equal("PERFECT!", Text("Perfect"));
		Assert.Equal(4, PlayerPrefs.GetInt("Level"));
		Assert.Equal(0, PlayerPrefs.GetInt("Tries"));
	}

	[Theory]
	[InlineData(24, true)]
	[InlineData(23, false)]
	public void AWatchedVideoPassesTheLevelAndEvery25thAsksForARating (int p_level, bool p_asked) {
		Play(p_level);
		Tap("GameScene/btn_showad");
		Assert.Equal("PERFECT!", Text("Perfect"));
		Assert.Equal(p_level + 1, PlayerPrefs.GetInt("Level"));
		// Saved level 24 (passing level 25) opens the rating popup, and saved level 23 does not.
		Assert.Equal(p_asked, Find("Managers/RateUsPopup").activeSelf);
	}

	[Fact]
	public void PassingTheLastLevelStartsTheTableOver () {
		Play(29);
		Tap("GameScene/btn_showad");
		EngineHost.Run(3.5f);
		// After level 30, level 31 shows level 1's Max and target.
		Assert.Equal(new[] { "Level 31", "Max 50", "14-26" }, Texts("Level", "Max", "Target"));
	}

	[Fact]
	public void LevelsReadQuotedFieldsEmptyFieldsAndCrlfLines () {
		// The header row is skipped. The quoted name holds a comma and doubled quotes, Note2 holds
		// a CRLF inside quotes, and trailing fields are empty.
		Play(p_csv: "Level,Name,Target,Range,Speed,Max,Ease,Note1,Note2,Note3\r\n"
			+ "1,\"Big, \"\"one\"\"\",30,0,2,60,,,\"a\r\nb\",\r\n2,x,5,1,1,9,,,,\r\n");
		// With Range 0 the target is shown as a single number rather than a span.
		Assert.Equal(new[] { "Max 60", "30" }, Texts("Max", "Target"));
		Tap("GameScene/btn_showad");
		EngineHost.Run(3.5f);
		// Target 5 with Range 1 is shown as "4-6".
		Assert.Equal(new[] { "Level 2", "Max 9", "4-6" }, Texts("Level", "Max", "Target"));
	}
}
