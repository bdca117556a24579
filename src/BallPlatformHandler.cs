/*
 * Holds inspector references to two spawn areas and a ball; Start and Update do nothing.
 */
using UnityEngine;

public class BallPlatformHandler : MonoBehaviour
{
    public GameObject m_spawnArea;
    public GameObject m_ballSpawnArea;
    public GameObject m_ball;
    
    void Start () {
	
	}
	
	void Update () {
	
	}
}
