/*
 * Game mode for a timed hole run. A normal setup continues after a revive and keeps the pooled
 * objects and the clock. A hard reset clears the pool, puts the hole back, restarts the timer,
 * builds the level and redraws the progress bar with nothing collected. Unloading stops the timer,
 * the vacuum and the hole's movement.
 */
using UnityEngine;

public class CleanAFMode : GameSceneInstance
{
    public override void Gamescene_Setuplevel(bool hardreset = false)
    {
        // The continue offer is reset on both paths, so each setup starts with a fresh ad prompt
        // state.
        WatchAdsToContinue.Instance.Reset();
        if (!hardreset)
        {
            // The run goes on: the banner goes, the hole is armed again and the clock runs on from where it stopped.
            ResultsBanner.Instance.ResetBanner();
            HoleController.Instance.Expand();
            HoleController.Instance.GetComponentInChildren<HoleEndCollision>(true).gameObject.SetActive(true);
            Timer.Instance.ContinueTimer();
            return;
        }
        // The pool is cleared before the level is built, so pieces left from the last run do not
        // count toward the new total.
        ZSingleton<ZObjectMgr>.Instance.ResetAll();
        HoleController.Instance.ResetPos();
        Timer.Instance.ResetTimer();
        Timer.Instance.StartTimer();
        LevelSceneManager.Instance.SetupLevel();
        LevelChecker.Instance.UpdatedBar(LevelSceneManager.Instance.GetTotalObjectsCollected(), 0);
    }

    public override void Gamescene_Score()
    {

    }
    public override void Gamescene_Update()
    {
        
    }
    public override void Gamescene_Die()
    {
       
    }

    public override void Gamescene_Unloadlevel()
    {
        Timer.Instance.StopTimer();
        HoleController.Instance.StartVacuum(false);
        HoleController.Instance.isActive = false;
    }
}
