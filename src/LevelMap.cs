/*
 * Builds a level from pixel maps. Each texture is one layer, and each non-transparent pixel whose
 * colour exactly matches a mapping spawns that prefab as a child. Each following layer sits higher
 * by the height of the last spawned piece. The class counts the spawned objects, and ClearLevel
 * removes every child except those tagged DoNotDestroy.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelMap : MonoBehaviour 
{
    public LevelGenerator levelData;
    public List<Texture2D> map;

    public float yPos;

    public int totalObjects;

    GameObject lastPrefab;

    public void GenerateLevel()
    {
        yPos = 0;
        totalObjects = 0;
        
        for (int currentImage = 0; currentImage < map.Count; currentImage++)
        {

            Texture2D tex = map[currentImage];

            for (int x = 0; x < tex.width; x++)
            {
                for (int z = 0; z < tex.height; z++)
                {
                    GenerateTile(tex, x, z);
                }
            }

            // The layer height comes from the last piece spawned so far, which can belong to an
            // earlier layer; until something spawns, y does not rise.
            if (lastPrefab)
                yPos += lastPrefab.transform.localScale.y;
        }

        Debug.Log("TotalObjects: " + totalObjects);
    }



    public void ClearLevel()
    {
        // Children are copied into a list first, because destroying them while looping over the
        // transform would change what is being enumerated.
        List<Transform> subObjs = new List<Transform>();
        foreach (Transform subObj in transform)
        {
            subObjs.Add(subObj);
        }

        foreach (Transform subObj in subObjs)
        {
		    if(!subObj.gameObject.tag.Equals("DoNotDestroy"))
            {
                DestroyImmediate(subObj.gameObject, true);
            }
	    }
    }

    void GenerateTile(Texture2D tex, int x, int z)
    {
        Color pixelColor = tex.GetPixel(x, z);

        // Fully transparent pixels mark empty cells and spawn nothing.
        if (pixelColor.a == 0) 
        {
            return;
        }

        foreach (ColorToPrefab colorMapping in levelData.colorMappings)
        {
            // The colour match is exact on all four channels, and a pixel that matches several
            // mappings spawns one object per mapping.
            if (colorMapping.color.Equals(pixelColor))
            {
                // The offset is added and the sum halved, so pixel (0,0) on the first layer lands
                // at (−8.25, 0, −4.755), each pixel step is 0.5 units, and the layer height is
                // halved too.
                Vector3 pos = (new Vector3(x, yPos, z) + new Vector3(-16.5f, 0, -9.51f)) / 2f;
                GameObject myObject = Instantiate(colorMapping.prefab, Vector3.zero, Quaternion.identity, transform);
                myObject.transform.localPosition = pos;
                lastPrefab = myObject;
                totalObjects++;
            }
        }
    }
}
