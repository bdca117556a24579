/*
 * Drives one ball through a shot: picking its look, charging, shooting, and reacting to hits and
 * scoring triggers. AnimateBall calls ResetBall and squashes the ball while charging, then
 * ShootBall hands it to physics. Passing an Entrance trigger and then an Exit trigger scores once,
 * through the ScoreEffect method chosen by GameScene's current mode. A Die collision reports a
 * miss through Die, then shrinks and deactivates the ball and its shadow. ResetBall clears the
 * state each shot carries in m_tag, m_isRingless, m_DidScore and m_IsStillAlive.
 */
using UnityEngine;
using System.Collections.Generic;

public class SBBall : MonoBehaviour {

	/* PUBLIC */
	public List<BallType> m_listOfBallTypes;
	/// <summary>
	/// Trigger progress: empty, then "Entrance", then "EXIT"; only this order counts a basket, and
	/// only once.
	/// </summary>
	public string m_tag;
	public bool m_isProps;
	public bool m_DidScore;
	/// <summary>
	/// Cleared by the first Die hit or by OnDisable; blocks scoring and the streak reset in Die.
	/// </summary>
	public bool m_IsStillAlive;
	/// <summary>
	/// Stays true until a Board or Ring hit, giving the 3-point bonus where the mode allows it.
	/// </summary>
	public bool m_isRingless;
	public GameObject m_fakeShadow;

	/* AUDIO */
	public AudioClip m_audioRingSfx;
	public AudioClip m_audioShoot;
	public AudioClip m_audioCharge;

	/// <summary>
	/// Points given for each basket in mode 6.
	/// </summary>
	public int preDefinedScore;

	/* PRIVATE */
	private List<AudioClip> m_listAudioBall;

	private int m_activeBall;

	public float m_slowMoTimer;

	// Update is called once per frame
	void Update () {

		if(!m_isProps)
		    UpdateShadow();
	}
    
    void UpdateShadow()
    {
        if(m_fakeShadow != null)
        {
            // Only x follows the ball; the shadow keeps its own height and depth.
            m_fakeShadow.transform.position = new Vector3(transform.position.x, m_fakeShadow.transform.position.y, m_fakeShadow.transform.position.z);
        }
    }

	public void EnableBall (int p_ball){
		m_activeBall = p_ball;
		foreach(BallType _type in m_listOfBallTypes) {
			_type.Obj.SetActive(false);
		}
		m_listOfBallTypes[p_ball].Obj.SetActive(true);

		if(!m_isProps)
			m_fakeShadow = ZSingleton<ZObjectMgr>.Instance.Spawn3D("BallShadow", Vector3.zero);
	}

	public void ShootBall(Vector2 p_force) {
        transform.parent = null;
		ZSingleton<ZAudioMgr>.Instance.StopSFX(m_audioCharge);
		ZSingleton<ParticleShootManager>.Instance.DisableParticle(ParticleTypeEnum.Ground_Charge);
		LeanTween.cancel(gameObject);
		// Undoes the charge squash, back to the rest scale of 85 that ResetBall also uses.
		LeanTween.scale(gameObject, new Vector3(85, 85, 85),0.05f);
		GetComponent<Rigidbody2D>().isKinematic = false;
		GetComponent<Rigidbody2D>().AddForce(p_force);
		// Integer Random.Range leaves out the upper bound, so the spin lies from -105000 to
		// 104999.
		GetComponent<Rigidbody2D>().AddTorque(Random.Range(-105000,105000));
		GetComponent<TrailRenderer>().enabled = true;
		ZSingleton<ZAudioMgr>.Instance.PlaySFX(m_audioShoot);

	}

	public void AnimateBall(float p_curSensistivity=1.0f) {
		ResetBall();
		ZSingleton<ParticleShootManager>.Instance.ShowParticle(ParticleTypeEnum.Ground_Charge, transform.position - new Vector3(3, 10, 0));
		ZSingleton<ZAudioMgr>.Instance.PlaySFXVolume(m_audioCharge,0.5f);
		// Charge time is 1.15 / sensitivity, capped at 3 seconds: 0.5 gives 2.3, 0.25 gives 4.6
		// and is capped, and 0 gives infinity, also capped.
		float _time = 1.15f/ p_curSensistivity;
		if(_time > 3)
			_time = 3;
		LeanTween.scale(gameObject, new Vector3(100, 20 ,100), _time);
		LeanTween.moveLocalY(gameObject, gameObject.transform.localPosition.y -4, _time);
	}
	
	public void ResetBall(){
		if(m_isProps)
			m_fakeShadow.gameObject.SetActive(false);

		LeanTween.cancel(gameObject);
		ZSingleton<ParticleShootManager>.Instance.DisableParticle(ParticleTypeEnum.Ground_Charge);
		ZSingleton<ZAudioMgr>.Instance.StopSFX(m_audioCharge);
		// The index comes from GameScene and also picks the audio list below.
		m_activeBall = GameScene.instance.GetCurrentSelectedBird();
		GetComponent<TrailRenderer>().enabled = false;
		GetComponent<Rigidbody2D>().isKinematic = true;
		GetComponent<Rigidbody2D>().velocity = Vector3.zero;
		GetComponent<Rigidbody2D>().angularVelocity = 0.0f;
		transform.localEulerAngles = Vector3.zero;
		transform.localScale = new Vector3(85, 85, 85);
		
		m_listAudioBall = GetActiveBall().AudioList;
		
		m_tag = string.Empty;

		m_IsStillAlive = true;
		m_isRingless = true;
		m_DidScore = false;
	}

