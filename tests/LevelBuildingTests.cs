/*
 * Tests how hole-game levels are built, counted and cleared. It covers random and pattern
 * sub-levels, image maps read pixel by pixel, high-level safe objects, the spawner methods,
 * spawn-point and table clearing, the bomb's wake of nearby objects, and pool reuse. The helpers
 * read state without going through the game. On lists a transform's active direct children that
 * carry a component, and All gathers every collider within 1000 of the origin. Counts kept by
 * SubLevel are checked against what those helpers find.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Host;

public class LevelBuildingTests : SceneTest
{
	static SubLevel Sub (int n) => Find<SubLevel>("GameScene/LevelGroup/SubLevel" + n);
	/// <summary>
	/// Only active direct children count, so pooled or deeper objects are left out.
	/// </summary>
	static List<GameObject> On<T> (Transform t) => t.Cast<Transform>().Select(c => c.gameObject).Where(g => g.activeSelf && g.GetComponent<T>() != null).ToList();
	static GameObject Spawn (string name, float x, float z) => ZObjectMgr.Instance.Spawn3D(name, new Vector3(x, 1, z));
	/// <summary>
	/// After a full clear only the hole's Rim collider is found.
	/// </summary>
	static List<GameObject> All () => Physics.OverlapSphere(Vector3.zero, 1000).Select(c => c.gameObject).ToList();

	[Fact]
	public void RandomThenPatternSubLevel () {
		PlayHoleGame();
		Transform s = Sub(1).transform;
		Assert.InRange(On<Consumeables>(s).Count, 2, 5);
		Assert.Equal(On<Consumeables>(s).Count, Sub(1).totalConsumeableObject);
		Assert.False(Assert.Single(On<NonConsumeables>(s)).GetComponent<Rigidbody>().isKinematic);

		LevelSceneManager m = LevelSceneManager.Instance;
		m.SetNextLevel();
		s = Sub(2).transform;
		Assert.Equal(3, m.GetTotalObjectsCollected());
		// The pattern sub-level places its objects at fixed local positions, unlike the random
		// first sub-level.
		Assert.Equal(new Vector3(-3, 1, -6), On<Consumeables>(s)[0].transform.localPosition);
		Assert.Equal(new Vector3(3, 1, -6), Assert.Single(On<NonConsumeables>(s)).transform.localPosition);
		Assert.All(On<LevelElement>(s), g => Assert.True(g.GetComponent<Rigidbody>().isKinematic && g.layer == 13));
		// Proceeding needs all 3 of sub-level 2's objects collected, so 2 is not enough.
		Assert.False(m.CanProceedToNextLevel(2));
		Assert.True(m.CanProceedToNextLevel(3));
	}

	[Fact]
	public void ImageLevelPlacesMappedPixels () {
		StartHoleGame();
		GameObject box = Prefab("Box"), obj = Make("Map", Find("GameScene"));
		box.transform.localScale = new Vector3(1, 2, 1);
		LevelGenerator gen = Find<LevelGenerator>("GameScene/LevelManager");
		gen.colorMappings.Add(new ColorToPrefab { color = Color.red, prefab = box });
		Texture2D a = new Texture2D(2, 2), b = new Texture2D(2, 2);
		a.SetPixel(0, 0, Color.red);
		a.SetPixel(1, 1, Color.yellow);
		b.SetPixel(1, 0, Color.red);
		LevelMap map = Add<LevelMap>(obj, ("levelData", gen), ("map", new List<Texture2D> { a, b }));
		Make("Keep", obj).tag = "DoNotDestroy";
		map.GenerateLevel();
		Assert.Equal(2, map.totalObjects);
		Assert.Equal(new[] { "Keep", "Box(Clone)", "Box(Clone)" }, obj.transform.Cast<Transform>().Select(t => t.name));
		// Each texture is 2×2. The red pixel at (0,0) of the first texture maps to a Box, and the
		// yellow pixel has no mapping and is skipped. The second texture's red pixel one column
		// over lands 0.5 further in x and one unit higher.
		Assert.Equal(new Vector3(-8.25f, 0, -4.755f), obj.transform.GetChild(1).localPosition);
		Assert.Equal(new Vector3(-7.75f, 1, -4.755f), obj.transform.GetChild(2).localPosition);
		map.ClearLevel();
		Assert.Equal("Keep", Assert.Single(obj.transform.Cast<Transform>()).name);
	}

	[Fact]
	public void HighLevelsPlaceTenSafeObjects () {
		PlayerPrefs.SetInt("level", 40);
		PlayHoleGame();
		Assert.Equal(11, Sub(1).totalConsumeableObject);
		// At level 40 the first sub-level holds 11 consumables, 10 of them safe objects.
		Assert.Equal(10, On<Consumeables>(Sub(1).transform).Count(g => g.name == "XS_SafeObj"));
	}

	[Fact]
	public void SpawnersCountWhatTheyPlace () {
		StartHoleGame();
		SubLevel s = Sub(1);
		Assert.NotEqual(0, s.totalConsumeableObject);
		foreach (System.Action spawn in new System.Action[] { () => s.SpawnConsecutive(Vector3.zero), () => s.SpawnRandomThings(Vector3.one),
			() => s.SpawnLevel("M"), s.SpawnTablePattern, s.GeneratePattern }) {
			int total = s.totalConsumeableObject, placed = On<Consumeables>(s.transform).Count;
			spawn();
			Assert.True(On<Consumeables>(s.transform).Count > placed);
			// Every spawner raises the total by exactly the number of consumables it placed.
			Assert.Equal(On<Consumeables>(s.transform).Count - placed, s.totalConsumeableObject - total);
		}
	}

	[Fact]
	public void ClearingLowersTheCountOnlyForConsumables () {
		PlayHoleGame();
		SubLevel s = Sub(1);
		GameObject bomb = Spawn("Bomb", -4, -10), can = Spawn("Can", -4, -10), far = Spawn("Can", 0, 20);
		List<GameObject> eat = All().FindAll(g => g.GetComponent<Consumeables>());
		int total = s.totalConsumeableObject;
		s.ClearSpawnPoint();
		// Only objects near the spawn point at (-4, -10) are removed, and the can at (0, 20)
		// stays.
		Assert.False(bomb.activeSelf || can.activeSelf || !far.activeSelf);
		// The bomb is removed but does not lower the count, since only consumables do.
		Assert.Equal(total - eat.Count(g => !g.activeSelf), s.totalConsumeableObject);
		s.ClearEveryting();
		Assert.Equal(total - eat.Count, s.totalConsumeableObject);
		Assert.Equal(new[] { "Rim" }, All().Select(g => g.name));
	}

	[Fact]
	public void GenerateLevelResetsTheTableAndKeepsDoNotDestroy () {
		PlayHoleGame();
		SubLevel s = Sub(1);
		GameObject circle = Find("GameScene/SubLevel1Table/CenterCircle"), keep = Make("Keep", s.gameObject), old = s.transform.GetChild(0).gameObject;
		GameObject near = Spawn("Can", 3, 4), far = Spawn("Can", 6, 4);
		keep.tag = "DoNotDestroy";
		// SpawnCircleCenter is random, so it is repeated until the circle shows. The near can has
		// no parent before that.
		do {
			Assert.Null(near.transform.parent);
			s.SpawnCircleCenter();
		} while (!circle.activeSelf);
		Assert.Same(circle.transform, near.transform.parent);
		Assert.Null(far.transform.parent);
		s.ShowWhiteFlash(true);
		s.ShowShine();
		s.ClearTable();
		s.ChangeTableColor(1);
		Assert.Equal(Color.yellow, Find<Renderer>("GameScene/SubLevel1Table/TableTexture").material.color);
		Assert.Equal(Color.red, circle.GetComponent<SpriteRenderer>().color);
		Assert.Equal("True True False", Looks());
		s.GenerateLevel();
		// GenerateLevel switches off the flash and glow and shows the end table, the reverse of
		// the state just set.
		Assert.Equal("False False True", Looks());
		Assert.False(circle.activeSelf || near.transform.parent || old.transform.parent);
		Assert.Same(s.transform, keep.transform.parent);
	}

	static string Looks () => string.Join(" ", new[] { "WhiteFlash", "Glow", "EndTable" }.Select(n => Find("GameScene/SubLevel1Table/" + n).activeSelf));

	[Fact]
	public void BombWakesDefaultObjectsStacksAndPoolReuse () {
		PlayHoleGame();
		GameObject bomb = Spawn("Bomb", 0, 30), can = Spawn("Can", 10, 30), safe = Spawn("XS_SafeObj", 10, 30), away = Spawn("Can", 25, 30);
		bomb.GetComponent<CheckForSmallerObjects>().Initialize();
		Assert.False(can.GetComponent<Rigidbody>().isKinematic);
		// The bomb wakes the can 10 away and lifts it to y 3. The safe object and the can 25 away
		// stay kinematic.
		Assert.Equal(new Vector3(10, 3, 30), can.transform.position);
		Assert.True(safe.GetComponent<Rigidbody>().isKinematic && away.GetComponent<Rigidbody>().isKinematic);
		Assert.Equal(new Vector3(25, 1, 30), away.transform.position);

		Transform sub = Sub(1).transform;
		can.transform.parent = sub;
		int bombs = On<NonConsumeables>(sub).Count;
		safe.GetComponent<Consumeables>().SpawnStack();
		can.GetComponent<Consumeables>().SpawnStack();
		GameObject stack = On<NonConsumeables>(sub).Last();
		Assert.Equal(bombs + 1, On<NonConsumeables>(sub).Count);
		// Stacking on the safe object adds nothing, and stacking on the can adds one bomb 5 units
		// above it.
		Assert.Equal(can.transform.localPosition + new Vector3(0, 5, 0), stack.transform.localPosition);
		Assert.InRange(stack.transform.localScale.y, 17, 24);
		stack.SetActive(false);
		// The deactivated stack is the next Bomb handed out by the pool, with its scale reset to
		// one.
		Assert.Equal((stack, Vector3.one), (Spawn("Bomb", 0, 0), stack.transform.localScale));

		List<GameObject> before = All();
		TablePatternSpawner.Instance.SpawnLevel("E");
		List<GameObject> added = All().Except(before).ToList();
		Assert.InRange(added.Count, 10, 14);
		Assert.All(added, g => Assert.True(g.GetComponent<Consumeables>()));
		Assert.True(added.Select(g => g.transform.position).Distinct().Count() > 1);

		ZObjectMgr.Instance.ResetAll();
		Assert.Equal(new[] { "Rim" }, All().Select(g => g.name));
		GameObject again = Spawn("Can", 2, 2);
		// After ResetAll a new Can reuses a pooled object, keeps its plain name and takes the new
		// position.
		Assert.Contains(again, before.Concat(added));
		Assert.Equal("Can (2.00, 1.00, 2.00)", again.name + " " + again.transform.position);
	}
}
