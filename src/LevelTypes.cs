using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public interface ISuckable { }

public enum ObjectMaterial { SOLID, METAL, PAPER, FOOD }

/// <summary>
/// DEFAULT, then the pool names (ZObjectMgr prefab names) that level data spawns.
/// </summary>
public enum ObjectType { DEFAULT, XS_SafeObj, Bomb }

[Serializable]
public class MLevelData
{
	public ObjectType objType;
	public Vector3 position;
	public Vector3 rotation;
	public Vector3 scale;
}

[Serializable]
public class PatternPositions
{
	public Vector2 xMinMax;
	public Vector2 zMinMax;
	public Vector2 Offset;
	public List<int> safepositions = new List<int>();
}

[Serializable]
public class ToSpawnData
{
}

public class ManualLevelManager : ZSingleton<ManualLevelManager>
{
	public List<GameObject> listOfToSpawn = new List<GameObject>();
	public List<PatternPositions> patternSafePoints = new List<PatternPositions>();
	public List<LevelData> listOfPatterns = new List<LevelData>();

	public void ShuffleList () {
		for (int i = 0; i < listOfToSpawn.Count; i++) {
			GameObject temp = listOfToSpawn[i];
			int randomIndex = UnityEngine.Random.Range(i, listOfToSpawn.Count);
			listOfToSpawn[i] = listOfToSpawn[randomIndex];
			listOfToSpawn[randomIndex] = temp;
		}
	}

	/// <summary>
	/// One of the prefabs to spawn that the hole may eat.
	/// </summary>
	public GameObject GetRandomTrash () {
		List<GameObject> trash = listOfToSpawn.FindAll(obj => obj.GetComponent<Consumeables>());
		return trash[UnityEngine.Random.Range(0, trash.Count)];
	}

	public LevelData GetDifficultyPatterns () {
		return listOfPatterns[UnityEngine.Random.Range(0, listOfPatterns.Count)];
	}
}

/// <summary>
/// Drives the level group: the sub levels one after another, then the next level.
/// </summary>
public class LevelSceneManager : ZSingleton<LevelSceneManager>
{
	public LevelGroup m_levelGroup;
	// The level group's sub levels, in its order.
	public List<SubLevel> m_listSubLevels = new List<SubLevel>();

	int m_curSubLevelIdx;

	public void SetupLevel () {
		m_curSubLevelIdx = 0;
		m_levelGroup.SetupLevel();
		m_levelGroup.GenerateSubLevel();
	}

	public int GetTotalObjectsCollected () {
		return m_listSubLevels[m_curSubLevelIdx].GetTotalObjects();
	}

	public bool CanProceedToNextLevel (int p_totalCollected) {
		return m_levelGroup.CheckIfLevelUp(p_totalCollected);
	}

	public void SetNextLevel () {
		if (m_curSubLevelIdx < m_listSubLevels.Count - 1) {
			m_curSubLevelIdx++;
			m_levelGroup.LevelUp();
			LevelChecker.Instance.UpdatedBar(GetTotalObjectsCollected(), 0);
			return;
		}
		PlayerPrefs.SetInt("level", GameScene.instance.GetLevel() + 1);
		GameScene.instance.SetupLevel();
	}
}

public class LevelChecker : ZSingleton<LevelChecker>
{
	public Image m_imageBar;

	public void UpdatedBar (int p_total, int p_collected) {
		m_imageBar.fillAmount = p_total > 0 ? (float)p_collected / p_total : 0;
	}
}

public enum BANNER_STATE { GAME_OVER, TIMES_UP }

public class ResultsBanner : ZSingleton<ResultsBanner>
{
	public AudioClip audioSwipe;
	public GameObject m_objectBanner;
	public Text m_textBanner;

	public void ShowBanner (BANNER_STATE p_state) {
		m_objectBanner.SetActive(true);
		m_textBanner.text = p_state == BANNER_STATE.GAME_OVER ? "GAME OVER" : "TIMES UP";
		ZAudioMgr.Instance.PlaySFX(audioSwipe);
	}

	public void ResetBanner () {
		m_objectBanner.SetActive(false);
	}
}
