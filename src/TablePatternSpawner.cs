/*
 * Scatters 10 to 14 trash objects from ManualLevelManager.GetRandomTrash at integer positions,
 * with x from -6 to 5 and z from -16 to 6.
 */
using UnityEngine;

public class TablePatternSpawner : ZSingleton<TablePatternSpawner> {

	public void SpawnLevel(string p_patternType) {
		int maxObjects = Random.Range(10, 15);
		for (int i = 0; i < maxObjects; i++) {
			int randomX = Random.Range(-6, 6);
			int randomZ = Random.Range(-6 - 10, 6 + 1);
			string objName = ZSingleton<ManualLevelManager>.Instance.GetRandomTrash().name;
			ZSingleton<ZObjectMgr>.Instance.Spawn3D(objName, new Vector3(randomX, 0, randomZ));
		}
	}
}