	void BounceEffect () {
		Vector2 _vel = GetComponent<Rigidbody2D>().velocity;
		float _fValue = 0f;
		
		// Divides velocity by a material factor of 1.1, 1.5 or 2, so a HEAVY ball at (40, -20)
		// leaves at (20, -10).
		switch(GetActiveBall().Material) {
		case BallMaterial.BOUNCY: 	_fValue = 1.1f; 	break;
		case BallMaterial.SQUISHY: 	_fValue = 1.5f; 	break;
		case BallMaterial.HEAVY: 	_fValue = 2f; 		break;
		}
		
		GetComponent<Rigidbody2D>().velocity = _vel / _fValue; 
	}

	BallType GetActiveBall () {
		return m_listOfBallTypes[m_activeBall];
	}

	void OnDisable () {
		// A deactivated ball can no longer score or reset a streak.
		m_IsStillAlive = false;
	}

	void OnTriggerEnter2D (Collider2D coll) {
		if(coll.gameObject.tag == "Entrance" && m_tag == string.Empty ) {	
			m_tag = "Entrance";
		}
		else if(coll.gameObject.tag == "Exit" && m_tag == "Entrance") {
			
			if(!m_IsStillAlive) 
				return;

			m_tag = "EXIT";

			// 3 for a ringless basket outside level-based play, otherwise 1; mode 5 applies the
			// ringless rule even in level-based play.
			int _score = m_isRingless && !GameScene.instance.IsLevelBased() ? 3 : 1;
			
			int _mode = GameScene.instance.GetCurrentMode();

			if(_mode == 0) {ScoreEffect1();}
			if(_mode == 1) {ScoreEffect2();}
			if(_mode == 2) {ScoreEffect3(_score);}
			if(_mode == 3) {ScoreEffect4(_score);}
			if(_mode == 4) {ScoreEffect5(_score);}
			if(_mode == 5) {
				ScoreEffect6(m_isRingless ? 3 : 1);
			}
			if(_mode == 6) {ScoreEffect7(_score);}

			// Set even when ScoreEffect2 or ScoreEffect4 returns without scoring, so Die treats
			// the shot as made.
			m_DidScore = true;
			
		}
	}

	void OnCollisionEnter2D (Collision2D coll) {
		GetComponent<TrailRenderer>().enabled = false;
		if(coll.gameObject.tag == "Die") {
			BounceEffect();
			// Die runs before m_IsStillAlive is cleared, so it still sees whether this is the
			// first Die hit.
			Die();
			if(m_IsStillAlive) {
				LeanTween.cancel(gameObject);
				// Scaling to the current scale is just a 1.5 second wait before DisableObj; only
				// the first Die hit schedules it.
				LeanTween.scale(gameObject, transform.localScale, 1.5f).setOnComplete(DisableObj);
			}
			m_IsStillAlive = false;
		}
		else if(coll.gameObject.tag == "Board" || coll.gameObject.tag == "Ring" ) {
			
			GetComponent<Rigidbody2D>().velocity /= GetValue();
			m_isRingless = false;
		}
		
		
		// Fast upward rebounds spawn particles above 100 and play a random ball sound above 40, at
		// a volume taken from the ball type's range.
		if(GetComponent<Rigidbody2D>().velocity.y > 100 ) {
			GameScene.instance.SpawnBallParticle(transform.localPosition);
		}
		
		if(GetComponent<Rigidbody2D>().velocity.y > 40f) {
			float _min = m_listOfBallTypes[m_activeBall].minVolumeRange;
			float _max = m_listOfBallTypes[m_activeBall].maxVolumeRange;
			ZSingleton<ZAudioMgr>.Instance.PlaySFXVolume(m_listAudioBall[Random.Range(0,100) % m_listAudioBall.Count] , Random.Range(_min, _max));
		}
	}

	void DisableObj () {
		LeanTween.cancel(gameObject);
		LeanTween.scale(gameObject, Vector3.zero, 0.1f).setEase(LeanTweenType.easeInQuad).setOnComplete(ShrinkObj);
	}

	void ShrinkObj () {
		gameObject.SetActive(false);
        m_fakeShadow.gameObject.SetActive(false);
	}

    void ScoreEffect1 () {
        ZSingleton<ParticleShootManager>.Instance.ShowParticle(ParticleTypeEnum.ShootOut_Ringless, transform.position + new Vector3(0, 20, 0));
        GameScene.instance.Score(1, true); // normal score here
    }

