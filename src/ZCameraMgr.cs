/*
 * Shakes the camera by jittering its position and rotation around a saved pose each frame while
 * the intensity decays, then snaps back to that pose.
 */
using UnityEngine;
using System;

public class ZCameraMgr : MonoBehaviour {


	public static ZCameraMgr instance;

	public bool Shaking;
	private float ShakeDecay;
	private float ShakeIntensity;
	
	private Vector3 OriginalPos;
	private Quaternion OriginalRot;
	
	void Start ()
	{
		// The instance is only assigned in Start, so callers reaching it before then get null.
		instance = this;
		Shaking = false;
	}

	void Update () {
		if(ShakeIntensity > 0){
			transform.position = OriginalPos + UnityEngine.Random.insideUnitSphere * ShakeIntensity;
			transform.rotation = new Quaternion(
				OriginalRot.x + UnityEngine.Random.Range(-ShakeIntensity,ShakeIntensity) * .2f,
				OriginalRot.y + UnityEngine.Random.Range(-ShakeIntensity,ShakeIntensity) * .2f,
				OriginalRot.z + UnityEngine.Random.Range(-ShakeIntensity,ShakeIntensity) * .2f,
				OriginalRot.w + UnityEngine.Random.Range(-ShakeIntensity,ShakeIntensity) * .2f);
			// From DoShake's 0.03 with 0.01 decay, roughly three jittered frames pass before the
			// pose is restored.
			ShakeIntensity -= ShakeDecay;
		}
		else if(Shaking){
			Shaking = false;
			transform.position = OriginalPos;
			transform.rotation = OriginalRot;
		}
	}
	
	
	public void DoShake()
	{
		// Saved when a shake starts, so Update can return the camera to it.
		if (!Shaking) {
			OriginalPos = transform.position;
			OriginalRot = transform.rotation;
		}

		ShakeIntensity = 0.03f;
		ShakeDecay = 0.01f;
		Shaking = true;
	}
}
