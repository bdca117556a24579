/*
 * Asset that stores the list of level data records, created from the LevelDataCreator/Game entry
 * of the asset menu.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "Data", menuName = "LevelDataCreator/Game", order = 1)]
public class LevelData : ScriptableObject
{
	//This will hold the levelDatas
	public List<MLevelData> levelDataList = new List<MLevelData>();
}
