/*
 * Serializable per-character shop settings, editable in the Unity inspector: model, portrait,
 * name, trail, feather, score, camera and sky colours, spin, flap style and rarity.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

[Serializable]
public class ShopBird
{
	public GameObject objectCharacter;
	public Sprite imagePortrait;
	public string m_textCharacterName;
	public Color colorTrailStart;
	public Color colorTrailEnd;
	public Color colorFeathers;
	public bool isUpdateWeatherColors;
	public Color colorScore;
	public Color colorCameraWeather;
	public Color colorSky;
	public bool willFlat;	
	public float spinRate;
	public ShopBirdFlapAnimType flipAnimType;	
	public int rarity;		
}
