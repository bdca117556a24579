using UnityEngine;

public class StarScaler : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Pulses back and forth every 0.5 s between the scene-set scale and 0.02 larger on every
        // axis.
        LeanTween.scale(gameObject, gameObject.transform.localScale + new Vector3(0.02f,0.02f,0.02f) , 0.5f).setLoopPingPong().setEase(LeanTweenType.easeInOutQuad);    
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
