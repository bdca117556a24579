/*
 * A collision probe for the bottle: touching a platform numbered above the current level puts the
 * shared WaterBottle in state 2, and touching any other platform ends the run. Unlike the bottle's
 * own handler, it neither checks the state first nor records the platform.
 */
using UnityEngine;

public class WaterBottleChecker : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.GetComponent<PlatformObject>())
        {
            if (coll.gameObject.GetComponent<PlatformObject>().currentNumber > GameScene.instance.GetLevel())
            {
                WaterBottle.Instance.isFlipped = 2;
                Debug.Log("Flip 2 Checker");
            }
            else
            {
                GameScene.instance.Die();
                Debug.Log("Flip 0 CHecker");
            }
        }
    }

    void OnCollisionExit2D(Collision2D coll)
    {
    }
}
