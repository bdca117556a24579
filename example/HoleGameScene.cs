using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Host;

/// <summary>
/// Builds the objects that the hole game's scene holds, with their serialized fields, as the editor would.
/// Missing art and sound are blank placeholders. Nothing runs until a frame does.
/// </summary>
public static class HoleGameScene
{
	public static GameObject Build () {
		GameObject root = Make("Scene");
		root.SetActive(false);

		GameObject managers = BuildManagers(root);
		Add<ZRewardsMgr>(managers);
		Add<AudioMaterial>(managers, ("listOfSolidSfx", Clips("solid")), ("listOfMetalSfx", Clips("metal")),
			("listOfPaperSfx", Clips("paper")), ("listOfFoodSfx", Clips("food")));
		List<GameObject> prefabs = BuildPrefabs();
		Add<ZObjectMgr>(managers).m_listPrefabs = prefabs;
		Add<ZCameraMgr>(Make("Main Camera", root)).gameObject.AddComponent<Camera>();

		GameObject home = Scene<HomeScene>(root, "HomeScene", "btn_play", "btn_shop");
		Image playImage = Find(home, "btn_play").AddComponent<Image>();
		Add<ButtonWithShadow>(Find(home, "btn_play"), ("m_ImageComponent", playImage),
			("m_shadowComponent", Find(home, "btn_play").AddComponent<Shadow>()));

		GameScene game = BuildGame(root, prefabs.GetRange(0, 3));
		Scene<PauseScene>(root, "PauseScene", "btn_play");
		Scene<ResultsScene>(root, "ResultsScene", "btn_play");
		ShopScene shop = BuildShop(root);

		managers.GetComponent<ZGameMgr>().m_listScenes = new List<ZGameScene> {
			home.GetComponent<ZGameScene>(), game, Find(root, "PauseScene").GetComponent<ZGameScene>(),
			Find(root, "ResultsScene").GetComponent<ZGameScene>(), shop };
		root.SetActive(true);
		return root;
	}

	/// <summary>
	/// The managers every game of the studio holds, and the event system that delivers the pointer.
	/// </summary>
	public static GameObject BuildManagers (GameObject p_root) {
		GameObject managers = Make("Managers", p_root);
		Add<ZGameMgr>(managers);
		Add<ZAudioMgr>(managers);
		Add<ZAdsMgr>(managers);
		Add<ZRateUsMgr>(managers, ("m_objectPopup", Hidden("RateUsPopup", managers)));
		GameObject events = Make("EventSystem", p_root);
		Add<EventSystem>(events);
		Add<CustomStandaloneInputModule>(events);
		return managers;
	}

	/// <summary>
	/// A scene object with its script and ZButtons of the given names.
	/// </summary>
	public static GameObject Scene<T> (GameObject p_root, string p_name, params string[] p_buttons) where T : ZGameScene, new() {
		GameObject scene = Make(p_name, p_root);
		Add<T>(scene);
		foreach (string button in p_buttons) {
			GameObject obj = Make(button, scene);
			Add<Button>(obj);
			Add<ZButton>(obj);
		}
		return scene;
	}

	public static GameObject Find (GameObject p_root, string p_path) {
		return p_root.transform.Find(p_path).gameObject;
	}

	public static GameObject Hidden (string p_name, GameObject p_parent) {
		GameObject obj = Make(p_name, p_parent);
		obj.SetActive(false);
		return obj;
	}

	public static Text Label (string p_name, GameObject p_parent) {
		return Add<Text>(Make(p_name, p_parent));
	}

	static List<AudioClip> Clips (string p_name) {
		return new List<AudioClip> { Clip(p_name + "1"), Clip(p_name + "2") };
	}

	static List<GameObject> BuildPrefabs () {
		GameObject safe = Suckable("XS_SafeObj", ObjectType.XS_SafeObj);
		Add<Consumeables>(safe, ("addedTime", 0.5f), ("material", ObjectMaterial.FOOD), ("audioHit", Clip("hit")));
		GameObject can = Suckable("Can", ObjectType.DEFAULT);
		Add<Consumeables>(can, ("addedTime", 1f), ("material", ObjectMaterial.METAL), ("canSpawnStack", true), ("audioHit", Clip("hit")));
		GameObject bomb = Suckable("Bomb", ObjectType.Bomb);
		Add<NonConsumeables>(bomb);
		Add<CheckForSmallerObjects>(bomb);
		return new List<GameObject> { safe, can, bomb, Prefab("BallShadow"), Prefab("BallParticle") };
	}

