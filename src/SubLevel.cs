/*
 * Fills one table with spawned objects and keeps a running count of those that carry Consumeables.
 * GenerateLevel zeroes that count, detaches the old children, resets the table visuals, and then
 * spawns either from ManualLevelManager's pattern data ("PATTERN") or by walking its shuffled
 * spawn list across the spawn points ("RANDOM"). Other methods build grids of XS_SafeObj blocks or
 * place objects at each spawn point. Spawners parent new objects to this transform, put them on
 * layer 13 and raise the count, while the clear methods deactivate objects and lower it;
 * GetTotalObjects returns the tally.
 */
using UnityEngine;
using System.Collections.Generic;

public class SubLevel : MonoBehaviour {

	public LevelData data;
	/// <summary>
	/// GenerateLevel compares this against "RANDOM" and "PATTERN"; any other value spawns nothing.
	/// </summary>
	public string difficulty;

	/// <summary>
	/// Spawners add to this, ClearEveryting, ClearSpawnPoint and GenerateLevel lower or reset it,
	/// and SpawnRandomThings adds one for every block without checking for Consumeables.
	/// </summary>
	public int totalConsumeableObject;
	private float numOfObjectsToSpawn = 10;

	/// <summary>
	/// GeneratePattern moves and rotates tempGroupObj; the other objects are toggled or recoloured
	/// by the visual helpers further down.
	/// </summary>
	[SerializeField] private GameObject tempGroupObj, tableTexture, centerCircle, endTableCollider, glowEffect, whiteFlash, spriteMask;
	[SerializeField] private GameObject spawnPoint;
	[SerializeField] private List<GameObject> listOfSpawnPoints = new List<GameObject>();

	public List<Color> listOfColorTable = new List<Color>();
	public List<Color> listOfCenterColor = new List<Color>();

	public List<ToSpawnData> toSpawn = new List<ToSpawnData>();
	/// <summary>
	/// After GeneratePattern runs, this holds the spawn points the chosen pattern did not use, in
	/// shuffled order.
	/// </summary>
	public List<GameObject> tempSpawnPoints = new List<GameObject>();
	public PatternPositions curPattern;

	public void OnEnable(){
	}
	/// <summary>
	/// Spawns each pattern entry by its object type name, parents it to this table, and then sets
	/// its local position, rotation and scale so the values are relative to the table. Bodies are
	/// made kinematic, so pattern objects keep the pose they were placed in.
	/// </summary>
	public void SpawnSwipePatterns() {
		data = ZSingleton<ManualLevelManager>.Instance.GetDifficultyPatterns();
		foreach (MLevelData patEach in data.levelDataList) {
			GameObject tempObj = ZSingleton<ZObjectMgr>.Instance.Spawn3D(patEach.objType.ToString(), patEach.position);
			tempObj.transform.parent = transform;
			tempObj.transform.localPosition = patEach.position;
			tempObj.transform.localEulerAngles = patEach.rotation;
            tempObj.transform.localScale = patEach.scale;

			tempObj.GetComponent<Rigidbody>().isKinematic = true;
			tempObj.layer = 13;
			if (tempObj.GetComponent<Consumeables>()) {
				totalConsumeableObject++;
			}
		}
	}

