/*
 * Pulses the object's Y scale to 0.6 and back forever, in half-second eased legs.
 */
using UnityEngine;

public class ZEnemyScaler : MonoBehaviour {

	void Start () {
		LeanTween.scaleY (gameObject, .6f, .5f).setLoopPingPong().setEase(LeanTweenType.easeInOutCubic);
	}
	
	void Update () {
		
	}
}
