/*
 * Drives a 2D ball whose circle collider is enabled only while its vertical velocity is negative,
 * so it collides only while falling. Curve adds a steady rightward force each frame until Reset.
 * Hitting a "Die"-tagged object calls GameScene.instance.Die.
 */
using UnityEngine;

public class Ball : MonoBehaviour
{
    private bool m_isCurve = false;

    void Start()
    {
    }

    void Update()
    {
        if(GetComponent<Rigidbody2D>().velocity.y < 0)
        {
            GetComponent<CircleCollider2D>().enabled = true;
        }
        else
        {
            GetComponent<CircleCollider2D>().enabled = false;
        }

        if (m_isCurve)
        {
            GetComponent<Rigidbody2D>().AddForce(new Vector3(600 * Time.deltaTime, 0));
        } 
    }

    public void Reset()
    {
        m_isCurve = false;
    }

    public void Curve()
    {
        m_isCurve = true;
    }

    void OnCollisionEnter2D(Collision2D coll)
    {
        if(coll.gameObject.tag == "Die")
        {
            GameScene.instance.Die();
        }
    }
}