	/// <summary>
	/// Picks one pattern from patternSafePoints. At each of the pattern's safe spawn-point indices,
	/// it lays out a grid of XS_SafeObj blocks maxSize columns wide and maxLength blocks long.
	/// Finally it removes the used points from tempSpawnPoints and shuffles the rest.
	/// </summary>
	public void GeneratePattern() {
		// One yaw is drawn per call, and tempGroupObj receives it after each group is built.
		float rot = Random.Range(0,360);

		tempSpawnPoints.Clear();
		foreach (GameObject tempPos in listOfSpawnPoints) {
			tempSpawnPoints.Add(tempPos);
		}

		List<PatternPositions> allPatterns = ZSingleton<ManualLevelManager>.Instance.patternSafePoints;

		List<int> tempIdx = new List<int>();

		int randomPat = Random.Range(0, allPatterns.Count);
		curPattern = allPatterns[randomPat];

		// A float draw is floored, so xMinMax (2,5) gives 2, 3 or 4, and gives 5 only if the draw
		// lands exactly on the upper bound. tempObj is read after the inner loop, so maxLength
		// must be at least 1 whenever maxSize is.
		int maxSize = Mathf.FloorToInt(Random.Range(curPattern.xMinMax.x, curPattern.xMinMax.y));
		int maxLength = Mathf.FloorToInt(Random.Range(curPattern.zMinMax.x, curPattern.zMinMax.y));

		foreach (int idx in curPattern.safepositions) {
			float width=0, length=0;
			// The grid's starting corner is the point minus the pattern offset minus a quarter of
			// the block count. For example, x 3, offset 1 and maxSize 4 give 3 - 1 - 1 = 1.
			width = listOfSpawnPoints[idx].transform.position.x - curPattern.Offset.x - (maxSize * 0.25f);
			length = listOfSpawnPoints[idx].transform.position.z - curPattern.Offset.y - (maxLength * 0.25f);
			// tempPos stores the starting z, so each new column restarts at the same row position.
			float tempPos = length;
			GameObject tempObj = null;
			tempGroupObj.transform.localEulerAngles = Vector3.zero;
			tempGroupObj.transform.position = listOfSpawnPoints[idx].transform.position;
			tempIdx.Add(idx);

			List<GameObject> tempGroup = new List<GameObject>();
			string objType = "XS_SafeObj";
			for (int width2 = 0; width2 < maxSize; width2++) {
				for (int length2 = 0; length2 < maxLength; length2++) {
					GameObject tempSpawn = ZSingleton<ZObjectMgr>.Instance.Spawn3D(objType, listOfSpawnPoints[idx].transform.position);					
					tempSpawn.transform.localPosition = new Vector3(width, listOfSpawnPoints[idx].transform.position.y,length);
					tempObj = tempSpawn;
					// Steps along z by this block's z scale plus a 0.2 gap.
					length += tempSpawn.transform.localScale.z + 0.2f;
					tempSpawn.transform.parent = transform;
					tempSpawn.transform.localEulerAngles = new Vector3(0, Random.Range(0,360), 0);
					tempGroup.Add(tempSpawn);
					tempSpawn.layer = 13;

					if (tempSpawn.GetComponent<Consumeables>()) {
						totalConsumeableObject++;
                    }
				}
				length = tempPos;
                // After a column is finished, steps x by the last block's x scale plus 0.2.
                width += tempObj.transform.localScale.x + 0.2f;
			}

			tempGroupObj.transform.localEulerAngles = new Vector3(0, rot, 0);
			foreach(GameObject temp in tempGroup) {
				temp.transform.parent = transform;
				// Physics is switched on only after every block in the group has been placed.
				temp.GetComponent<Rigidbody>().isKinematic = false;
			}
			tempGroup.Clear();
		}
		
		for(int i = tempIdx.Count - 1; i >= 0; i--) {
			tempSpawnPoints.Remove(listOfSpawnPoints[tempIdx[i]]);
		}

		// This is a Fisher–Yates shuffle: slot i swaps with a random index from i to the end, and
		// the int upper bound is exclusive.
		for (int i = 0; i < tempSpawnPoints.Count; i++) {
			GameObject temp = tempSpawnPoints[i];
			int randomIndex = Random.Range(i, tempSpawnPoints.Count);
			tempSpawnPoints[i] = tempSpawnPoints[randomIndex];
			tempSpawnPoints[randomIndex] = temp;
		}
	}

