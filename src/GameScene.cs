using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public enum GAME_STATE { IDLE, DIE, RESULTS }

public enum AEGAME_STATE { IDLE, HOLD, RESULTS }

/// <summary>
/// The per-game part of GameScene. A set-up with hardreset starts a new run; without it the run goes on.
/// </summary>
public abstract class GameSceneInstance
{
	public virtual void Gamescene_Setuplevel (bool hardreset = false) { }
	public virtual void Gamescene_Score () { }
	public virtual void Gamescene_Update () { }
	public virtual void Gamescene_Die () { }
	public virtual void Gamescene_Unloadlevel () { }
}

public class GameScene : ZGameScene
{
	/* PUBLIC */
	public static GameScene instance;

	public GAME_STATE m_eState;
	public GameObject m_rootUIBestScore;
	public GameObject m_rootMain;
	public GameObject m_objectBox;
	public List<int> m_listToRandomUnlock = new List<int>();
	public Text m_textModes;
	public int m_currentAds;
	public AudioClip m_audioButton;
	public int m_currentMode;
	public bool m_isLevelBased;
	public int m_shopPrice = 100;

	/* PRIVATE */
	GameSceneInstance m_gameInstance = new CleanAFMode();
	int m_currentScore;

	void Awake () {
		instance = this;
		// The first bird of the unlock order is the one every player starts with.
		if (PlayerPrefs.GetInt("birdbought" + m_listToRandomUnlock[0]) == 0)
			BuyBird(m_listToRandomUnlock[0]);
	}

	void Update () {
		m_gameInstance.Gamescene_Update();
	}

	public void SetupLevel () {
		m_eState = GAME_STATE.IDLE;
		m_currentScore = 0;
		PlayerPrefs.SetInt("attempts", GetTotalAttempts() + 1);
		m_gameInstance.Gamescene_Setuplevel(true);
	}

	/// <summary>
	/// After a watched rewarded video the dead run goes on.
	/// </summary>
	public void ContinueRun () {
		m_eState = GAME_STATE.IDLE;
		m_gameInstance.Gamescene_Setuplevel(false);
	}

	/// <summary>
	/// Ends the run; calls after the first one for the same death do nothing.
	/// </summary>
	public void Die () {
		if (m_eState == GAME_STATE.RESULTS)
			return;
		m_gameInstance.Gamescene_Die();
		ShowResultsScreen();
	}

	public void ShowResultsScreen () {
		m_eState = GAME_STATE.RESULTS;
		m_gameInstance.Gamescene_Unloadlevel();
		ZGameMgr.instance.ShowScene("ResultsScene");
	}

	public void Score (int p_score) {
		Score(p_score, true);
	}

	/// <summary>
	/// Adds to the run's score only when it counts (a shootout counts once it has started).
	/// </summary>
	public void Score (int p_score, bool p_isCounted) {
		if (!p_isCounted)
			return;
		m_currentScore += p_score;
		if (m_currentScore > GetBestScore())
			PlayerPrefs.SetInt("best", m_currentScore);
		m_gameInstance.Gamescene_Score();
	}

	public int GetScore () {
		return m_currentScore;
	}

	public int GetBestScore () {
		return PlayerPrefs.GetInt("best");
	}

	public int GetLevel () {
		return PlayerPrefs.GetInt("level", 1);
	}

	public int GetCurrentMode () {
		return m_currentMode;
	}

	public bool IsLevelBased () {
		return m_isLevelBased;
	}

	public int GetTotalAttempts () {
		return PlayerPrefs.GetInt("attempts");
	}

	public int GetCurrentSelectedBird () {
		return PlayerPrefs.GetInt("currentBird");
	}

	/// <summary>
	/// A bought bird is kept and becomes the selected one.
	/// </summary>
	public void BuyBird (int p_idx) {
		PlayerPrefs.SetInt("birdbought" + p_idx, 1);
		PlayerPrefs.SetInt("currentBird", p_idx);
	}

	public int GetCurrentShopPrice () {
		return m_shopPrice;
	}

	public void AddCoins (int p_coins) {
		PlayerPrefs.SetInt("coins", PlayerPrefs.GetInt("coins") + p_coins);
	}

	public void SpendCoins (int p_coins) {
		AddCoins(-p_coins);
	}

	public void ResetCoins () {
		PlayerPrefs.SetInt("coins", 0);
	}

	/// <summary>
	/// Opens the shop over the game: the unlock screen with its gift box, or with p_isUnlock the shop list.
	/// </summary>
	public void ShowShop (bool p_isUnlock) {
		ZGameMgr.instance.ShowScene("GameScene");
		ShopScene.instance.gameObject.SetActive(true);
		if (!p_isUnlock)
			m_objectBox.SetActive(true);
		ShopScene.instance.SetupScene(p_isUnlock);
	}

	public void SpawnBallParticle (Vector3 p_position) {
		ZSingleton<ZObjectMgr>.Instance.Spawn3D("BallParticle", p_position);
	}
}
