using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Level Group holds sub levels
/// will call the generate
/// go through the sub levels one after another
/// </summary>
public class LevelGroup : MonoBehaviour
{
    [SerializeField]
    int curSubLevelIdx;

    [SerializeField]
    SubLevel curSubLevel;

    [SerializeField]
    List<SubLevel> listOfPlatforms = new List<SubLevel>();

    public void Awake()
    {
        SetupLevel();
        GenerateSubLevel();
    }

    public void SetupLevel()
    {
        curSubLevelIdx = 0;
        curSubLevel = listOfPlatforms[curSubLevelIdx];
    }

    public void GenerateSubLevel()
    {
        curSubLevel.GenerateLevel();
    }

    public void LevelUp()
    {
        curSubLevelIdx += 1;
        curSubLevel = listOfPlatforms[curSubLevelIdx];
        GenerateSubLevel();
    }
    

    public bool CheckIfLevelUp(int p_totalCollected)
    {
        return p_totalCollected >= curSubLevel.GetTotalObjects();
    }
}