	/// <summary>
	/// Deactivates any object with Consumeables or NonConsumeables whose collider lies within 1000
	/// units of a fixed point. The tally drops by one for each Consumeables collider found.
	/// </summary>
	public void ClearEveryting() {
		Vector3 target = new Vector3(0,5,-17.74f);
		Collider[] tempColl = Physics.OverlapSphere(target, 1000);
		foreach (Collider temp in tempColl) {
			if(temp.gameObject.GetComponent<Consumeables>()){
				totalConsumeableObject--;
				temp.gameObject.SetActive(false);
			} else if (temp.gameObject.GetComponent<NonConsumeables>()) {	
				temp.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Does the same as ClearEveryting, but only within a radius of 5 around spawnPoint.
	/// </summary>
	public void ClearSpawnPoint() {
		Vector3 target = spawnPoint.transform.position;
		Collider[] tempColl = Physics.OverlapSphere(target, 5);
		foreach (Collider temp in tempColl) {
			if (temp.gameObject.GetComponent<Consumeables>()) {
				totalConsumeableObject--;
				temp.gameObject.SetActive(false);
			} else if (temp.gameObject.GetComponent<NonConsumeables>()) {
				temp.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Walks the shuffled listOfToSpawn from a random spawn point, placing each entry's batch there
	/// and then moving to the next point. Past the last point it wraps to index 0 and raises the
	/// spawn height by 2, so later passes stack higher.
	/// </summary>
	public void SpawnGrid() {
		float width = transform.localPosition.x - 5;
		float length = transform.localPosition.z - 4;
		float height = 0;

		ZSingleton<ManualLevelManager>.Instance.ShuffleList();
		int randomIdx = 0;
		int maxs = 0;

		randomIdx = Random.Range(0, listOfSpawnPoints.Count);

		Debug.LogWarning("SpawnGrid");

		foreach (GameObject curObj in ZSingleton<ManualLevelManager>.Instance.listOfToSpawn) {
			string objName = curObj.name;
			int maxSpawn = 1;

			if (objName.Equals("XS_SafeObj")) {
				// Integer division ties the count to the level. For example, level 13 gives an
				// adjustment of 3, so the count is 4 to 7, and it is capped at 10.
				int levelAdjust = GameScene.instance.GetLevel() / 4;
				maxSpawn = Random.Range(1 + levelAdjust, 5 + levelAdjust);
				maxSpawn = maxSpawn > 10 ? 10 : maxSpawn;
			}
			if (objName.Equals("Bomb")) {
				// Above level 20 the bomb count is drawn as 1 or 2. That count is kept only when a
				// draw of 0–99 exceeds 50; otherwise it is 1.
				maxSpawn = GameScene.instance.GetLevel() > 20 ? Random.Range(1, 3) : 1;
				maxSpawn = Random.Range(0, 100) > 50 ? maxSpawn : 1;
				// Bombs are scaled to this size only when more than one spawns: 25 before level 9,
				// otherwise 19 to 24.
				maxs = GameScene.instance.GetLevel() < 9	? 25 : Random.Range(19, 25);
			}

			for (int i = 0; i < maxSpawn; i++) {
				// Int Random.Range(-1,1) yields only -1 or 0, so the x and z offsets are 0 or one
				// unit negative.
				GameObject tempSpawn = ZSingleton<ZObjectMgr>.Instance.Spawn3D(objName, listOfSpawnPoints[randomIdx].transform.position + new Vector3(Random.Range(-1,1), height, Random.Range(-1, 1)));
				float randomRot = Random.Range(0, 360);
				tempSpawn.transform.parent = transform;
				tempSpawn.transform.localEulerAngles = new Vector3(0, randomRot, 0);

				if (objName.Equals("Bomb")) {
					if (maxSpawn > 1) {
						tempSpawn.transform.localScale = new Vector3(maxs, maxs, maxs);
					}
					tempSpawn.GetComponent<CheckForSmallerObjects>().Initialize();
					tempSpawn.GetComponent<Rigidbody>().isKinematic = false;
				} else if (tempSpawn.GetComponent<Consumeables>()) {
					// Small consumables get a uniform random scale between 0.5 and 1.
					if (tempSpawn.GetComponent<Consumeables>().isSmallObject) {
						float randSize = Random.Range(0.5f, 1);
						tempSpawn.transform.localScale = new Vector3(randSize, randSize, randSize);
					}
				
				} else {

					// This branch runs for spawns that are neither Bomb nor Consumeables. A draw
					// of 81–99 out of 0–99 passes, which is about 19% of the time.
					bool hasBomb = Random.Range(0, 100) > 80;
					if (hasBomb && curObj.GetComponent<Consumeables>() && GameScene.instance.GetLevel() > 10) {
						tempSpawn.GetComponent<Consumeables>().SpawnStack();
					}

					// Values 71–99 pass, so about 29% of the time extra safe blocks are scattered
					// around this spawn point.
					bool randomSmallObject = Random.Range(0, 100) > 70;
					if (randomSmallObject) {
						SpawnRandomThings(listOfSpawnPoints[randomIdx].transform.position);
					}
				}

				tempSpawn.gameObject.layer = 13;
				if (tempSpawn.GetComponent<Consumeables>()) {
					totalConsumeableObject++;
				}
				
			}
			// Wraps to the first spawn point and lifts the height for the next pass.
			if(randomIdx >= listOfSpawnPoints.Count - 1){
				height += 2;
				randomIdx = 0;
			} else {
				randomIdx++;
			}
		}
	}

	/// <summary>
	/// Spawns 1 to 3 XS_SafeObj around pos, offset by -1 or 0 on x and -2 to 1 on z. Each block
	/// gets a random yaw and a uniform scale of 0.5 to 1.
	/// </summary>
	public void SpawnRandomThings(Vector3 pos) {
		int maxSpawn = UnityEngine.Random.Range(1,4);
		for (int i = 0; i < maxSpawn; i++) {
			GameObject tempSpawn = ZSingleton<ZObjectMgr>.Instance.Spawn3D("XS_SafeObj", pos + new Vector3(Random.Range(-1, 1), 0, Random.Range(-2, 2)));
			float randomRot = Random.Range(0, 360);
			float randomSize = Random.Range(0.5f, 1);
			tempSpawn.transform.parent = transform;
			tempSpawn.transform.localEulerAngles = new Vector3(0, randomRot, 0);
			tempSpawn.transform.localScale = new Vector3(randomSize, randomSize, randomSize);
			tempSpawn.gameObject.layer = 13;
			totalConsumeableObject++;
		}
	}

	public void Update () {
	}

	/// <summary>
	/// Gives each spawn point the next entry of the shuffled list. Once the spawn points outnumber
	/// the entries, the index is clamped to the last entry, so every remaining point reuses it.
	/// XS_SafeObj spawns 1 to 4 copies, Bomb spawns 1 to 2, and other types spawn one.
	/// </summary>
	public void SpawnTablePattern() {
		toSpawn.Clear();
		ZSingleton<ManualLevelManager>.Instance.ShuffleList();
		int randomIndex = 0;

		for (int i = 0; i < listOfSpawnPoints.Count; i++) {
			randomIndex = Mathf.Clamp(randomIndex, 0, ZSingleton<ManualLevelManager>.Instance.listOfToSpawn.Count - 1);
			string objName = ZSingleton<ManualLevelManager>.Instance.listOfToSpawn[randomIndex].name;

			int maxSpawn = 1;
			if (objName.Equals("XS_SafeObj")) {
				maxSpawn = Random.Range(1, 5);
			}
			if (objName.Equals("Bomb")) {
				maxSpawn = Random.Range(1, 3);
			}

			for (int j = 0; j < maxSpawn; j++) {
				GameObject tempSpawn = ZSingleton<ZObjectMgr>.Instance.Spawn3D(objName, listOfSpawnPoints[i].transform.position + new Vector3(Random.Range(-1, 1), 0, Random.Range(-2, 2)));
				float radX = Random.Range(0, 360);
				float radY = Random.Range(0, 360);
				float radZ = Random.Range(0, 360);
				tempSpawn.transform.parent = transform;
				tempSpawn.transform.localEulerAngles = new Vector3(0, radY, 0);
				tempSpawn.gameObject.layer = 13;
				if (tempSpawn.GetComponent<Consumeables>()) {
					totalConsumeableObject++;
				}
			}
			randomIndex++;
		}
	}
	
	/// <summary>
	/// Builds a block of XS_SafeObj centred near p_position: 3 or 4 columns along x and 3 or 4 rows
	/// along z, spaced by scale plus 0.2. For example, 4 columns start x at p_position.x - 2.
	/// </summary>
	public void SpawnConsecutive(Vector3 p_position) {
		int height = UnityEngine.Random.Range(3, 5);
		int length = UnityEngine.Random.Range(3, 5);

		int currentHeight = 0;
		float width = p_position.x - (height * 0.5f);
		float length2 = p_position.z - (length * 0.5f);
		float tempPos = length2;
		GameObject tempObj = null;
		for (int i = 0; i < height; i++) {
			for (int j = 0; j < length; j++) {
				GameObject tempSpawn = ZSingleton<ZObjectMgr>.Instance.Spawn3D("XS_SafeObj", p_position);
				tempSpawn.transform.localPosition = new Vector3(width, p_position.y + currentHeight, length2);
				tempObj = tempSpawn;
				length2 += tempSpawn.transform.localScale.z + 0.2f;
				tempSpawn.transform.parent = transform;
				tempSpawn.layer = 13;
				if (tempSpawn.GetComponent<Consumeables>()) {
					totalConsumeableObject++;
				}
			}
			length2 = tempPos;
			width += tempObj.transform.localScale.x + 0.2f;
		}
	}

	/// <summary>
	/// Lays out a 3 by 5 grid of cells 5 units apart, starting 5 left of and 4 behind the table's
	/// local position, with one shuffled list entry per cell. Each object spawns at height 6 within
	/// a square of half-width 1.5; XS_SafeObj spawns 1 to 4 copies within a half-width of 2.5.
	/// </summary>
	public void SpawnViaGrid() {
		float width = transform.localPosition.x - 5;
		float length = transform.localPosition.z - 4;

		ZSingleton<ManualLevelManager>.Instance.ShuffleList();
		int bigger = 0;
		for (int i = 0; i < 3; i++) {
			for (int j = 0; j < 5; j++) {
				// Once the cells outnumber the list entries, the clamp makes the remaining cells
				// reuse the last entry.
				bigger = Mathf.Clamp(bigger, 0, ZSingleton<ManualLevelManager>.Instance.listOfToSpawn.Count - 1);
				string objName = ZSingleton<ManualLevelManager>.Instance.listOfToSpawn[bigger].name;

				int maxSpawn = 1;
				float radius = 1.5f;
				if (objName.Equals("XS_SafeObj")) {
					maxSpawn = UnityEngine.Random.Range(1, 5);
					radius = 2.5f;
				}
				for (int k = 0; k < maxSpawn; k++) {
					Vector3 pos = new Vector3(width, 6, length);
					float randomX = UnityEngine.Random.Range(pos.x - radius, pos.x + radius);
					float randomZ = UnityEngine.Random.Range(pos.z - radius, pos.z + radius);
					GameObject tempSpawn = ZSingleton<ZObjectMgr>.Instance.Spawn3D(objName, new Vector3(randomX, 6, randomZ));
					float randomRotX = UnityEngine.Random.Range(0, 360);
					float randomRotY = UnityEngine.Random.Range(0, 360);
					float randomRotZ = UnityEngine.Random.Range(0, 360);
					tempSpawn.transform.parent = transform;
					tempSpawn.transform.localEulerAngles = new Vector3(0, randomRotY, 0);
					tempSpawn.gameObject.layer = 13;
					if (tempSpawn.GetComponent<Consumeables>()) {
						totalConsumeableObject++;
					}
				}
				length += 5;
				bigger++;
			}
			// Resets z for the next column and moves x over by 5.
			length = transform.localPosition.z - 4;
			width += 5;
		}
	}

	public int GetTotalObjects() {
		return totalConsumeableObject;
	}

	public void ShowWhiteFlash(bool p_isActive) {
		whiteFlash.gameObject.SetActive(p_isActive);
	}
	
	/// <summary>
	/// p_idx indexes both colour lists, so it must be in range for each of them.
	/// </summary>
	public void ChangeTableColor(int p_idx) {
		tableTexture.GetComponent<Renderer>().material.color = listOfColorTable[p_idx];
		centerCircle.GetComponent<SpriteRenderer>().color = listOfCenterColor[p_idx];
	}

	public void ShowShine() {
		glowEffect.gameObject.SetActive(true);
	}

	/// <summary>
	/// GenerateLevel turns this collider back on.
	/// </summary>
	public void ClearTable() {
		endTableCollider.gameObject.SetActive(false);
	}

	public void SpawnCircleCenter() {
		// Values 61–99 pass, so the circle shows about 39% of the time and is activated only when
		// it shows.
		bool isActive = Random.Range(0, 100) > 60;
		centerCircle.gameObject.SetActive(isActive);
		if (isActive) 
			centerCircle.GetComponent<TableCircleRotator>().Activate();
	}

	/// <summary>
	/// The tally is zeroed and the old children detached before any spawning, so the new count
	/// starts fresh.
	/// </summary>
	public void GenerateLevel() {
		totalConsumeableObject = 0;

		RemoveChildren(transform);
		RemoveChildren(centerCircle.transform);
		centerCircle.gameObject.SetActive(false);
		endTableCollider.gameObject.SetActive(true);
		whiteFlash.gameObject.SetActive(false);
		glowEffect.gameObject.SetActive(false);
		if (difficulty == "RANDOM") {
			SpawnGrid();
		} else if (difficulty.Equals("PATTERN")) {
			SpawnSwipePatterns();
		}
	}

	/// <summary>
	/// Whatever p_patternType is, the table is filled by SpawnViaGrid.
	/// </summary>
	public void SpawnLevel(string p_patternType) {
		int maxObjects = Random.Range(10, 15);
		int RandomSpawn = 0;

		switch (p_patternType) {
			case "E":
				maxObjects = Random.Range(10, 15);
				break;
			case "M":
				maxObjects = Random.Range(13, 20);
				RandomSpawn = Random.Range(4, 6);
				break;
			case "H":
				maxObjects = Random.Range(15, 30);
				RandomSpawn = 8;
				break;
		}
		SpawnViaGrid();
	}

	/// <summary>
	/// Children are collected first and then unparented, because unparenting while enumerating
	/// would shift the child indices being walked. Children tagged "DoNotDestroy" stay, and
	/// detached objects remain in the scene at the root.
	/// </summary>
	public void RemoveChildren(Transform p_transform) {
		List<Transform> tempList = new List<Transform>();
		foreach (Transform item in p_transform) {
			if (!item.gameObject.tag.Equals("DoNotDestroy")) {
				tempList.Add(item);
            }
		}
		foreach (Transform child in tempList) {
			child.parent = null;
		}
	}
}
