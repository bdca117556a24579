/*
 * Every time the object is enabled, it fades its alpha to fully opaque over two seconds.
 */
using UnityEngine;

public class ZFlyAnimator : MonoBehaviour {

    public RectTransform canvasRect;
    private Vector3 currentPosition;
    public LeanTweenType tweenType = LeanTweenType.easeInOutCubic;
    public FLYANIMTYPE flyAnimType = FLYANIMTYPE.FLYFROMTOP;
    public float duration = 1;
    public float moveValue = 2;

    void OnEnable () {
        LeanTween.alpha(gameObject, 1,2f);   
    }
    

    void Update () {
    }
}
