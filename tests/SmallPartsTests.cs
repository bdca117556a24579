/*
 * Checks small standalone components one at a time: material hit sounds, several frame-driven
 * animators, pressed-button visuals, Bezier point spacing, and the taptic sample with its scene
 * load button. Most objects are built directly with Make and Add, with private fields set by name,
 * so each component runs without a full scene. Time-based checks step the engine one FRAME at a
 * time and compare values at fixed points in time.
 */
using System.IO;
using System.Linq;
using TapticPlugin;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Host;

public class SmallPartsTests : SceneTest
{
	/// <summary>
	/// Creates an object named after the component type, then adds that component with the given
	/// named field values.
	/// </summary>
	static T New<T> (params (string, object)[] p_fields) where T : Component, new() {
		return Add<T>(Make(typeof(T).Name), p_fields);
	}

	[Fact]
	public void MaterialSoundsPickAClipAndPitch () {
		StartHoleGame();
		// i % 4 cycles the four materials, so each one is played 40 times out of 160.
		for (int i = 0; i < 160; i++)
			Find<AudioMaterial>("Managers").PlaySfx((ObjectMaterial)(i % 4));
		ZObjectMgr.Instance.Spawn3D("Can", Vector3.zero).GetComponent<Consumeables>().PlayHitSfx();
		var played = ZAudioMgr.Instance.GetComponents<AudioSource>().SelectMany(s => s.played).ToList();
		foreach (string m in new[] { "solid", "metal", "paper", "food" }) {
			var mine = played.Where(p => p.clip.name.StartsWith(m)).ToList();
			// Paper is the only material with a pitch ceiling of 1.5 and a volume of .5; the
			// others use a ceiling of 1 and a volume of 1.
			float top = m == "paper" ? 1.5f : 1;
			Assert.Equal((40, 2), (mine.Count, mine.Select(p => p.clip).Distinct().Count()));
			Assert.All(mine, p => Assert.InRange(p.pitch, .5f, top));
			// At least one pitch within .2 of the ceiling shows the pitch is spread across the
			// range and not fixed low.
			Assert.Contains(mine, p => p.pitch > top - .2f);
			Assert.All(mine, p => Assert.Equal(top == 1 ? 1 : .5f, p.volume));
		}
		// The can's hit sound is played last, so it is the final entry.
		Assert.Equal(("hit", 1f), (played.Last().clip.name, played.Last().volume));
		Assert.InRange(played.Last().pitch, .5f, 1);
	}

	/// <summary>
	/// Float comparison with a tolerance of .01 unless another is given.
	/// </summary>
	static void Is (float p_want, float p_got, float p_within = .01f) {
		Assert.Equal(p_want, p_got, p_within);
	}

