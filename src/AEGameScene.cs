/*
 * Runs a hold-and-release timing game: a bar grows while the game button is held, and its length
 * on release becomes a number that must land in the level's target window. Start calls LoadData to
 * build the level list from CSV text before SetupLevel picks from it. Pressing the button calls
 * ExpandGraph and releasing it calls StopGraph, which leads to Success or Fail. Success saves the
 * next level, then SwitchBattery and SwitchBatteryRoutine slide the battery out and in before
 * SetupLevel runs again. After Fail, the next release replays the level.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

[System.Serializable]
public class AELevelData {
	public int max;
	public int target;
	public int range;
	public float speed;
	
	LeanTweenType type;
}

public class AEGameScene : ZGameScene {

	/* PUBLIC */
	public static AEGameScene instance;
	public TextAsset m_csvLevelData;

	public GameObject m_prefabCake;
	public GameObject m_rootTutorial;
	
	public AudioClip m_audioDie;
	
	public Text m_textScore;
	public Text m_textLevel;
	public Text m_textMax;
	public Text m_textTarget;
	public Text m_textDescription;
	public Text m_textPerfect;
	public Text m_textTries;
	
	public GameObject m_objectCamera;
	/// <summary>
	/// Bar whose x scale runs from 0 to 2 while charging; StopGraph reads x/2 as the filled
	/// fraction.
	/// </summary>
	public GameObject m_objectDefault;

	/* PRIVATE */
	List<AELevelData> m_listLevelData;

	public Color m_colorSuccess;
	public Color m_colorFail;
	public Color m_colorNormal;
	public Color m_colorText;
	public Color m_colorSwitch;

	public GameObject m_objectBattery;
	public GameObject m_objectSkip;
	public GameObject m_rootBatteryGroup;

	public AudioClip m_audioCharge;
	public AudioClip m_audioWin;
	public AudioClip m_audioFail;
	public AudioClip m_audioChange;

	public List<Color> m_listBackgroundColors;

	GameObject m_currentCake;

	int m_currentScore;
	int m_currentLevel;
	/// <summary>
	/// Failed tries on the current level, saved under "Tries" and reset to zero by Success.
	/// </summary>
	int m_currentAttempts;
	
	AEGAME_STATE m_eState;
	
	int m_currentMax;
	int m_currentTarget;
	int m_currentRange;
	float m_currentSpeed;
	int m_currentTries;
	
	/// <summary>
	/// Set by Success and cleared only by SetupLevel; while it is true, presses and releases of the
	/// game button do nothing.
	/// </summary>
	bool m_isSuccess;
	bool m_isResults;
	
	#region MonoBehaviour functions
	void Awake () {
		instance = this;
	}

	void Start () {
		m_eState = AEGAME_STATE.IDLE;
		
		ZSingleton<ZAudioMgr>.Instance.enabled = true;
		ZAdsMgr.didCompleteRewardedVideo += DidCompleteRewardedVideo; 
		
		m_currentScore = 0;
		m_textScore.text = string.Empty + m_currentScore;
		m_currentTries = 0;
		
		m_currentLevel = 0;
		// PlayerPrefs.GetInt returns 0 for a missing key, so a first run starts at level 0 with no
		// tries.
		m_currentLevel = PlayerPrefs.GetInt ("Level");
		m_currentAttempts = PlayerPrefs.GetInt ("Tries");
		LoadData();
		SetupLevel();
	}

	void Update () {
	}
	#endregion

    #region Functions
	void LoadData () {
		m_listLevelData = new List<AELevelData>();
		
		// The whole text is split as one CSV line, so rows are recovered by position, 10 fields to
		// a row.
		string[] _fields = CSVReader.SplitCsvLine(m_csvLevelData.text);
		AELevelData _levelData = new AELevelData();
		for(int _i = 0; _i < _fields.Length; _i++) {
			// This check guards the whole if-else chain, so fields 0 to 10 are skipped. In each
			// later row, column 1 starts a new entry, columns 2 to 5 fill target, range, speed and
			// max, and column 9 stores the entry; for example, fields 21 to 29 make one entry,
			// with 22 as its target.
			if(_i > 10)
			if((_i + 1)  % 10 == 0) {
				print("Next Line");
				m_listLevelData.Add(_levelData);
			}
			else if((_i + 1)  % 10 == 3) {
				print("Target " + _fields[_i]);
				_levelData.target = int.Parse(_fields[_i]);
			}
			else if((_i + 1)  % 10 == 4) {
				print("Range " + _fields[_i]);
				_levelData.range = int.Parse(_fields[_i]);
			}
			else if((_i + 1)  % 10 == 5) {
				print("Speed " + _fields[_i]);
				// Speed goes through int.Parse, so that column must hold a whole number; int.Parse
				// throws on anything else.
				_levelData.speed = int.Parse(_fields[_i]);
			}
			else if((_i + 1)  % 10 == 6) {
				print("Max " + _fields[_i]);
				_levelData.max = int.Parse(_fields[_i]);
			}
			else if((_i + 1)  % 10 == 2) {
				_levelData = new AELevelData();
			}
		}
		// Adds a last row that ended before column 9; Contains compares references, since
		// AELevelData defines no equality. With no rows read it adds the empty first entry, so the
		// list is never empty.
		if(!m_listLevelData.Contains(_levelData))
			m_listLevelData.Add(_levelData);
	}

	void SetupLevel () {
		// The modulo wraps past the last row: with 12 rows, level 13 uses row 1.
		AELevelData _levelData = m_listLevelData[m_currentLevel % m_listLevelData.Count];
		m_currentMax = _levelData.max;
		m_currentTarget = _levelData.target;
		m_currentSpeed = _levelData.speed;
		m_currentRange = _levelData.range;
		
		m_objectCamera.GetComponent<Camera>().backgroundColor = m_colorNormal;
		m_objectDefault.transform.localScale = new Vector3(0, 0.5f, 1);
		
		m_textMax.text = "Max " + m_currentMax;
		if(m_currentRange > 0) {
			// For example, target 50 and range 5 show "45-55".
			m_textTarget.text = string.Empty + (m_currentTarget - m_currentRange) + "-" + (m_currentTarget + m_currentRange);
		}
		else {
			m_textTarget.text = string.Empty + m_currentTarget;
		}
		m_textLevel.text = "Level " + (m_currentLevel + 1);
		m_textDescription.text = "HOLD AND RELEASE";

		m_isSuccess = false;
		
		m_textLevel.color = m_colorText;

		// The try counter appears only after more than 10 failed attempts.
		if(m_currentAttempts > 10) {
			m_textTries.text = "TRIES " + m_currentAttempts;
		}
		else {
			m_textTries.text = string.Empty;
		}

		m_eState = AEGAME_STATE.IDLE;
		
		ZSingleton<ZAudioMgr>.Instance.PlaySFX(m_audioChange);
		m_textScore.text = string.Empty;
		m_textPerfect.text = string.Empty;
		
		m_textDescription.gameObject.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
		LeanTween.scale(m_textDescription.gameObject, new Vector3(0.9f, 0.9f, 0.9f), 0.2f).setEase(LeanTweenType.easeInOutQuad).setLoopPingPong().setLoopCount(2);
	}

	void SwitchBattery () {
		
		LeanTween.moveLocalX(m_objectBattery, -15f, 1f).setEase(LeanTweenType.easeInElastic).setOnComplete(SwitchBatteryRoutine);
		m_textDescription.text = string.Empty;
		m_textTarget.text = string.Empty;
		m_textTries.text = string.Empty;
		m_textScore.text = string.Empty;
		m_textPerfect.text = string.Empty;
		m_textLevel.color = m_colorSwitch;
		// Success has already incremented the level, so the 0-based value reads as the level just
		// cleared: clearing "Level 3" shows "LEVEL 3" here, then "LEVEL 4" in
		// SwitchBatteryRoutine.
		m_textLevel.text = "LEVEL " + m_currentLevel;
	}

	void SwitchBatteryRoutine () {
		m_objectDefault.transform.localScale = new Vector3(0, 0.5f, 1);
		// Change battery here
		m_objectBattery.transform.localPosition = new Vector3(15f, -1f, 0);
		// SetupLevel runs once the battery settles at x 0.
		LeanTween.moveLocalX(m_objectBattery, 0, 1f).setEase(LeanTweenType.easeOutElastic).setOnComplete(SetupLevel);
		ZSingleton<ZAudioMgr>.Instance.PlaySFX(m_audioChange);
		m_textLevel.text = "LEVEL " + (m_currentLevel + 1);
	}

	void Success () {
		m_objectCamera.GetComponent<Camera>().backgroundColor = m_colorSuccess;
		
		m_currentLevel++;
		
		LeanTween.delayedCall(1f, SwitchBattery);
		
		LeanTween.scale(m_textPerfect.gameObject, new Vector3(1.5f, 1.5f, 1.5f), 0.2f).setEase(LeanTweenType.easeInOutQuad).setLoopPingPong().setLoopCount(2);

		m_textPerfect.text = "PERFECT!";
		m_textLevel.color = new Color(0, 0, 0, 0.3f);
		
		ZSingleton<ZAudioMgr>.Instance.PlaySFX(m_audioWin);
		
		// ShowPressAnyKey acts only in RESULTS, so it shows the prompt only when Success follows a
		// fail, as through a rewarded video.
		LeanTween.delayedCall(0.2f, ShowPressAnyKey);
		
		PlayerPrefs.SetInt("Level", m_currentLevel);
		
		m_isSuccess = true;
		
		m_currentAttempts = 0;
		PlayerPrefs.SetInt("Tries", m_currentAttempts);

		ZSingleton<ZAdsMgr>.Instance.ShowInsterstitial();

		// The rate prompt comes on reaching level 25, 50, 75 and so on.
		if(m_currentLevel > 5 && m_currentLevel % 25 == 0) {
			ZSingleton<ZRateUsMgr>.Instance.ShowRateUs();
		}
	}

	void Fail () {
		m_objectCamera.GetComponent<Camera>().backgroundColor = m_colorFail;
		m_textPerfect.text = "FAIL!";
		
		LeanTween.rotateZ(m_rootBatteryGroup, 3f, 0.1f).setEase(LeanTweenType.easeInOutCubic).setLoopPingPong().setLoopCount(2);
		
		// In RESULTS, ExpandGraph ignores presses and the next release calls SetupLevel instead of
		// StopGraph.
		m_eState = AEGAME_STATE.RESULTS;

		LeanTween.delayedCall(1f, ShowPressAnyKey);

		ZSingleton<ZAudioMgr>.Instance.PlaySFX(m_audioFail);
		
		m_currentAttempts++;
		PlayerPrefs.SetInt("Tries", m_currentAttempts);
	}

	void ShowPressAnyKey() {
		if(m_eState != AEGAME_STATE.RESULTS)
			return;
		m_textDescription.text = "TAP TO CONTINUE";
		m_textDescription.gameObject.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
		LeanTween.scale(m_textDescription.gameObject, new Vector3(0.9f, 0.9f, 0.9f), 0.2f).setEase(LeanTweenType.easeInOutQuad).setLoopPingPong().setLoopCount(2);
	}

	void HideTutorial () {
		m_rootTutorial.SetActive(false);
	}

	void ExpandGraph () {
		
		if(m_isSuccess)
			return;
		if(m_eState == AEGAME_STATE.RESULTS)
			return;

		// If the button is held past m_currentSpeed seconds, the bar stops full and StopGraph
		// scores max.
		LeanTween.scale(m_objectDefault, new Vector3(2, 0.5f, 1), m_currentSpeed);
		
		m_rootTutorial.SetActive(false);
		ZSingleton<ZAudioMgr>.Instance.PlaySFX(m_audioCharge, true, 0.9f);
		m_textDescription.text = string.Empty;
		
		m_eState = AEGAME_STATE.HOLD;
	}

	void StopGraph () {
		if(m_isSuccess)
			return;
		if(m_eState != AEGAME_STATE.HOLD)
			return;
		LeanTween.cancel(m_objectDefault);
		ZSingleton<ZAudioMgr>.Instance.StopSFX(m_audioCharge);
		m_textScore.text = string.Empty + Mathf.FloorToInt(m_objectDefault.transform.localScale.x/2 * m_currentMax);
		// x/2 is the filled fraction: x 1.23 with max 100 gives 61.5, floored to 61.
		int _result = Mathf.FloorToInt(m_objectDefault.transform.localScale.x/2 * m_currentMax);
		if(_result == m_currentTarget) {
			Success();
		}
		else if(_result >= (m_currentTarget - m_currentRange) && _result <= (m_currentTarget + m_currentRange)) {
			Success();
		}
		else {
			Fail();
		}
	}

	void ShowSkip () {
		if(!ZSingleton<ZAdsMgr>.Instance.HasRewardedVideoAd())
			return;
		m_objectSkip.SetActive(true);
	}

	void SpawnCake () {
		// Spawns the cake 20 units above the camera with gravity off, then slides it to 10 above.
		m_currentCake = ZSingleton<ZObjectMgr>.Instance.Spawn2D(m_prefabCake.name, new Vector2(0f, m_objectCamera.transform.position.y + 20f));
		m_currentCake.transform.localScale = new Vector3(0.8f, 1f, 1f);
		m_currentCake.GetComponent<Rigidbody2D>().gravityScale = 0f;
		
		LeanTween.move(m_currentCake , new Vector2(0f, m_objectCamera.transform.position.y + 10f), 0.15f);
		m_currentCake.GetComponent<Cake>().m_textNumber.text = string.Empty + m_currentScore;
	}
	#endregion
	
	#region Listener
	public void DidCompleteRewardedVideo () {
		Success();
	}
	
	public override void OnButtonUp (ZButton button) {
		if(button.name == "btn_play")
			ZGameMgr.instance.ShowScene("ResultsScene");
		else if(button.name == "btn_game") {
			// After a fail the release restarts the level; otherwise it ends the charge.
			if(!m_isSuccess && m_eState == AEGAME_STATE.RESULTS) {
				SetupLevel();
			}
			else {
				StopGraph();
			}
		} else if(button.name == "btn_pause")
			ZGameMgr.instance.ShowScene("PauseScene");
		else if(button.name == "btn_showad") {
			ZSingleton<ZAdsMgr>.Instance.ShowRewardedVideoAds();
		}
		else if(button.name == "btn_showadvideo") {
		}
	}
	
	public override void OnButtonDown (ZButton button) {
		if(button.name == "btn_game")
			ExpandGraph();
	}
	#endregion
}
