/*
 * Pulses the object like a heartbeat: it scales up to scaleUp and back to defaultScale, each over
 * timeScale seconds, then waits timeHeartbeat seconds and repeats. The optional beat sound plays
 * at the start of each pulse.
 */
using UnityEngine;

public class ZHeartbeatAnim : MonoBehaviour
{
    public AudioClip m_audioBeat;
    public float     scaleUp        = 1.3f;
    public float     defaultScale   = 1.0f;
    public float     timeScale      = 0.2f;
    public float     timeHeartbeat  = 2.0f;

    void Start()
    {
        transform.localScale = new Vector3(defaultScale, defaultScale, defaultScale);
        Heartbeat();
    }

    void Update()
    {
    }

    void Heartbeat()
    {
        LeanTween.scale(gameObject, new Vector3(scaleUp, scaleUp, scaleUp), timeScale).setOnComplete(HeartbeatDown);
        if( m_audioBeat )
        {
            ZAudioMgr.Instance.PlaySFX(m_audioBeat);
        }
    }

    void HeartbeatDown()
    {
        LeanTween.scale(gameObject, new Vector3(defaultScale, defaultScale, defaultScale), timeScale).setOnComplete(Wait);
    }

    void Wait()
    {
        // With the defaults, one full cycle takes 0.2 + 0.2 + 2.0 = 2.4 seconds.
        LeanTween.delayedCall(timeHeartbeat, Heartbeat);
    }

}