	[Fact]
	public void AnimatorsFollowTheirRules () {
		New<ZAudioMgr>();
		Transform rot = New<Rotator>().transform, star = New<StarScaler>().transform, enemy = New<ZEnemyScaler>().transform,
			beat = New<ZHeartbeatAnim>(("m_audioBeat", Clip("beat"))).transform, water = New<ZWaterMover>().transform,
			spatula = Make("Spatula").transform, cam = New<ZCameraMgr>().transform;
		// A second heartbeat animator, created without a beat clip.
		New<ZHeartbeatAnim>();
		water.localPosition = new Vector3(-10.7f, 0, 0);
		SpriteRenderer blink = New<SpriteRenderer>(), fly = New<SpriteRenderer>(), hand = New<SpriteRenderer>();
		Add<ZBlinker>(blink.gameObject, ("alphavalue", .2f));
		fly.color = Color.clear;
		Add<ZFlyAnimator>(fly.gameObject);
		Sprite down = new Sprite(), up = new Sprite();
		Add<TutorialHandAnimator>(hand.gameObject, ("m_spriteDown", down), ("m_spriteUp", up)).AnimateUpperRight(new Vector3(1, 2, 0));
		SpatulaAnimator spat = New<SpatulaAnimator>(("m_objSpatula", spatula.gameObject));
		spat.Animate(.2f);
		Rigidbody body = New<Rigidbody>();
		Add<NonConsumeables>(body.gameObject);
		WindManager wind = New<WindManager>();
		wind.SetPos(new Vector3(2, 9, 9));
		// SetPos keeps only x and zeroes y and z.
		Assert.Equal(new Vector3(2, 0, 0), wind.transform.position);
		var swing = new System.Collections.Generic.List<float>();
		// Steps frames until Time.time reaches t, with 1e-4 slack for float drift. After each
		// frame it records the rotator's z as a signed angle, for example 330 becomes (330 + 180)
		// % 360 - 180 = -30.
		void To (float t) {
			for (; Time.time < t - 1e-4f; swing.Add((rot.localEulerAngles.z + 180) % 360 - 180))
				EngineHost.Frame(FRAME);
		}
		To(.2f);
		Is(1.3f, beat.localScale.x);
		Assert.Equal(Vector3.zero, body.angularVelocity);
		// Angular velocity stays zero until this flag is set, then reaches a squared magnitude of
		// 2e6.
		body.GetComponent<NonConsumeables>().startMovingAround = true;
		To(.3f);
		Assert.Equal(2e6f, body.angularVelocity.sqrMagnitude);
		To(.5f);
		Is(1.02f, star.localScale.x, .001f);
		Is(.6f, enemy.localScale.y);
		Is(.25f, fly.color.a);
		To(1);
		Is(.2f, blink.color.a, .03f);
		Is(1, beat.localScale.x);
		// The water has moved from -10.7 to about 8.8 by t = 1.
		Assert.InRange(water.localPosition.x, 8.7f, 8.9f);
		Assert.Equal((up, new Vector3(4, 10, 0)), (hand.sprite, hand.transform.position));
		ZCameraMgr.instance.DoShake();
		// The first check is before any frame, when the camera is still at zero. It is off zero on
		// the next three frames and back at zero after the fourth.
		for (int i = 0; i < 4; i++, EngineHost.Frame(FRAME))
			Assert.Equal(i == 0, cam.position == Vector3.zero);
		Assert.Equal(Vector3.zero, cam.position);
		To(1.5f);
		Is(105, spatula.localEulerAngles.x, .3f);
		// Held at 105 until release, the spatula drops to 40 and then settles at 90 by 2.5.
		spat.Release();
		To(1.6f);
		Is(40, spatula.localEulerAngles.x, .3f);
		To(1.7f);
		Assert.Equal((down, true), (hand.sprite, hand.transform.position.y < 9));
		To(2);
		Is(-30, swing.Last(), .1f);
		Is(1, blink.color.a, .03f);
		// One clip has played by t = 2 and a second by 2.5.
		Assert.Single(Played());
		To(2.5f);
		Assert.Equal(2, Played().Count);
		Is(90, spatula.localEulerAngles.x);
		To(3);
		Is(30, swing.Last(), .1f);
		// Every recorded swing angle stays within ±30.
		Assert.All(swing, z => Assert.InRange(z, -30.01f, 30.01f));
	}

