using System;
using UnityEngine;
using UnityEngine.UI;
using static Host;

/// <summary>
/// The start: builds the hole game's scene on the engine stand-in, plays a short run as a player would,
/// then a level of the battery game, and prints what the game shows.
/// </summary>
public static class Program
{
	const float FRAME = 1f / 60f;

	public static void Main () {
		UnityEngine.Random.InitState(1);
		HoleGameScene.Build();
		EngineHost.Frame(FRAME);
		Console.WriteLine("Shown: " + Shown());

		Tap("HomeScene/btn_play");
		Console.WriteLine("Shown: " + Shown() + ", level " + GameScene.instance.GetLevel() + ", timer " + Timer.Instance.m_timerVal + " s");
		Console.WriteLine("On the table: " + Spawned<Consumeables>().Count + " to collect, " + Spawned<NonConsumeables>().Count + " bombs");

		Input.mousePosition = Vector3.zero;
		Input.mouseHeld = true;
		EngineHost.Frame(FRAME);
		Input.mousePosition = new Vector3(70, 140, 0);
		EngineHost.Frame(FRAME);
		Console.WriteLine("Hole dragged to " + HoleController.Instance.transform.position + ", cover shown: " + Find("GameScene/Hole/HoleCover").activeSelf);

		foreach (GameObject obj in Spawned<Consumeables>())
			Swallow(obj);
		EngineHost.Run(1f);
		Console.WriteLine("Collected the first table: " + Spawned<Consumeables>().Count + " to collect now, bar " + Find<Image>("GameScene/Fill").fillAmount
			+ ", timer " + Timer.Instance.m_timerVal.ToString("0.0") + " s");

		Swallow(Spawned<NonConsumeables>()[0]);
		Console.WriteLine("Ate a bomb: " + Find<Text>("GameScene/Banner/BannerText").text);
		EngineHost.Run(4.5f);
		Console.WriteLine("Watch ad offered: " + Find("GameScene/btnWatchAds").activeSelf + ", no thanks: " + Find("GameScene/btnNoThanks").activeSelf);
		Tap("GameScene/btnNoThanks");
		Console.WriteLine("Shown: " + Shown());
		Tap("ResultsScene/btn_play");
		Console.WriteLine("Shown: " + Shown());

		Input.mouseHeld = false;
		EngineHost.Reset();
		BatteryGameScene.Build();
		EngineHost.Frame(FRAME);
		Tap("HomeScene/btn_play");
		Console.WriteLine("Battery game: " + Find<Text>("GameScene/Level").text + ", " + Find<Text>("GameScene/Max").text
			+ ", target " + Find<Text>("GameScene/Target").text + ", " + Find<Text>("GameScene/Description").text);
		PointerDown("GameScene/btn_game");
		EngineHost.Run(1.2f);
		PointerUp();
		Console.WriteLine("Released at " + Find<Text>("GameScene/Score").text + ": " + Find<Text>("GameScene/Perfect").text);
	}

	static string Shown () {
		string shown = string.Empty;
		foreach (ZGameScene scene in ZGameMgr.instance.m_listScenes)
			if (scene.gameObject.activeSelf)
				shown += (shown.Length > 0 ? " + " : string.Empty) + scene.name;
		return shown;
	}
}
