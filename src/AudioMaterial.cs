/*
 * Plays a random impact sound for an object material through the shared ZAudioMgr singleton. The
 * material picks one of four clip lists filled in the inspector, an index is drawn from that list,
 * and the clip is passed on with a randomly drawn float argument.
 */
using System.Collections.Generic;
using UnityEngine;

public class AudioMaterial : ZSingleton<AudioMaterial>{

	[SerializeField]
	private List<AudioClip> listOfSolidSfx = new List<AudioClip>();
	[SerializeField]
	private List<AudioClip> listOfMetalSfx = new List<AudioClip>();
	[SerializeField]
	private List<AudioClip> listOfPaperSfx = new List<AudioClip>();
	[SerializeField]
	private List<AudioClip> listOfFoodSfx = new List<AudioClip>();

	public void PlaySfx(ObjectMaterial p_material) {
		int rand = 0;
		// A material with no case here plays nothing. Each int Random.Range call excludes its
		// upper bound, so the index runs from 0 to Count-1. An empty list still yields 0, and
		// indexing it throws, so each list needs at least one clip.
		switch (p_material) {
			case ObjectMaterial.FOOD:
				rand = Random.Range(0, listOfFoodSfx.Count);
				ZSingleton<ZAudioMgr>.Instance.PlaySFX(listOfFoodSfx[rand], false, Random.Range(.5f, 1f));
				break;
			case ObjectMaterial.METAL:
				rand = Random.Range(0, listOfMetalSfx.Count);
				ZSingleton<ZAudioMgr>.Instance.PlaySFX(listOfMetalSfx[rand], false, Random.Range(.5f, 1f));
				break;
			case ObjectMaterial.PAPER:
				rand = Random.Range(0, listOfPaperSfx.Count);
				// Paper draws its random argument from the wider 0.5 to 1.5 range and adds a
				// fourth argument of 0.5; the other three cases do not.
				ZSingleton<ZAudioMgr>.Instance.PlaySFX(listOfPaperSfx[rand], false, Random.Range(.5f, 1.5f), .5f);
				break;
			case ObjectMaterial.SOLID:
				rand = Random.Range(0, listOfSolidSfx.Count);
				ZSingleton<ZAudioMgr>.Instance.PlaySFX(listOfSolidSfx[rand], false, Random.Range(.5f, 1f));
				break;
		}
	}
}
