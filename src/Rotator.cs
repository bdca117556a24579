/*
 * Rocks the object back and forth around Z between 30 and -30 degrees, forever: each eased
 * one-second tween starts the opposite one when it finishes.
 */
using UnityEngine;

public class Rotator : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        RotateTo();
    }
    void RotateTo()
    {
        LeanTween.rotateZ(gameObject, 30, 1).setOnComplete(RotateFrom).setEase(LeanTweenType.easeInOutCubic);
    }
    void RotateFrom()
    {
        LeanTween.rotateZ(gameObject, -30, 1).setOnComplete(RotateTo).setEase(LeanTweenType.easeInOutCubic);
    }
}
