/*
 * Tests how a hole-game run ends and can continue. It covers swallowing the bomb, the countdown
 * running out, the ad offer with its delayed No Thanks button, the timer bar's colours and the
 * time cap per level. Play starts a run and returns the first non-consumable it spawned. Banner,
 * Bar and Cap read the state the assertions need: the banner's text, the bar's x scale, and the
 * play time until the run leaves IDLE. Other cases check that results come after one second when
 * no ad can be offered, and only once.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Host;

public class DeathAndTimerTests : SceneTest
{
	static GameObject Play () {
		PlayHoleGame();
		return Spawned<NonConsumeables>()[0];
	}

	static string Banner () {
		return Shown("GameScene/Banner/BannerText") ? Find<Text>("GameScene/Banner/BannerText").text : "";
	}

	static float Bar () {
		return Find("GameScene/TimerBar").transform.localScale.x;
	}

	/// <summary>Seconds of play until the time is up, at twice real time: the cap.</summary>
	static float Cap () {
		int frames = 0;
		for (; GameScene.instance.m_eState == GAME_STATE.IDLE && frames < 9000; frames++)
			EngineHost.Frame(FRAME);
		// 9000 frames is 150 s, a bound so a timer that never expires still ends the loop. Each
		// frame counts double because the timer runs at twice real time.
		return frames * FRAME * 2;
	}

	[Fact]
	public void BombKillsTheHoleAndOffersAds () {
		GameObject bomb = Play();
		Rigidbody near = Spawned<Consumeables>()[0].GetComponent<Rigidbody>();
		Input.mouseHeld = true;
		EngineHost.Frame(FRAME);
		Assert.True(Shown("GameScene/Hole/SuckParticle"));

		Swallow(bomb);
		EngineHost.Frame(FRAME);

		Assert.Equal(GAME_STATE.DIE, GameScene.instance.m_eState);
		Assert.NotEqual(Vector3.zero, near.velocity);
		Assert.False(Shown("GameScene/Hole/SuckParticle"));
		Assert.True(Find("GameScene/Hole/ExplosionMark").activeInHierarchy);
		Assert.False(Shown("GameScene/Hole/HoleEnd"));
		Assert.False(HoleController.Instance.isActive);
		Assert.NotEqual(Vector3.zero, Find("Main Camera").transform.position);
		Assert.Equal("GAME OVER", Banner());
		Assert.Equal(1, GameScene.instance.m_currentAds);
		Assert.Contains(Played(), c => c.name == "boom");
		float bar = Bar();
		EngineHost.Run(2);
		// While dead, the bar does not drain.
		Assert.Equal(bar, Bar());
		Assert.True(Shown("GameScene/btnWatchAds"));
		Assert.False(Shown("ResultsScene"));
	}

	[Fact]
	public void TimerRunsDownIntoTimesUp () {
		Play();
		EngineHost.Run(5 - FRAME);
		// Just under 5 real seconds at double speed uses about 10 of the 30 seconds, leaving 20/30
		// ≈ 0.667.
		Assert.InRange(Bar(), 0.66f, 0.67f);
		Assert.Equal(Color.green, Find<Image>("GameScene/TimerBar").color);

		EngineHost.Run(10.1f);

		Assert.Equal(GAME_STATE.DIE, GameScene.instance.m_eState);
		Assert.Contains(Played(), c => c.name == "timesup");
		Assert.False(HoleController.Instance.isActive);
		Assert.Equal("TIMES UP", Banner());
		EngineHost.Run(0.35f);
		Assert.False(Shown("ResultsScene"));
		EngineHost.Run(0.15f);
		// Results appear between 0.35 and 0.5 s after the time runs out.
		Assert.True(Shown("ResultsScene"));
		Tap("ResultsScene/btn_play");
		Tap("HomeScene/btn_play");
		Assert.Equal("", Banner());
	}

	[Fact]
	public void WatchedAdContinuesTheDeadRun () {
		Swallow(Play());
		EngineHost.Run(2);
		Assert.True(Shown("GameScene/btnWatchAds"));
		Assert.False(Shown("GameScene/btnNoThanks"));
		EngineHost.Run(2);
		Assert.True(Shown("GameScene/btnNoThanks"));
		Assert.True(Find("GameScene/btnNoThanks").transform.localScale.x < 0.2f);
		EngineHost.Run(0.5f);
		// No Thanks appears at about 4 s nearly collapsed and has grown to 0.65 half a second
		// later.
		Assert.Equal(0.65f, Find("GameScene/btnNoThanks").transform.localScale.x, 3);
		float bar = Bar();

		Tap("GameScene/btnWatchAds");

		Assert.Equal(GAME_STATE.IDLE, GameScene.instance.m_eState);
		Assert.Equal("", Banner());
		Assert.False(Shown("GameScene/btnNoThanks"));
		Assert.True(HoleController.Instance.isActive);
		Assert.True(Shown("GameScene/Hole/HoleEnd"));
		Assert.True(Bar() < bar);
	}

	[Fact]
	public void BarTurnsYellowUnderSixTenthsAndRedUnderThree () {
		Play();
		foreach ((float left, Color colour) in new[] { (18.1f, Color.green), (17.9f, Color.yellow), (9.1f, Color.yellow), (8.9f, Color.red) }) {
			Timer.Instance.m_timerVal = left;
			EngineHost.Frame(FRAME);
			Assert.Equal(colour, Find<Image>("GameScene/TimerBar").color);
			// One frame at double speed takes 2 × FRAME off the timer before the bar is drawn from
			// the remainder over 30.
			Assert.Equal((left - 2 * FRAME) / 30, Bar(), 4);
		}
	}

	[Fact]
	public void CapGrowsTwoSecondsEveryTwentyLevelsAtMostFourTimes () {
		StartHoleGame();
		foreach ((int level, float cap) in new[] { (19, 30f), (20, 32f), (45, 34f), (200, 38f) }) {
			PlayerPrefs.SetInt("level", level);
			Tap("HomeScene/btn_play");
			Assert.Equal("", Banner());
			Assert.True(Bar() > 0.99f);
			// The cap is 30 plus 2 s for each full 20 levels, up to four steps. Level 45 gives 30
			// + 2 × 2 = 34, and level 200 stops at 38.
			Assert.InRange(Cap(), cap - 0.1f, cap + 0.1f);
			EngineHost.Run(1);
			Tap("ResultsScene/btn_play");
		}
	}

	[Fact]
	public void OfflineOrNotAllowedTheResultsShowAfterOneSecond () {
		StartHoleGame();
		foreach (bool online in new[] { false, true }) {
			Application.internetReachability = online ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
			Tap("HomeScene/btn_play");
			WatchAdsToContinue.Instance.canWatchAds = !online;
			Swallow(Spawned<NonConsumeables>()[0]);
			EngineHost.Run(0.9f);
			// Both when offline and when ads are not allowed, results come between 0.9 and 1.1 s
			// with no ad button.
			Assert.False(Shown("ResultsScene"));
			EngineHost.Run(0.2f);
			Assert.True(Shown("ResultsScene"));
			Assert.False(Shown("GameScene/btnWatchAds"));
			Tap("ResultsScene/btn_play");
		}
	}

	[Fact]
	public void NoThanksAndALaterDieShowTheResultsOnce () {
		Swallow(Play());
		EngineHost.Run(4);
		Tap("GameScene/btnNoThanks");
		Assert.True(Shown("ResultsScene"));
		Tap("ResultsScene/btn_play");

		GameScene.instance.Die();
		GameScene.instance.Die();

		// Die calls made after leaving the results for Home do not open Results again.
		Assert.True(Shown("HomeScene"));
		Assert.False(Shown("ResultsScene"));
	}
}
