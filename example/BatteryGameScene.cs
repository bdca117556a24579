using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using static Host;
using static HoleGameScene;

/// <summary>
/// Builds the objects that the battery game's scene holds: its AEGameScene sits on the scene object
/// named GameScene, with the level table shipped beside the game's scripts.
/// </summary>
public static class BatteryGameScene
{
	public static GameObject Build () {
		GameObject root = Make("Scene");
		root.SetActive(false);
		GameObject managers = BuildManagers(root);
		GameObject cake = Prefab("Cake");
		Add<Cake>(cake, ("m_textNumber", Label("Number", cake)));
		Add<ZObjectMgr>(managers).m_listPrefabs = new List<GameObject> { cake };

		GameObject home = Scene<HomeScene>(root, "HomeScene", "btn_play");
		GameObject obj = Scene<AEGameScene>(root, "GameScene", "btn_game", "btn_play", "btn_pause", "btn_showad");
		AEGameScene game = obj.GetComponent<AEGameScene>();
		game.m_csvLevelData = new TextAsset(File.ReadAllText(Path.Combine(System.AppContext.BaseDirectory, "AELevelData.csv")));
		game.m_prefabCake = cake;
		game.m_rootTutorial = Make("Tutorial", obj);
		game.m_textScore = Label("Score", obj);
		game.m_textLevel = Label("Level", obj);
		game.m_textMax = Label("Max", obj);
		game.m_textTarget = Label("Target", obj);
		game.m_textDescription = Label("Description", obj);
		game.m_textPerfect = Label("Perfect", obj);
		game.m_textTries = Label("Tries", obj);
		game.m_objectCamera = Make("Camera", obj);
		game.m_objectCamera.AddComponent<Camera>();
		game.m_objectDefault = Make("Gauge", obj);
		game.m_rootBatteryGroup = Make("BatteryGroup", obj);
		game.m_objectBattery = Make("Battery", game.m_rootBatteryGroup);
		game.m_objectSkip = Hidden("Skip", obj);
		game.m_colorSuccess = Color.green;
		game.m_colorFail = Color.red;
		game.m_colorNormal = Color.white;
		game.m_colorText = Color.black;
		game.m_colorSwitch = Color.yellow;
		game.m_audioDie = Clip("die");
		game.m_audioCharge = Clip("charge");
		game.m_audioWin = Clip("win");
		game.m_audioFail = Clip("fail");
		game.m_audioChange = Clip("change");

		GameObject pause = Scene<PauseScene>(root, "PauseScene", "btn_play");
		GameObject results = Scene<ResultsScene>(root, "ResultsScene", "btn_play");
		managers.GetComponent<ZGameMgr>().m_listScenes = new List<ZGameScene> {
			home.GetComponent<ZGameScene>(), game, pause.GetComponent<ZGameScene>(), results.GetComponent<ZGameScene>() };
		root.SetActive(true);
		return root;
	}
}
