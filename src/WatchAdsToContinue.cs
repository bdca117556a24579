/*
 * Offers a rewarded video or goes on to the results screen. Initialize hides both buttons. When
 * ads are allowed and the game is online, it starts a timed reveal: the watch button appears after
 * 2 seconds, and the no-thanks button pops up from zero scale 2 seconds later. Otherwise it shows
 * results after one second. Either button stops the reveal, hides both buttons, and then shows
 * results or the rewarded video.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WatchAdsToContinue : ZSingleton<WatchAdsToContinue>
{
    [SerializeField]
    private GameObject      btnWatchAds;
    [SerializeField]
    private GameObject      btnNoThanks;

    [SerializeField] 
    private AudioClip       audioShowBtn;


    public bool             canWatchAds;

    public void Initialize()
    {
        Reset();

        if (canWatchAds && ZGameMgr.instance.isOnline )
        {
            StartCoroutine("WatchAdsSequence");
        }
        else
        {
            LeanTween.delayedCall(1.0f, GameScene.instance.ShowResultsScreen);
        }
    }

    public void Reset()
    {
        // Stopping by name works because Initialize also starts the coroutine by name, so a second
        // Initialize never runs two reveals at once.
        StopCoroutine("WatchAdsSequence");
        btnWatchAds.gameObject.SetActive(false);
        btnNoThanks.gameObject.SetActive(false);
    }
    
    IEnumerator WatchAdsSequence()
    {
        yield return new WaitForSeconds(2.0f);

        btnWatchAds.gameObject.SetActive(true);
        ZAudioMgr.Instance.PlaySFX(audioShowBtn);
        ZAudioMgr.Instance.PlaySFX(ResultsBanner.Instance.audioSwipe);

        yield return new WaitForSeconds(2.0f);

        ZAudioMgr.Instance.PlaySFX(audioShowBtn);

        btnNoThanks.gameObject.SetActive(true);

        btnNoThanks.transform.localScale = new Vector3(0,0,0);
        ZAudioMgr.Instance.PlaySFX(ResultsBanner.Instance.audioSwipe);
        LeanTween.cancel(btnNoThanks);
        LeanTween.scale(btnNoThanks, new Vector3(0.65f, 0.65f, 0.65f), 0.5f).setEase(LeanTweenType.easeOutExpo);
    }
    
    public void BtnNoThanksCallback()
    {
        StopCoroutine("WatchAdsSequence");
        btnWatchAds.gameObject.SetActive(false);
        btnNoThanks.gameObject.SetActive(false);
        GameScene.instance.ShowResultsScreen();
        ZAudioMgr.Instance.PlaySFX(GameScene.instance.m_audioButton);
    }

    public void BtnWatchAdCallBack()
    {
        StopCoroutine("WatchAdsSequence");
        btnWatchAds.gameObject.SetActive(false);
        btnNoThanks.gameObject.SetActive(false);

        ZRewardsMgr.instance.ShowRewardedVideo();
        ZAudioMgr.Instance.PlaySFX(GameScene.instance.m_audioButton);
    }
}
