/*
 * Sits at the bottom of the hole and handles whatever falls in. A Consumeables object is hidden
 * and counted, adds its time to the timer and updates the progress bar, and may move the level on;
 * its material sound plays at most once per 0.05 s. A NonConsumeables object ends the run instead.
 * It blasts nearby bodies, stops and disables the hole, shows the game-over banner and stops the
 * timer. Then it either offers an ad to continue when online, or ends the game after one second.
 */
using UnityEngine;

public class HoleEndCollision : MonoBehaviour 
{

    [SerializeField]
    GameObject explosionMark;
    [SerializeField]
    AudioClip audioBoom;

    public int totalCollected;

    float timer;
    bool canPlaySfx;

    public void Reset()
    {
        totalCollected = 0;
        explosionMark.gameObject.SetActive(false);
        canPlaySfx = true;
    }

    public void Update()
    {
        // The timer counts up to 0.05 s after each played sound and then reopens the gate, so
        // objects landing together make a single material sound.
        if (timer < 0.05f)
        {
            timer += Time.deltaTime;
        }
        else if (!canPlaySfx)
        {
            canPlaySfx = true;
        }
    }

    public void OnCollisionEnter(Collision other)
    {
        if(!HoleController.Instance.isActive)
        {
            return;
        }

        if(other.gameObject.GetComponent<Consumeables>())
        {
            // Velocity is zeroed before hiding the object, so it does not keep its falling speed
            // if it is shown again.
            other.gameObject.GetComponent<Rigidbody>().velocity = Vector3.zero;
            other.gameObject.SetActive(false);
            totalCollected++;
            Timer.Instance.m_timerVal += other.gameObject.GetComponent<Consumeables>().addedTime;
            LevelChecker.Instance.UpdatedBar(LevelSceneManager.Instance.GetTotalObjectsCollected(), totalCollected);

            // The count restarts at 0 for the next level only once the manager reports the
            // threshold is reached.
            if(LevelSceneManager.Instance.CanProceedToNextLevel(totalCollected))
            {
                LevelSceneManager.Instance.SetNextLevel();
                totalCollected = 0;
            }

            HoleController.Instance.AdjustPitch();

            //for SFxMaterial
            if (canPlaySfx)
            {
                AudioMaterial.Instance.PlaySfx(other.gameObject.GetComponent<Consumeables>().material);
                timer = 0;
                canPlaySfx = false;
            }

        }else if(other.gameObject.GetComponent<NonConsumeables>() && HoleController.Instance.isActive)
        {
            GameScene.instance.m_eState = GAME_STATE.DIE;
            
            // Every rigidbody within 1000 units is pushed away from the hazard with force 6500 and
            // an upward modifier of 300, using the hazard's local position as the centre.
            Collider[] colliders = Physics.OverlapSphere(other.transform.localPosition, 1000f);
            foreach(Collider hit in colliders)
            {
                Rigidbody rb = hit.GetComponent<Rigidbody>();

                if(rb != null)
                {
                    rb.AddExplosionForce(6500f, other.transform.localPosition, 1000f,300f);
                }
            }
            HoleController.Instance.StartVacuum(false);
            explosionMark.gameObject.SetActive(true);
            HoleController.Instance.Die();
            ZCameraMgr.instance.DoShake();
            other.gameObject.SetActive(false);
            ResultsBanner.Instance.ShowBanner(BANNER_STATE.GAME_OVER);
            HoleController.Instance.isActive = false;
            Timer.Instance.StopTimer();
            GameScene.instance.m_currentAds += 1;

            // Offline play skips the continue offer and ends the game after a 1 s delay.
            if(ZGameMgr.instance.isOnline)
            {
                WatchAdsToContinue.Instance.Initialize();
            }else
            {
                LeanTween.delayedCall(1, ()=>
                {
                    GameScene.instance.Die();
                });
            }
            
            ZAudioMgr.Instance.PlaySFX(audioBoom);
        }
    }
}