    void ScoreEffect2 () {
		bool _IsLastShot = false;
		// Once the timer runs out, only a ball still in flight counts, as the last shot.
		if(FDShootOut.instance.m_timerVal <= 0) {
			if(m_IsStillAlive) {
				_IsLastShot = true;
			}
			else {
				return;
			}
		}

		int _tempIncrementor = FDShootOut.instance.m_scoreIncrementor;
		if(!_IsLastShot) {
			GameScene.instance.Score(FDShootOut.instance.m_scoreIncrementor, FDShootOut.instance.m_isGameStarted);
		}
		else {
			GameScene.instance.Score(FDShootOut.instance.m_scoreIncrementor, true);
		}
		ZSingleton<ParticleShootManager>.Instance.ShowIncrementingParticle(transform.position + new Vector3(0, 20, 0), FDShootOut.instance.m_scoreIncrementor, _IsLastShot);
		// The streak value rises by one per basket up to 3 (1, 2, 3, 3); Die sets it back to 1 on
		// a miss.
		if(_tempIncrementor < 3)
			FDShootOut.instance.m_scoreIncrementor++;

	}

    void ScoreEffect3 (int p_score) {
		GameScene.instance.Score(p_score, true);
		// A 3-point basket shows the success particle, and any other shows the normal one.
		ParticleTypeEnum _particleType = p_score == 3 ? ParticleTypeEnum.Success_CheckPoint : ParticleTypeEnum.Normal_CheckPoint;
        ZSingleton<ParticleShootManager>.Instance.ShowParticle(_particleType, transform.position + new Vector3(0, 20, 0));
        
    }

	void ScoreEffect4 (int p_score) {
		bool _IsLastShot = false;
		if(FD3ptShootOut.instance.m_timerVal <= 0) {
			if(m_IsStillAlive) {
				_IsLastShot = true;
			}
			else {
				return;
			}
		}

		// Same streak rules as ScoreEffect2, but against FD3ptShootOut.
		int _tempIncrementor = FD3ptShootOut.instance.m_scoreIncrementor;
		if(!_IsLastShot) {
			GameScene.instance.Score(FD3ptShootOut.instance.m_scoreIncrementor, FD3ptShootOut.instance.m_isGameStarted);
		}
		else {
			GameScene.instance.Score(FD3ptShootOut.instance.m_scoreIncrementor, true);
		}
		ZSingleton<ParticleShootManager>.Instance.ShowIncrementingParticle(transform.position + new Vector3(0, 20, 0), FD3ptShootOut.instance.m_scoreIncrementor, _IsLastShot);
		if(_tempIncrementor < 3)
			FD3ptShootOut.instance.m_scoreIncrementor++;
	}

	void ScoreEffect5 (int p_score) {
		GameScene.instance.Score(p_score, true);
		ParticleTypeEnum _particleType = p_score == 3 ? ParticleTypeEnum.Success_CheckPoint : ParticleTypeEnum.Normal_CheckPoint;
		ZSingleton<ParticleShootManager>.Instance.ShowParticle(_particleType, transform.position + new Vector3(0, 20, 0));

	}

	void ScoreEffect6 (int p_score) {
		GameScene.instance.Score(p_score, true);
		ParticleTypeEnum _particleType = p_score == 3 ? ParticleTypeEnum.Success_CheckPoint : ParticleTypeEnum.Normal_CheckPoint;
		ZSingleton<ParticleShootManager>.Instance.ShowParticle(_particleType, transform.position + new Vector3(0, 20, 0));
		
	}

	void ScoreEffect7 (int p_score) {
		GameScene.instance.Score(preDefinedScore, true);
		ZSingleton<ParticleShootManager>.Instance.ShowIncrementingParticle(transform.position + new Vector3(0, 20, 0), preDefinedScore, false);
	}

	float GetValue () {
		int _iShotNumber = GameScene.instance.GetTotalAttempts();
		// Under 60 shots the divisor is random from 0.95 to 1.3, and below 1 it speeds the ball
		// up; 60 to 89 shots use 1.1 and later shots 0.95. At shot 75, speed 33 drops to 30.
		if(_iShotNumber < 60 )
			return Random.Range(0.95f, 1.3f);
		else if(_iShotNumber < 90 )
			return 1.1f;
		else
			return 0.95f;
		
	}

	void Die () {

		int _mode = GameScene.instance.GetCurrentMode();

		// Modes 0, 2, 4, 5 and 6 report a miss to GameScene.Die; modes 1 and 3 only reset the
		// shootout streak to 1, and only while the ball is alive.
		switch(_mode) {
			case 0: 
			case 2:
			case 4:
			case 5:
			case 6:
				if(!m_DidScore) {
					GameScene.instance.Die();
				}
				break;
			case 1: 
				if(!m_DidScore) {
					if(!m_IsStillAlive)
						return;
					FDShootOut.instance.m_scoreIncrementor = 1;
				}
				break;
			case 3: 
				if(!m_DidScore) {
					if(!m_IsStillAlive)
						return;
					FD3ptShootOut.instance.m_scoreIncrementor = 1;
				}
				break;
		}
	}
}
