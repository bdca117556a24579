using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public enum BallMaterial { BOUNCY, SQUISHY, HEAVY }

public enum Rarity { COMMON, RARE, EPIC }

public enum ShopBirdFlapAnimType { NORMAL }

public enum FLYANIMTYPE { FLYFROMTOP }

[Serializable]
public class BallType
{
	public GameObject Obj;
	public string ObjName;
	public List<AudioClip> AudioList = new List<AudioClip>();
	public BallMaterial Material;
	public float minVolumeRange;
	public float maxVolumeRange;
	public Rarity BallRarity;
}

public enum ParticleTypeEnum { ShootOut_Ringless = 0, Success_CheckPoint = 1, Ground_Charge = 2, Normal_CheckPoint = 5 }

public class ParticleShootManager : ZSingleton<ParticleShootManager>
{
	// One particle object for each ParticleTypeEnum, named as the type.
	public List<GameObject> m_listParticles = new List<GameObject>();
	public Text m_textIncrement;

	public void ShowParticle (ParticleTypeEnum p_type, Vector3 p_position) {
		GameObject particle = GetParticle(p_type);
		particle.transform.position = p_position;
		particle.SetActive(true);
	}

	public void DisableParticle (ParticleTypeEnum p_type) {
		GetParticle(p_type).SetActive(false);
	}

	public void ShowIncrementingParticle (Vector3 p_position, int p_value, bool p_isLastShot) {
		m_textIncrement.transform.position = p_position;
		m_textIncrement.text = (p_isLastShot ? "LAST SHOT\n+" : "+") + p_value;
		m_textIncrement.gameObject.SetActive(true);
	}

	GameObject GetParticle (ParticleTypeEnum p_type) {
		return m_listParticles.Find(p => p.name == p_type.ToString());
	}
}

public class FDShootOut : MonoBehaviour
{
	public static FDShootOut instance;
	public float m_timerVal;
	public int m_scoreIncrementor = 1;
	public bool m_isGameStarted;

	void Awake () {
		instance = this;
	}
}

public class FD3ptShootOut : MonoBehaviour
{
	public static FD3ptShootOut instance;
	public float m_timerVal;
	public int m_scoreIncrementor = 1;
	public bool m_isGameStarted;

	void Awake () {
		instance = this;
	}
}

public class Cake : MonoBehaviour
{
	public Text m_textNumber;
}
