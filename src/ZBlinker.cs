/*
 * Fades this object's alpha to alphavalue and back endlessly, each leg lasting duration.
 */
using UnityEngine;

public class ZBlinker : MonoBehaviour {

	public float alphavalue;
	public float duration = 1;

	void Start () {
		Alpha ();
	}
		


	void Alpha()
   {
		LeanTween.alpha (gameObject, alphavalue, duration).setLoopPingPong ();
	}
}
