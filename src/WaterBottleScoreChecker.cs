/*
 * Counts a basket when a live ball passes through two trigger zones in order. The first zone a
 * ball touches writes its own tag into the ball's m_tag. When a ball already tagged "Entrance"
 * enters, it is retagged "Exit" and flagged m_DidScore, so it cannot score twice. The game mode
 * from GameScene picks which effect awards the points and shows the particles.
 */
using UnityEngine;
using UnityEngine.UI;

public class WaterBottleScoreChecker : MonoBehaviour
{
	private void OnTriggerEnter2D(Collider2D coll)
	{
		if (coll.gameObject.tag == "BALL" && coll.GetComponent<SBBall> ().m_IsStillAlive == true) {
			string tag = coll.GetComponent<SBBall> ().m_tag;
			if (tag == string.Empty) {
				coll.GetComponent<SBBall> ().m_tag = gameObject.tag;
				tag = gameObject.tag;
			}
			else if (tag == "Entrance") 
			{
				coll.GetComponent<SBBall> ().m_tag = "Exit";


				// Ringless shots outside level-based play are worth 3, for example, and every
				// other shot is worth 1.
				int score = coll.GetComponent<SBBall>().m_isRingless && !GameScene.instance.IsLevelBased() ? 3 : 1;

				if (GameScene.instance.GetCurrentMode () == 0) {
					ScoreEffect1 ();
				} else if (GameScene.instance.GetCurrentMode () == 1) {
					ScoreEffect2 ();
				} else if (GameScene.instance.GetCurrentMode () == 2) {
					ScoreEffect3 (score);
				} else if (GameScene.instance.GetCurrentMode () == 3) {
					ScoreEffect4 (score);
				} else if (GameScene.instance.GetCurrentMode () == 4) {
					ScoreEffect5 (score);
				}

				coll.GetComponent<SBBall> ().m_DidScore = true;
			}
		}
	}

	#region INDIVIDUAL MODE EFFECT

	private void ScoreEffect1(){
		// Mode 0 awards a flat 1 point and ignores the ringless bonus.
		ZSingleton<ParticleShootManager>.Instance.ShowParticle (ParticleTypeEnum.ShootOut_Ringless, transform.position + new Vector3(0,20,0));
		GameScene.instance.Score (1, true);
	}
	private void ScoreEffect2()
	{
		// Once the shoot-out timer reaches zero, a basket neither scores nor advances the
		// incrementor.
		if (FDShootOut.instance.m_timerVal <= 0)
			return;

		var prevScoreVal = FDShootOut.instance.m_scoreIncrementor;
		GameScene.instance.Score (FDShootOut.instance.m_scoreIncrementor, FDShootOut.instance.m_isGameStarted);
		ZSingleton<ParticleShootManager>.Instance.ShowIncrementingParticle (transform.position + new Vector3(0,20,0), FDShootOut.instance.m_scoreIncrementor, false);

		// The current incrementor is awarded first, and it then grows only while it was below 3,
		// so starting from 1 the awards run 1, 2, 3, 3.
		if (prevScoreVal < 3)
			FDShootOut.instance.m_scoreIncrementor++;
	}
	private void ScoreEffect3(int p_score)
	{
		GameScene.instance.Score (p_score, true);
		// A 3-point shot shows the success particle and any other score the normal one.
		ParticleTypeEnum particleType = p_score == 3 ? ParticleTypeEnum.Success_CheckPoint : ParticleTypeEnum.Normal_CheckPoint;
		ZSingleton<ParticleShootManager>.Instance.ShowParticle (particleType, transform.position + new Vector3(0,20,0));
	}
	private void ScoreEffect4(int p_score)
	{
		// Same streak logic as mode 1, but it uses the 3-point shoot-out's timer and incrementor,
		// and the passed score is not applied.
		if (FD3ptShootOut.instance.m_timerVal <= 0)
			return;

		var prevScoreVal = FD3ptShootOut.instance.m_scoreIncrementor;
		GameScene.instance.Score (FD3ptShootOut.instance.m_scoreIncrementor, FD3ptShootOut.instance.m_isGameStarted);
		ZSingleton<ParticleShootManager>.Instance.ShowIncrementingParticle (transform.position + new Vector3(0,20,0), FD3ptShootOut.instance.m_scoreIncrementor, false);

		if (prevScoreVal < 3)
			FD3ptShootOut.instance.m_scoreIncrementor++;
	}
	private void ScoreEffect5(int p_score)
	{
		GameScene.instance.Score (p_score, true);
		ParticleTypeEnum particleType = p_score == 3 ? ParticleTypeEnum.Success_CheckPoint : ParticleTypeEnum.Normal_CheckPoint;
		ZSingleton<ParticleShootManager>.Instance.ShowParticle (particleType, transform.position + new Vector3(0,20,0));

	}
	#endregion

	private bool IsShotRingless(Rigidbody2D p_rb)
	{
		float ballVelocity = p_rb.velocity.y;
		return ballVelocity < -190;
	}
}
