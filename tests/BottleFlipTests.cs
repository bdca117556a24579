/*
 * Tests the water-bottle flip on top of the hole game's scene. Run builds a bottle, a lava block
 * and a platform by hand, and Hit delivers collisions by message instead of through physics. Flip
 * places the bottle on a platform with a chosen spin and tilt, runs one frame and returns the
 * points gained, so the landing rules of each game mode can be tabulated. Other cases cover arming
 * by platform number, riding the fidget spinner, and the coin, drag, gravity, spike, lava and fall
 * deaths. Again returns from Results to a fresh run.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Host;

public class BottleFlipTests : SceneTest
{
	GameObject game, lava, top;
	WaterBottle bottle;
	Rigidbody2D body;

	// A run with a bottle, lava (top y -9.5) and platform 100 in the middle.
	void Run () {
		PlayHoleGame();
		game = Find("GameScene");
		lava = Make("Lava", game);
		lava.transform.position = new Vector3(0, -10, 0);
		Add<BoxCollider2D>(lava);
		var obj = Make("Bottle");
		body = Add<Rigidbody2D>(obj, ("isKinematic", true));
		Add<BoxCollider2D>(obj);
		bottle = Add<WaterBottle>(obj, ("m_audioDieBurn", Clip("burn")), ("m_objectSmokeParticle", HoleGameScene.Hidden("Smoke", game)), ("m_objectDie", lava));
		top = Platform(100);
	}

	GameObject Platform (int p_number, float p_x = 0, GameObject p_parent = null) {
		var obj = Make("P" + p_number, p_parent ?? game);
		obj.transform.localPosition = new Vector3(p_x, 0, 0);
		Add<BoxCollider2D>(obj, ("size", new Vector2(2, 1)));
		Add<PlatformObject>(obj, ("currentNumber", p_number));
		return obj;
	}

	/// <summary>
	/// The tag is set first so the handler sees it. The message goes straight to the bottle, or to
	/// another component such as the checker.
	/// </summary>
	void Hit (GameObject p_other, string p_tag = "Untagged", Component p_to = null) {
		p_other.tag = p_tag;
		(p_to ?? bottle).SendMessage("OnCollisionEnter2D", new Collision2D(p_other));
	}

	// Points of a flip in the mode onto a platform (top, p_x off centre) and a frame at the spin and tilt.
	int Flip (int p_mode, float p_spin, float p_angle, GameObject p_platform = null, float p_x = 0) {
		// The score is read before the flip, so the return value is just this landing's points.
		int before = GameScene.instance.GetScore();
		GameScene.instance.m_currentMode = p_mode;
		bottle.Flip();
		var platform = p_platform ?? top;
		// The bottle is placed one unit above the platform, optionally off to the side, and only
		// then collides.
		bottle.transform.position = platform.transform.position + new Vector3(p_x, 1, 0);
		Hit(platform);
		body.angularVelocity = p_spin;
		bottle.transform.localEulerAngles = new Vector3(0, 0, p_angle);
		EngineHost.Frame(FRAME);
		return GameScene.instance.GetScore() - before;
	}

	void Again () {
		Tap("ResultsScene/btn_play");
		Tap("HomeScene/btn_play");
	}

	[Fact]
	public void FlipsLandsUprightAndScores () {
		Run();
		LeanTween.moveX(top, 5, 1);
		top.GetComponent<PlatformObject>().isMoving = PlatformObject.Status.MOVING;
		var collider = bottle.GetComponent<BoxCollider2D>();
		bottle.Flip();
		Assert.False(body.isKinematic || collider.enabled);
		EngineHost.Run(0.25f);
		Assert.True(collider.enabled);
		bottle.transform.position = top.transform.position + Vector3.up;
		bottle.transform.localEulerAngles = new Vector3(0, 0, 10);
		body.velocity = new Vector2(4, -8);
		body.angularVelocity = 100;
		Hit(top);
		// A landing halves both speeds: (4, -8) becomes (2, -4) and 100 becomes 50.
		Assert.Equal((new Vector2(2, -4), 50f), (body.velocity, body.angularVelocity));
		float x = top.transform.position.x;
		EngineHost.Run(0.3f);
		// Within 0.3 s the landing counts toward best, stops the platform's tween where it was,
		// stands the bottle upright and halts it.
		Assert.Equal((1, x, 0f, Vector2.zero), (PlayerPrefs.GetInt("best"), top.transform.position.x, bottle.transform.localEulerAngles.z, body.velocity));
	}

	[Fact]
	public void OnlyAHigherPlatformArms () {
		Run();
		GameObject low = Platform(1);
		var checker = Add<WaterBottleChecker>(Make("Checker", game));
		Hit(low);
		Flip(0, 0, 0);
		bottle.Flip();
		Hit(Platform(5, 3), p_to: checker);
		EngineHost.Frame(FRAME);
		Assert.Equal(2, GameScene.instance.GetScore());
		PlayerPrefs.SetInt("level", 1000);
		bottle.Flip();
		body.angularVelocity = 40;
		Hit(Platform(1001));
		// With level 1000 saved, touching platform 1001 leaves the spin alone and does not end the
		// run. A later touch of the low platform through the checker ends it.
		Assert.Equal((40f, false), (body.angularVelocity, Shown("ResultsScene")));
		Hit(low, p_to: checker);
		Assert.True(Shown("ResultsScene"));
		Again();
		bottle.Flip();
		Hit(low);
		Assert.True(Shown("ResultsScene"));
		Hit(Platform(1001));
		Again();
		Assert.Equal(0, GameScene.instance.GetScore());
	}

	[Fact]
	public void LandingRulesByMode () {
		Run();
		// Mode 0 accepts spin -59 and a 19° tilt either way (341 is -19), but not spin 61 or a 21°
		// tilt. The other modes set their own spin and tilt limits, and landing 3 off centre on a
		// platform 2 wide scores nothing. Eight landings score.
		Assert.Equal(new[] { 1, 1, 0, 0, 0, 1, 1, 0, 1, 0, 1, 0, 1, 0, 0, 1, 0 }, new[] { Flip(0, -59, 19), Flip(0, 0, 341), Flip(0, 61, 0), Flip(0, 0, 21),
			Flip(7, 30, 15), Flip(7, 4, 9), Flip(10, 500, 19), Flip(10, 0, 21), Flip(11, 4, 9), Flip(11, 4, 15), Flip(12, 99, 19), Flip(12, 101, 0),
			Flip(14, 99, 9), Flip(14, 99, 11), Flip(0, 0, 0, top, 3), Flip(11, -4, 185), Flip(11, 6, 175) });
		EngineHost.Run(0.3f);
		Assert.Equal(180, bottle.transform.localEulerAngles.z);
		Assert.Equal(new[] { 0, 1, 0 }, new[] { Flip(13, 1, 180), Flip(13, 0, 0), Flip(13, 0, 0) });
		Assert.True(Shown("ResultsScene"));
		bottle.Land();
		// Eight points from the table plus mode 13's single upright landing give 9. The extra Land
		// after the run ended adds nothing.
		Assert.Equal(9, GameScene.instance.GetScore());
	}

	[Fact]
	public void Mode15RidesTheSpinner () {
		Run();
		var spin = Add<FidgetSpinnerPlatform>(Make("Spinner", game));
		GameObject a = Platform(100, -3, spin.gameObject), b = Platform(101, 3, spin.gameObject);
		// Alternating between the spinner's two platforms scores each time, and landing on the
		// same one twice ends the run.
		Assert.Equal(new[] { 1, 1, 1, 1, 1, 0 }, new[] { a, b, a, b, a, a }.Select(p => Flip(15, 0, 0, p)));
		Assert.Equal((a.transform, 90f, true), (bottle.transform.parent, spin.m_spinSpeed, Shown("ResultsScene")));
	}

	[Fact]
	public void DeathsCoinsAndBody () {
		Run();
		GameScene.instance.m_currentMode = 14;
		GameObject coin = Make("Coin", game), smoke = bottle.m_objectSmokeParticle;
		coin.tag = "Coin";
		bottle.SendMessage("OnTriggerEnter2D", Add<BoxCollider2D>(coin));
		float Drag (float p_gravity) {
			bottle.SetGravity(p_gravity);
			return body.angularDrag;
		}
		bottle.SetAngularDrag(2);
		// The coin is deactivated and saved. A gravity of 8 sets angular drag to 1 and 7.5 sets it
		// to 0.4, overriding the 2 set just before.
		Assert.Equal((false, 1, 2f, 1f, 0.4f, 7.5f), (coin.activeSelf, PlayerPrefs.GetInt("coins"), body.angularDrag, Drag(8), Drag(7.5f), body.gravityScale));
		bottle.transform.localEulerAngles = new Vector3(0, 0, 300.5f);
		Hit(top);
		Assert.Equal((0f, 5f), (bottle.transform.localEulerAngles.z, body.angularVelocity));
		Hit(Make("Spikes", game), "Die");
		Assert.True(Shown("ResultsScene"));
		Again();
		bottle.Flip();
		Hit(lava, "Lava");
		EngineHost.Run(0.5f);
		// Half a second after touching lava the run is over, smoke sits 2 below, the bottle has
		// sunk to local y -2, and "burn" was the last sound.
		Assert.Equal((true, true, new Vector3(0, -2, 0), -2f, "burn"),
			(Shown("ResultsScene"), smoke.activeSelf, smoke.transform.localPosition, bottle.transform.localPosition.y, Played().Last().name));
		Again();
		bottle.Reset();
		Assert.Equal((false, true, new Vector2(0, -0.5f)), (smoke.activeSelf, body.isKinematic, body.centerOfMass));
		bottle.transform.position = new Vector3(0, -7.5f, 0);
		EngineHost.Frame(FRAME);
		// Falling to y -7.5 with no collision also ends the run and puts the smoke at the lava top
		// of -9.5. The bottle then sinks there and burns a second time.
		Assert.Equal((true, -9.5f), (Shown("ResultsScene"), smoke.transform.localPosition.y));
		EngineHost.Run(0.6f);
		Assert.Equal((-9.5f, 2), (bottle.transform.position.y, Played().Count(c => c.name == "burn")));
	}
}
