using UnityEngine;

public class ZWaterMover : MonoBehaviour
{
    float currentSpeed = 1.0f;

    // Start is called before the first frame update
    void Start()
    {
        // Each instance gets its own speed, so pieces drift at different rates.
        currentSpeed = Random.Range(0.4f,0.6f);
    }

    // Update is called once per frame
    void Update()
    {
        transform.localPosition -= new Vector3(currentSpeed,0,0) * Time.deltaTime;

        // Wraps around: at x -11 the piece jumps 20 units right, to about x 9.
        if( transform.localPosition.x <= -11.0f )
        {
            transform.localPosition += new Vector3(20.0f,0,0);
        }
    }
}
