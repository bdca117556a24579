/*
 * Tests the hole game's scene flow and hole control. It covers the buttons between scenes,
 * dragging and pressing the hole, swallowing and its sound, shrinking and expanding, the table
 * bounds and sub-level progress. Mouse sets the fake pointer and runs one frame, so every input
 * step is followed by exactly one update. START and DRAGGED are the hole's home position and where
 * a drag of (70, 140) pixels from the press point leaves it. First is whichever consumable comes
 * first in the spawned list at the moment it is read.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Host;

public class FlowAndHoleTests : SceneTest
{
	static Transform Hole { get { return Find("GameScene/Hole").transform; } }

	/// <summary>
	/// The drag offset of (70, 140) pixels moves the hole by (2, 0, 4) in world space.
	/// </summary>
	static readonly Vector3 START = new Vector3(0, 5, -17.74f), DRAGGED = new Vector3(2, 5, -13.74f);

	static bool On (string p_part) {
		return Find("GameScene/Hole/" + p_part).activeSelf;
	}

	static float Fill { get { return Find<Image>("GameScene/Fill").fillAmount; } }

	static void Mouse (bool p_held, float p_x = 0, float p_y = 0) {
		Input.mouseHeld = p_held;
		Input.mousePosition = new Vector3(p_x, p_y, 0);
		EngineHost.Frame(FRAME);
	}

	static GameObject First { get { return Spawned<Consumeables>()[0]; } }

	[Fact]
	public void ScenesFollowTheButtons () {
		PlayHoleGame();
		Assert.True(Shown("GameScene") && !Shown("HomeScene"));
		Assert.Equal(2, Spawned<Consumeables>().Count);
		Swallow(First);
		ZGameMgr.instance.ShowScene("PauseScene");
		EngineHost.Run(1);
		Tap("PauseScene/btn_play");
		Assert.True(Shown("GameScene") && !Shown("PauseScene"));
		// One of the two spawned objects swallowed fills half the bar.
		Assert.Equal(0.5f, Fill);
		// The second spent on the pause scene leaves the timer at about 30, so pausing holds it.
		Assert.InRange(Timer.Instance.m_timerVal, 29.9f, 30);
		// 16 more seconds exhausts the 30 s timer running at double speed.
		EngineHost.Run(16);
		Assert.True(Shown("ResultsScene") && !Shown("GameScene"));
		Tap("ResultsScene/btn_play");
		Assert.True(Shown("HomeScene") && !Shown("ResultsScene"));
		Tap("HomeScene/btn_shop");
		Assert.True(Shown("ShopScene") && Shown("GameScene"));
		Assert.Equal("SHOP", GameScene.instance.m_textModes.text);
		Assert.Equal("100", Find<Text>("ShopScene/textButtonPrice").text);

		EngineHost.Reset();
		BatteryGameScene.Build();
		EngineHost.Frame(FRAME);
		Tap("HomeScene/btn_play");
		Tap("GameScene/btn_pause");
		Assert.True(Shown("PauseScene") && !Shown("GameScene"));
		Tap("PauseScene/btn_play");
		Assert.True(Shown("GameScene"));
		Tap("GameScene/btn_play");
		Assert.True(Shown("ResultsScene") && !Shown("GameScene"));
	}

	[Fact]
	public void ShareOkHidesItAndSetsTheLevelUpAgain () {
		PlayHoleGame();
		Swallow(First);
		Mouse(true);
		Mouse(true, 70, 140);
		Find("GameScene/ShareScreen").SetActive(true);
		Find<ShareScreen>("GameScene/ShareScreen").Ok();
		Assert.False(Find("GameScene/ShareScreen").activeSelf);
		Assert.Equal(0, Fill);
		// Share's Ok respawns every object of the level and counts one more attempt.
		Assert.Equal(LevelSceneManager.Instance.GetTotalObjectsCollected(), Spawned<Consumeables>().Count);
		Assert.Equal(2, PlayerPrefs.GetInt("attempts"));
		Assert.Equal(30, Timer.Instance.m_timerVal);
		Assert.Equal(START, Hole.position);
	}

	[Fact]
	public void DragMovesTheHoleAndPressRunsTheVacuum () {
		PlayHoleGame();
		Mouse(true);
		Assert.True(On("SuckParticle"));
		Assert.NotNull(Find<Collider>("GameScene/Hole/Rim").material);
		Assert.True(Hole.GetComponent<AudioSource>().enabled);
		Assert.False(On("HoleCover"));
		Mouse(true, 70, 140);
		Assert.Equal(DRAGGED, Hole.position);
		Mouse(false, 70, 140);
		Assert.False(On("SuckParticle"));
		Assert.Null(Find<Collider>("GameScene/Hole/Rim").material);
		Assert.False(Hole.GetComponent<AudioSource>().enabled);

		GameObject obj = First;
		Hole.SendMessage("OnTriggerEnter", obj.GetComponent<Collider>());
		Assert.Equal(14, obj.layer);
		Rigidbody body = obj.GetComponent<Rigidbody>();
		Assert.False(body.isKinematic);
		// The captured object is pulled toward the hole's centre at speed 100.
		Assert.True(Vector3.Distance((Hole.position - obj.transform.position).normalized * 100, body.velocity) < 0.01f);
		Hole.SendMessage("OnTriggerExit", obj.GetComponent<Collider>());
		Assert.Equal(13, obj.layer);
		Hole.SendMessage("OnTriggerEnter", Find<Collider>("GameScene/Hole/Rim"));
		// The hole's own rim is not captured and keeps layer 0.
		Assert.Equal(0, Find("GameScene/Hole/Rim").layer);
	}

	[Fact]
	public void SwallowCountsAndPlaysTheMaterialSound () {
		PlayHoleGame();
		GameObject obj = First;
		float time = Timer.Instance.m_timerVal;
		Swallow(obj);
		Assert.False(obj.activeSelf);
		Assert.Equal(time + 0.5f, Timer.Instance.m_timerVal);
		Assert.Equal(0.5f, Fill);
		Assert.InRange(HoleController.Instance.pitch, 0.5f, 1.2f);
		Assert.Equal(HoleController.Instance.pitch, Hole.GetComponent<AudioSource>().pitch);
		Assert.StartsWith("food", Assert.Single(Played()).name);
	}

	[Fact]
	public void ShrinkExpandDieAndResetPos () {
		PlayHoleGame();
		Mouse(true);
		HoleController.Instance.Shrink();
		EngineHost.Run(0.3f);
		Assert.Equal(new Vector3(0, 0.3f, 0), Hole.localScale);
		Assert.False(On("SuckParticle"));
		GameObject obj = First;
		Swallow(obj);
		// While shrunk, a swallow neither hides the object nor fills the bar, and drags are
		// ignored.
		Assert.True(obj.activeSelf);
		Assert.Equal(0, Fill);
		Mouse(true, 70, 140);
		Assert.Equal(START, Hole.position);

		HoleController.Instance.Expand();
		EngineHost.Run(0.2f);
		Assert.InRange(Hole.localScale.x, 3.5f, 5);
		Assert.True(On("HoleCover"));
		Mouse(false);
		// After expanding, the press must be released and pressed again before a drag moves the
		// hole.
		Mouse(true);
		Mouse(true, 70, 140);
		Assert.Equal(DRAGGED, Hole.position);

		HoleController.Instance.Die();
		Assert.False(On("HoleEnd"));
		Mouse(true, 0, 0);
		Assert.Equal(DRAGGED, Hole.position);
		HoleController.Instance.ResetPos();
		Assert.Equal(START, Hole.position);
		Assert.True(On("HoleEnd") && On("HoleCover"));
	}

	[Fact]
	public void HoleStaysOnTheTableAndOnlyMovesWhileIdle () {
		PlayHoleGame();
		float m = Hole.localScale.x * 0.1f;
		Mouse(true);
		Mouse(true, 10000, 10000);
		// The hole is clamped to x ±7.12 and z from -19 to 7, each edge pulled in by a tenth of
		// the hole's scale.
		Assert.Equal(new Vector3(7.12f - m, 5, 7 - m), Hole.position);
		Mouse(true, -10000, -10000);
		Assert.Equal(new Vector3(m - 7.12f, 5, m - 19), Hole.position);
		GameScene.instance.m_eState = GAME_STATE.DIE;
		Mouse(true);
		Assert.Equal(new Vector3(m - 7.12f, 5, m - 19), Hole.position);
	}

	[Fact]
	public void TwoTouchesAreIgnored () {
		PlayHoleGame();
		Input.touchCount = 2;
		Mouse(true);
		Mouse(true, 70, 140);
		Assert.False(On("SuckParticle"));
		Assert.True(On("HoleCover"));
		Assert.Equal(START, Hole.position);
		Mouse(false);
		Input.touchCount = 1;
		Mouse(true);
		Input.touchCount = 2;
		Mouse(true, 70, 140);
		Mouse(false);
		Assert.Equal(START, Hole.position);
		// With two touches a press does nothing. A vacuum started with one touch stays on through
		// a two-touch drag and release, and the hole does not move.
		Assert.True(On("SuckParticle"));
	}

	[Fact]
	public void MaterialSoundWaitsFiftyMilliseconds () {
		PlayHoleGame();
		Swallow(First);
		Swallow(First);
		EngineHost.Frame(FRAME);
		EngineHost.Frame(FRAME);
		Swallow(First);
		// Two frames are about 33 ms, still inside the 50 ms wait, so only the first swallow's
		// sound plays.
		Assert.Single(Played());
		EngineHost.Run(0.1f);
		Swallow(First);
		Assert.Equal(2, Played().Count);
	}

	[Fact]
	public void SubLevelsThenTheNextLevel () {
		PlayHoleGame();
		Swallow(First);
		Swallow(First);
		Assert.Equal(0, Fill);
		Assert.Equal(1, GameScene.instance.GetLevel());
		Assert.All(Spawned<Consumeables>(), o => Assert.Equal("SubLevel2", o.transform.parent.name));
		Assert.Equal(3, Spawned<Consumeables>().Count);
		Swallow(First);
		Swallow(First);
		// Sub-level 2 has three objects, so two swallowed fill 2/3. The third advances the saved
		// level and restarts at sub-level 1 with a full timer.
		Assert.Equal(2f / 3, Fill);
		Swallow(First);
		Assert.Equal(2, PlayerPrefs.GetInt("level"));
		Assert.Equal(0, Fill);
		Assert.Equal(30, Timer.Instance.m_timerVal);
		Assert.All(Spawned<Consumeables>(), o => Assert.Equal("SubLevel1", o.transform.parent.name));
	}
}
