using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The one live T, found the first time it is asked for (subclasses keep their own Awake).
/// </summary>
public class ZSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
	static T s_instance;

	public static T Instance {
		get {
			if (s_instance == null)
				s_instance = FindObjectOfType<T>();
			return s_instance;
		}
	}
}

public class ZGameScene : MonoBehaviour
{
	public virtual void OnButtonUp (ZButton button) {
	}

	public virtual void OnButtonDown (ZButton button) {
	}
}

/// <summary>
/// Hands its press and release to the scene it sits in; scenes tell buttons apart by name.
/// </summary>
public class ZButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
	public void OnPointerDown (PointerEventData eventData) {
		GetComponentInParent<ZGameScene>().OnButtonDown(this);
	}

	public void OnPointerUp (PointerEventData eventData) {
		GetComponentInParent<ZGameScene>().OnButtonUp(this);
	}
}

public class ZGameMgr : MonoBehaviour
{
	public static ZGameMgr instance;
	public List<ZGameScene> m_listScenes = new List<ZGameScene>();

	public bool isOnline {
		get { return Application.internetReachability != NetworkReachability.NotReachable; }
	}

	void Awake () {
		instance = this;
	}

	void Start () {
		ShowScene("HomeScene");
	}

	/// <summary>
	/// Shows the scene of that name and hides the others.
	/// </summary>
	public void ShowScene (string p_name) {
		foreach (ZGameScene scene in m_listScenes)
			scene.gameObject.SetActive(scene.name == p_name);
	}
}

public class ZAudioMgr : ZSingleton<ZAudioMgr>
{
	public void PlaySFX (AudioClip p_clip) {
		PlaySFX(p_clip, false, 1f, 1f);
	}

	public void PlaySFX (AudioClip p_clip, bool p_loop, float p_pitch) {
		PlaySFX(p_clip, p_loop, p_pitch, 1f);
	}

	public void PlaySFXVolume (AudioClip p_clip, float p_volume) {
		PlaySFX(p_clip, false, 1f, p_volume);
	}

	public void PlaySFX (AudioClip p_clip, bool p_loop, float p_pitch, float p_volume) {
		AudioSource source = Array.Find(GetComponents<AudioSource>(), s => !s.isPlaying) ?? gameObject.AddComponent<AudioSource>();
		source.clip = p_clip;
		source.loop = p_loop;
		source.pitch = p_pitch;
		source.volume = p_volume;
		source.Play();
	}

	public void StopSFX (AudioClip p_clip) {
		foreach (AudioSource source in GetComponents<AudioSource>())
			if (source.clip == p_clip)
				source.Stop();
	}
}

/// <summary>
/// Hands out pooled objects made from the prefab of the given name; a put-away one is used again, at the prefab's scale.
/// </summary>
public class ZObjectMgr : ZSingleton<ZObjectMgr>
{
	public List<GameObject> m_listPrefabs = new List<GameObject>();
	List<GameObject> m_listSpawned = new List<GameObject>();

	public GameObject Spawn3D (string p_name, Vector3 p_position) {
		GameObject prefab = m_listPrefabs.Find(p => p.name == p_name);
		GameObject obj = m_listSpawned.Find(o => o && !o.activeSelf && o.name == p_name);
		if (obj == null) {
			obj = Instantiate(prefab);
			obj.name = p_name;
			m_listSpawned.Add(obj);
		}
		obj.transform.localScale = prefab.transform.localScale;
		obj.transform.position = p_position;
		obj.SetActive(true);
		return obj;
	}

	public GameObject Spawn2D (string p_name, Vector2 p_position) {
		return Spawn3D(p_name, p_position);
	}

	public void ResetAll () {
		foreach (GameObject obj in m_listSpawned)
			if (obj)
				obj.SetActive(false);
	}
}

public class ZAdsMgr : ZSingleton<ZAdsMgr>
{
	public static event Action didCompleteRewardedVideo;

	public void ShowInsterstitial () {
		AdService.ShowInterstitial();
	}

	public bool HasRewardedVideoAd () {
		return AdService.IsRewardedVideoReady();
	}

	public void ShowRewardedVideoAds () {
		AdService.ShowRewardedVideo(watched => {
			if (watched && didCompleteRewardedVideo != null)
				didCompleteRewardedVideo();
		});
	}
}

public class ZRateUsMgr : ZSingleton<ZRateUsMgr>
{
	public GameObject m_objectPopup;

	public void ShowRateUs () {
		m_objectPopup.SetActive(true);
	}
}

public class ZRewardsMgr : MonoBehaviour
{
	public static ZRewardsMgr instance;

	void Awake () {
		instance = this;
	}

	/// <summary>
	/// Once the video has been watched, the run that died goes on.
	/// </summary>
	public void ShowRewardedVideo () {
		AdService.ShowRewardedVideo(watched => {
			if (watched)
				GameScene.instance.ContinueRun();
		});
	}
}

public class ZShopButton : MonoBehaviour
{
	public Image m_imageButtonImage;
	public Image m_imageCharacterPortrait;
	public Text m_textLabel;
}