	static GameObject Suckable (string p_name, ObjectType p_type) {
		GameObject obj = Prefab(p_name);
		Add<Rigidbody>(obj, ("isKinematic", true));
		Add<BoxCollider>(obj);
		Add<LevelElement>(obj, ("objectType", p_type));
		return obj;
	}

	static GameScene BuildGame (GameObject p_root, List<GameObject> p_toSpawn) {
		GameObject obj = Make("GameScene", p_root);
		GameScene game = Add<GameScene>(obj, ("m_listToRandomUnlock", new List<int> { 0, 2, 1, 3 }),
			("m_rootUIBestScore", Make("UIBestScore", obj)), ("m_rootMain", Make("Main", obj)),
			("m_textModes", Label("TextModes", obj)), ("m_objectBox", Make("Box", obj)), ("m_audioButton", Clip("button")));
		ShareScreen share = Add<ShareScreen>(Hidden("ShareScreen", obj));
		Add<Button>(Make("btn_ok", share.gameObject)).onClick.AddListener(share.Ok);

		GameObject hole = Make("Hole", obj);
		Add<AudioSource>(hole);
		GameObject end = Make("HoleEnd", hole);
		HoleEndCollision endCollision = Add<HoleEndCollision>(end, ("explosionMark", Hidden("ExplosionMark", hole)), ("audioBoom", Clip("boom")));
		Add<HoleController>(hole, ("collision", endCollision), ("suckParticle", Add<ParticleSystem>(Hidden("SuckParticle", hole))),
			("holePhysicsMaterial", new PhysicMaterial()), ("HoleCover", Make("HoleCover", hole)),
			("listOfHoleColliders", new List<Collider> { Add<BoxCollider>(Make("Rim", hole)) }));

		GameObject timerBar = Make("TimerBar", obj);
		Add<Image>(timerBar);
		GameObject banner = Make("Banner", obj), bannerText = Hidden("BannerText", banner);
		Add<ResultsBanner>(banner, ("audioSwipe", Clip("swipe")), ("m_objectBanner", bannerText), ("m_textBanner", Add<Text>(bannerText)));
		Add<Timer>(Make("Timer", obj), ("timerCap", 30f), ("timerBar", timerBar), ("TimesUpText", bannerText), ("audioTimesUp", Clip("timesup")));
		Add<LevelChecker>(Make("ProgressBar", obj), ("m_imageBar", Add<Image>(Make("Fill", obj))));
		WatchAdsToContinue ads = Add<WatchAdsToContinue>(Make("WatchAds", obj), ("btnWatchAds", Hidden("btnWatchAds", obj)), ("btnNoThanks", Hidden("btnNoThanks", obj)),
			("audioShowBtn", Clip("show")), ("canWatchAds", true));
		Add<Button>(Find(obj, "btnWatchAds")).onClick.AddListener(ads.BtnWatchAdCallBack);
		Add<Button>(Find(obj, "btnNoThanks")).onClick.AddListener(ads.BtnNoThanksCallback);

		LevelGroup group = BuildLevelGroup(obj, out List<SubLevel> subLevels);
		GameObject levels = Make("LevelManager", obj);
		Add<LevelSceneManager>(levels, ("m_levelGroup", group), ("m_listSubLevels", subLevels));
		Add<ManualLevelManager>(levels, ("listOfToSpawn", p_toSpawn), ("patternSafePoints", new List<PatternPositions> {
			new PatternPositions { xMinMax = new Vector2(2, 3), zMinMax = new Vector2(2, 3), safepositions = new List<int> { 0, 2 } } }),
			("listOfPatterns", new List<LevelData> { Pattern() }));
		Add<TablePatternSpawner>(levels);
		Add<LevelGenerator>(levels);
		return game;
	}

	/// <summary>
	/// The level group with two sub levels: one of random objects, one from a pattern.
	/// </summary>
	static LevelGroup BuildLevelGroup (GameObject p_parent, out List<SubLevel> p_subLevels) {
		GameObject obj = Make("LevelGroup", p_parent);
		p_subLevels = new List<SubLevel> { SubLevel(obj, "SubLevel1", "RANDOM"), SubLevel(obj, "SubLevel2", "PATTERN") };
		return Add<LevelGroup>(obj, ("listOfPlatforms", p_subLevels));
	}

