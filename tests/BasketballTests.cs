using System.Linq;
using UnityEngine;
using Xunit;
using static Host;
using static HoleGameScene;

public class BasketballTests : SceneTest
{
	GameObject game;
	BallContainer balls;
	SBBall ball;
	/// <summary>
	/// When true, Entrance and Exit reach a WaterBottleScoreChecker added to the hit object instead
	/// of the ball.
	/// </summary>
	bool onChecker;

	// A run with the ball game's effects, shootouts and two balls.
	void Run () {
		PlayHoleGame();
		game = Find("GameScene");
		Add<ParticleShootManager>(game, ("m_textIncrement", Label("Plus", game)),
			("m_listParticles", System.Enum.GetNames(typeof(ParticleTypeEnum)).Select(n => Hidden(n, game)).ToList()));
		Add<FDShootOut>(game, ("m_timerVal", 9f), ("m_isGameStarted", true));
		Add<FD3ptShootOut>(game, ("m_timerVal", 9f), ("m_isGameStarted", true));
		balls = Add<BallContainer>(game, ("m_listOfBalls", new[] { 0, 1 }.Select(i => {
			var obj = Make("Ball", game);
			obj.tag = "BALL";
			Add<Rigidbody2D>(obj);
			Add<TrailRenderer>(obj);
			Add<CircleCollider2D>(obj);
			Add<SBBall>(obj, ("m_audioShoot", Clip("shoot")), ("m_audioCharge", Clip("charge")), ("preDefinedScore", 2),
				("m_listOfBallTypes", Enumerable.Range(0, 3).Select(m => new BallType { Obj = Make("T" + m, obj), Material = (BallMaterial)m,
					AudioList = { Clip("T" + m) }, minVolumeRange = .2f, maxVolumeRange = .4f }).ToList()));
			return obj;
		}).ToList()));
		balls.Initialize(0);
		ball = balls.m_listOfBalls[1].GetComponent<SBBall>();
	}

	void Hit (string p_tag, Component p_to = null) {
		var other = Make(p_tag, game);
		other.tag = p_tag;
		// Entrance and Exit both start with E and arrive as triggers; Ring, Board and Die arrive
		// as 2D collisions on p_to, or on the ball when p_to is null.
		if (!p_tag.StartsWith("E"))
			(p_to ?? ball).SendMessage("OnCollisionEnter2D", new Collision2D(other));
		else if (onChecker)
			Add<WaterBottleScoreChecker>(other).SendMessage("OnTriggerEnter2D", ball.GetComponent<Collider2D>());
		else
			ball.SendMessage("OnTriggerEnter2D", Add<BoxCollider2D>(other));
	}

	// Points of fresh shots, each a mode and steps: Entrance, eXit, Ring, Board, Die.
	int[] Shots (string p_shots) {
		return p_shots.Split(' ').Select(shot => {
			// The first character is the mode digit, so "4BEX" plays mode 4, then Board, Entrance
			// and Exit in that order.
			GameScene.instance.m_currentMode = shot[0] - '0';
			ball.ResetBall();
			int before = GameScene.instance.GetScore();
			foreach (char step in shot.Substring(1))
				Hit(new[] { "Entrance", "Exit", "Ring", "Board", "Die" }["EXRBD".IndexOf(step)]);
			return GameScene.instance.GetScore() - before;
		}).ToArray();
	}

	// The particles shown, put away.
	string Fx () {
		var shown = ParticleShootManager.Instance.m_listParticles.Where(p => p.activeSelf).ToList();
		shown.ForEach(p => p.SetActive(false));
		return string.Join(" ", shown);
	}

	/// <summary>
	/// Sound gives the last play on the last of the audio manager's sources that has any.
	/// </summary>
	string Plus () => ParticleShootManager.Instance.m_textIncrement.text;
	(AudioClip clip, float volume, float) Sound () => ZAudioMgr.Instance.GetComponents<AudioSource>().SelectMany(s => s.played).Last();

	[Fact]
	public void ChargesShootsAndScores () {
		Run();
		balls.Initialize(2);
		balls.UpdateBall(1);
		Assert.Equal(new[] { false, true, false, false, true },
			balls.m_listOfBalls.Select(b => b.activeSelf).Concat(ball.m_listOfBallTypes.Select(t => t.Obj.activeSelf)));
		ball.AnimateBall(0.5f);
		var charge = Find("GameScene/Ground_Charge");
		// Charging at 0.5 places Ground_Charge at (-3, -10, 0) and plays the charge clip at volume
		// 0.5, pitch 1.
		Assert.Equal((new Vector3(-3, -10, 0), (ball.m_audioCharge, 0.5f, 1f)), (charge.transform.position, Sound()));
		EngineHost.Run(2.4f);
		Assert.Equal(new Vector3(100, 20, 100), ball.transform.localScale);
		ball.ShootBall(new Vector2(0, 300));
		Assert.Equal((true, false, new Vector2(0, 300), true, ball.m_audioShoot),
			(ball.transform.parent == null, charge.activeSelf, ball.GetComponent<Rigidbody2D>().velocity, ball.GetComponent<TrailRenderer>().enabled, Sound().clip));
		Assert.Equal((1, "ShootOut_Ringless"), (Shots("0EX")[0], Fx()));
	}

