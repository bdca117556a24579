using System;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts on a fresh engine, a fresh install and a fixed random seed.
/// </summary>
public abstract class SceneTest
{
	protected const float FRAME = 1f / 60f;

	protected SceneTest () {
		EngineHost.Reset();
		UnityEngine.Random.InitState(7);
		typeof(ZAdsMgr).GetField("didCompleteRewardedVideo", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
	}

	/// <summary>The hole game's scene after its first frame.</summary>
	protected static void StartHoleGame () {
		HoleGameScene.Build();
		EngineHost.Frame(FRAME);
	}

	/// <summary>The hole game's scene with a run started from Home.</summary>
	protected static void PlayHoleGame () {
		StartHoleGame();
		Host.Tap("HomeScene/btn_play");
	}

	protected static bool Shown (string p_scene) {
		return Host.Find(p_scene).activeSelf;
	}
}
