/*
 * Keeps, as one shared instance, the colour-to-prefab table that the level builder reads when
 * turning map pixels into objects, plus a list of level elements.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class ColorToPrefab
{
    public string name;
    public Color color;
    public GameObject prefab;
}
public class LevelGenerator : ZSingleton<LevelGenerator>
{
    public List<ColorToPrefab> colorMappings = new List<ColorToPrefab>();

    public List<LevelElement> listOfElements = new List<LevelElement>();

    void Awake()
    {
    }
}