	[Fact]
	public void BallAndCheckerScoreByMode () {
		Run();
		// Modes 1 and 3 score 1, 2, 3, 3 over four clean shots, a D shot scores 0, and 4XE, exit
		// before entrance, scores 0.
		Assert.Equal(new[] { 3, 0, 1, 1, 2, 3, 3, 0, 1, 2, 3, 3, 0, 2 }, Shots("2EX 4XE 4BEX 1EX 1EX 1EX 1EX 1D 3EX 3EX 3EX 3EX 3D 6EX"));
		Assert.Equal("+2", Plus());
		Assert.Equal("Success_CheckPoint Normal_CheckPoint", Fx());
		onChecker = true;
		FD3ptShootOut.instance.m_timerVal = 0;
		Assert.Equal(new[] { 1, 3, 1, 0, 1, 2, 0, 0, 0 }, Shots("0EX 2EX 4REX 0XEX 1EX 1EX 1DEX 3EX 5EXD"));
		Assert.Equal("ShootOut_Ringless Success_CheckPoint Normal_CheckPoint", Fx());
		onChecker = false;
		FDShootOut.instance.m_isGameStarted = false;
		FDShootOut.instance.m_timerVal = 0;
		Assert.Equal((1, "LAST SHOT\n+1"), (Shots("1EX")[0], Plus()));
		GameScene.instance.m_isLevelBased = true;
		Assert.Equal(new[] { 1, 3, 1, 0 }, Shots("2EX 5EX 5REX 1DEX"));
		Assert.False(Shown("ResultsScene"));
	}

	[Fact]
	public void DieHitDampsAndEndsAnUnscoredShot () {
		Run();
		var body = ball.GetComponent<Rigidbody2D>();
		// A Die hit at -66 leaves -60, -44 or -33 for currentBird 0, 1 or 2.
		Assert.Equal(new[] { -60f, -44f, -33f }, new[] { 0, 1, 2 }.Select(i => {
			PlayerPrefs.SetInt("currentBird", i);
			Shots("1");
			body.velocity = new Vector2(0, -66);
			Hit("Die");
			return body.velocity.y;
		}));
		PlayerPrefs.SetInt("attempts", 60);
		body.velocity = new Vector2(0, 121);
		Hit("Ring");
		Assert.Equal((110f, "T2"), (body.velocity.y, Sound().clip.name));
		Assert.InRange(Sound().volume, .2f, .4f);
		Shots("5EXD");
		// 1.7 s after a shot ending in Die the ball and its shadow are hidden without results; the
		// next Die in mode 0 shows ResultsScene.
		EngineHost.Run(1.7f);
		Assert.False(ball.gameObject.activeSelf || ball.m_fakeShadow.activeSelf || Shown("ResultsScene"));
		ball.gameObject.SetActive(true);
		Shots("0D");
		Assert.True(Shown("ResultsScene"));
	}

	[Fact]
	public void CurveBallCollidesWhileFalling () {
		Run();
		var body = Add<Rigidbody2D>(game, ("velocity", new Vector2(0, 5)));
		var collider = Add<CircleCollider2D>(game);
		var curve = Add<Ball>(game);
		curve.Curve();
		EngineHost.Run(0.5f);
		Assert.False(collider.enabled);
		curve.Reset();
		body.velocity = new Vector2(body.velocity.x, -1);
		EngineHost.Frame(FRAME);
		// One frame after the fall begins, the collider is back on and x velocity is 300.
		Assert.True(collider.enabled);
		Assert.Equal(300, body.velocity.x, 1);
		Hit("Die", curve);
		Assert.True(Shown("ResultsScene"));
	}

	[Fact]
	public void ScoreboardTextsAndGrades () {
		Run();
		GameScene.instance.Score(4);
		var board = Add<Scoreboard>(game);
		string[] texts = { "m_textTotalShots", "m_textAverageScore", "m_textPlayerGrade", "m_textHighScore" };
		foreach (string text in texts)
			Set(board, text, Label(text, game));
		board.Initialize(3, 5, 2, 7);
		Assert.Equal(new[] { "SHOTS MADE:\n3/5", "AVERAGE SCORE:\n7", "4", "4" }, texts.Select(t => Find<UnityEngine.UI.Text>("GameScene/" + t).text));
		// Seventeen grades for 165 down to 5 in steps of 10 out of 200: 165 gives S+, 5 gives F-.
		Assert.Equal("S+ S S- A+ A A- B+ B C+ C C- D+ D D- F+ F F-".Split(' '), Enumerable.Range(0, 17).Select(i => board.GetPlayerGrade(165 - 10 * i, 200)));
		Assert.Equal(new[] { "S-", "B", "D" }, new[] { 75, 50, 25 }.Select(m => board.GetPlayerGrade(m, 100)));
	}
}
