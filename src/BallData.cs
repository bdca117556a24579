/*
 * Holds inspector-set data for one ball: name, description, physics material, rarity, bounce clips
 * and a minimum and maximum range value.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class BallData : MonoBehaviour
{
    public string m_ballName;
    public string m_ballDescription;

    public BallMaterial m_physicMaterial;
    
    public int m_rarity;

    public List<AudioClip> m_audioBounce;
    public float minVolumeRange;
    public float maxVolumeRange;
}