	static SubLevel SubLevel (GameObject p_parent, string p_name, string p_difficulty) {
		GameObject table = Make(p_name + "Table", p_parent.transform.parent.gameObject);
		GameObject circle = Make("CenterCircle", table);
		Add<SpriteRenderer>(circle);
		Add<TableCircleRotator>(circle);
		List<GameObject> spawnPoints = new List<GameObject>();
		for (int i = 0; i < 4; i++)
			spawnPoints.Add(Make("SpawnPoint" + i, table));
		for (int i = 0; i < 4; i++)
			spawnPoints[i].transform.position = new Vector3(-4 + i * 2.5f, 1, -10 + i * 3);
		Add<MeshRenderer>(Make("TableTexture", table));
		return Add<SubLevel>(Make(p_name, p_parent), ("difficulty", p_difficulty), ("tempGroupObj", Make("TempGroup", table)),
			("tableTexture", Find(table, "TableTexture")), ("centerCircle", circle), ("endTableCollider", Make("EndTable", table)),
			("glowEffect", Hidden("Glow", table)), ("whiteFlash", Hidden("WhiteFlash", table)), ("spriteMask", Make("Mask", table)),
			("spawnPoint", spawnPoints[0]), ("listOfSpawnPoints", spawnPoints),
			("listOfColorTable", new List<Color> { Color.white, Color.yellow }), ("listOfCenterColor", new List<Color> { Color.white, Color.red }));
	}

	/// <summary>
	/// The shop: one button a bird, the unlock box's screen, and the bird on show.
	/// </summary>
	static ShopScene BuildShop (GameObject p_root) {
		GameObject obj = Scene<ShopScene>(p_root, "ShopScene");
		GameObject item = Make("Item", obj);
		List<BallType> birds = new List<BallType>();
		List<ZShopButton> buttons = new List<ZShopButton>();
		string[] names = { "Classic", "Lava", "Beach", "Galaxy" };
		Rarity[] rarities = { Rarity.COMMON, Rarity.RARE, Rarity.COMMON, Rarity.EPIC };
		for (int i = 0; i < names.Length; i++) {
			birds.Add(new BallType { Obj = Make(names[i], item), ObjName = names[i], BallRarity = rarities[i] });
			GameObject button = Make("Bird" + i, obj);
			button.transform.localPosition = new Vector3(0, 100 - i * 200, 0);
			GameObject image = Make("Image", button);
			Add<Button>(image);
			buttons.Add(Add<ZShopButton>(button, ("m_imageButtonImage", Add<Image>(image)),
				("m_imageCharacterPortrait", Add<Image>(Make("Portrait", button))), ("m_textLabel", Label("Label", button))));
		}
		Add<SBBall>(item, ("m_listOfBallTypes", birds), ("m_isProps", true));
		Set(obj.GetComponent<ShopScene>(), "m_listButtons", buttons);
		foreach (string clip in new[] { "m_audioButton", "m_audioReward", "m_audioCelebrate", "m_audioPop", "m_audioCharge", "m_audioFall" })
			Set(obj.GetComponent<ShopScene>(), clip, Clip(clip.Substring(7).ToLower()));
		foreach (string child in new[] { "m_objectShopContainer", "m_objectButton", "m_objCloseButton", "m_objectButtonUnlock", "m_objectFlash",
			"m_objectScroll", "m_objectIAPButton" })
			Set(obj.GetComponent<ShopScene>(), child, Make(child.Substring(2), obj));
		foreach (string label in new[] { "m_textButtonPrice", "m_textRarity", "m_textName" })
			Set(obj.GetComponent<ShopScene>(), label, Label(label.Substring(2), obj));
		foreach (string sprite in new[] { "m_spriteLocked", "m_selected", "m_unlocked" })
			Set(obj.GetComponent<ShopScene>(), sprite, new Sprite { name = sprite.Substring(2) });
		Set(obj.GetComponent<ShopScene>(), "m_particleCelebrate", Add<ParticleSystem>(Hidden("Celebrate", obj)));
		Set(obj.GetComponent<ShopScene>(), "m_objItem", item);
		ShopScene shop = obj.GetComponent<ShopScene>();
		Add<Button>(shop.m_objectButton).onClick.AddListener(() => GameScene.instance.ShowShop(false));
		Add<Button>(shop.m_objectButtonUnlock).onClick.AddListener(shop.UnlockNow);
		Add<Button>(shop.m_objCloseButton).onClick.AddListener(shop.Back);
		return shop;
	}

	static LevelData Pattern () {
		LevelData data = ScriptableObject.CreateInstance<LevelData>();
		for (int i = 0; i < 4; i++)
			data.levelDataList.Add(new MLevelData { objType = i == 3 ? ObjectType.Bomb : ObjectType.XS_SafeObj,
				position = new Vector3(i * 2 - 3, 1, -6), scale = Vector3.one });
		return data;
	}
}