	[Fact]
	public void ButtonsLookPressedOnlyWhileHeldAndOver () {
		StartHoleGame();
		var input = (CustomStandaloneInputModule)EventSystem.current.currentInputModule;
		GameObject play = Find("HomeScene/btn_play"), panel = HoleGameScene.Hidden("Panel", null), btn = Make("btn", panel);
		RectTransform rect = panel.AddComponent<RectTransform>();
		Button button = Add<Button>(btn);
		button.spriteState.pressedSprite = new Sprite();
		Shadow shadow = Add<Shadow>(btn);
		Add<ButtonInteractionObj>(btn, ("m_ButtonComponent", button), ("m_ButtonImg", Add<Image>(btn, ("sprite", new Sprite()))),
			("m_ParentObjRect", rect), ("m_Shadow", shadow));
		panel.SetActive(true);
		// Steps a frame, then checks that the play button's shadow is off and IsDown is 1 only
		// while it is shown pressed, and that the panel moves down 6.75 only while btn is shown
		// pressed.
		void Looks (bool p_play, bool p_btn) {
			EngineHost.Frame(FRAME);
			Assert.Equal((!p_play, p_play ? 1f : 0, !p_btn, new Vector2(0, p_btn ? -6.75f : 0)), (play.GetComponent<Shadow>().enabled,
				play.GetComponent<Image>().material.GetFloat("IsDown"), shadow.enabled, rect.anchoredPosition));
		}
		Looks(false, false);
		input.PointerDown(play);
		Looks(true, false);
		// Moving the pointer off play while still holding it drops the pressed look.
		input.GetPointerData().pointerEnter = null;
		Looks(false, false);
		input.PointerUp();
		input.PointerDown(btn);
		Looks(false, true);
		input.PointerUp();
		Looks(false, false);
		// Without a pressed sprite, btn no longer gets the pressed look.
		button.spriteState.pressedSprite = null;
		Looks(false, false);
	}

	[Fact]
	public void BezierPointsAreEvenlySpacedAlongTheCurve () {
		LTBezier curve = new LTBezier(Vector3.zero, new Vector3(0, 10, 0), new Vector3(10, 10, 0), new Vector3(10, 0, 0), .01f);
		Assert.Equal(Vector3.zero, curve.point(0));
		Is(10, curve.point(1).x);
		for (int i = 1; i <= 10; i++)
			Assert.Equal(curve.length / 10, Vector3.Distance(curve.point((i - 1) / 10f), curve.point(i / 10f)), .05f);
	}

	[Fact]
	public void TapticSampleSoundsHitsAndLoadsOncePerClick () {
		// With "|" as the line ending, every Debug line in the log ends with a bar.
		StringWriter log = new StringWriter { NewLine = "|" };
		Debug.output = log;
		GameObject ball = Make("Ball");
		ball.transform.position = Vector3.up;
		AudioSource source = Add<AudioSource>(ball);
		SampleBall sample = Add<SampleBall>(Add<Rigidbody>(ball).gameObject, ("se", Clip("se")));
		// Each collision plays the clip at a volume equal to the impact speed and logs "hit :"
		// followed by the speed.
		foreach (float speed in new[] { 1, 3.5f, 6 })
			ball.SendMessage("OnCollisionEnter", new Collision(ball, new Vector3(0, speed, 0)));
		Assert.Equal(new[] { 1, 3.5f, 6 }, source.played.Select(p => p.volume));
		ball.transform.position = Vector3.zero;
		// Retey puts the ball back at its starting position, one unit up.
		sample.Retey();
		Assert.Equal(Vector3.up, ball.transform.position);
		SampleUI ui = New<SampleUI>();
		ui.OnNotificationClick(2);
		ui.OnImpactClick(1);
		ui.OnSelectionUpdate();
		Assert.Equal("hit :1|hit :3.5|hit :6|notification 2|impact 1|selection|", log.ToString());
		Assert.False(TapticManager.IsSupport());
		Debug.output = TextWriter.Null;

		var input = New<StandaloneInputModule>();
		GameObject load = Make("Load");
		Add<Button>(load);
		Add<SceneLoadButton>(load, ("sceneName", "Demo"));
		// Deactivating and reactivating between clicks, each click loads "Demo" once, so two
		// clicks give two loads.
		for (int i = 0; i < 2; i++) {
			load.SetActive(false);
			load.SetActive(true);
			input.PointerDown(load);
			input.PointerUp();
		}
		Assert.Equal(new[] { "Demo", "Demo" }, SceneManager.loadedScenes);
	}
}
