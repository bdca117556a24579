/*
 * Runs a per-level countdown shown as a shrinking, colour-coded bar. StartTimer sets the cap from
 * the level. While isActive is set, Update drains the value and redraws the bar. At zero it marks
 * the game as dying, plays the times-up sequence and calls Die half a second later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Timer : ZSingleton<Timer>
{
    public float            timerCap;
    [SerializeField]
    private GameObject      timerBar;
    [SerializeField]
    private GameObject      TimesUpText;

    [SerializeField]
    private AudioClip       audioTimesUp;

	public float 			m_timerVal;
    public bool             isActive;
    float                   baseTimerCap;

    void Awake()
    {
        // Keeps the inspector value, so each StartTimer adds its bonus to the same base and not to
        // the last cap.
        baseTimerCap = timerCap;
    }

    public void StartTimer()
    {
        // Every 20 levels adds 2 to the cap, up to 4 steps: level 45 gives offset 2, so the cap is
        // base plus 4, and level 200 still gets only plus 8.
        int offset = GameScene.instance.GetLevel() / 20;
        
        offset = ( offset > 4 ) ? 4 : offset;

        timerCap = baseTimerCap + offset * 2;

        m_timerVal = timerCap;

        isActive = true;
    }

    public void ResetTimer()
    {
		timerBar.transform.localScale              = new Vector3 (1.0f, 0.16f, 1.0f);
        timerBar.GetComponent<Image>().color       = Color.green;
        ResultsBanner.Instance.ResetBanner();
    }   

    public void ContinueTimer()
    {
        isActive = true;
    }

    public void StopTimer()
    {
        isActive = false;
    }

    // Update is called once per frame
    void Update()
    {
        if( !isActive )
        {
            return;
        }

        m_timerVal = Mathf.Clamp(m_timerVal, 0.0f, timerCap );

        if( m_timerVal <= 0.0f )
        {
            isActive = false;

            GameScene.instance.m_eState = GAME_STATE.DIE;

            StartCoroutine("TimerSequence");
        }
        else
        {
            // Drains at twice real time, so a cap of 10 lasts 5 seconds.
            m_timerVal -= 2.0f * Time.deltaTime;

            // A value of 7 against a cap of 14 gives 0.5, which shows yellow at half width; below
            // 0.3 the bar turns red.
            float scaleVal = Mathf.Min((m_timerVal / timerCap), 1.0f);
            if ( scaleVal < 0.3f)
            {
                timerBar.GetComponent<Image>().color = Color.red;
            }
            else if( scaleVal < 0.6f)
            {
                timerBar.GetComponent<Image>().color = Color.yellow;
            }
            else
            {
                timerBar.GetComponent<Image>().color = Color.green;
            }
            timerBar.transform.localScale = new Vector3( scaleVal, 0.16f, 1.0f);
        }
    }

    IEnumerator TimerSequence()
    {
        ZAudioMgr.Instance.PlaySFX(audioTimesUp);
        HoleController.Instance.isActive = false;
        HoleController.Instance.StartVacuum(false);
        TimesUpText.gameObject.SetActive(true);

		ResultsBanner.Instance.ShowBanner(BANNER_STATE.TIMES_UP);
        yield return new WaitForSeconds(0.5f);

        GameScene.instance.Die();
    }
}
