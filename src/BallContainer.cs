/*
 * Keeps a fixed row of ball objects. Initialize passes one ball type to each entry's SBBall, and
 * UpdateBall hides the first p_score entries and shows the rest.
 */
using UnityEngine;
using System.Collections.Generic;

public class BallContainer : MonoBehaviour
{
    public List<GameObject> m_listOfBalls = new List<GameObject>();
    
    public void Initialize(int p_ballType)
    {
        for(int i = 0; i < m_listOfBalls.Count; i++)
        {
            m_listOfBalls[i].GetComponent<SBBall>().EnableBall(p_ballType);
        }
    }

    public void UpdateBall(int p_score)
    {
       for(int i = 0; i < m_listOfBalls.Count; i++)
        {
            // For example, with 5 balls and p_score 2, entries 0 and 1 hide and entries 2 to 4
            // show; a score of Count or more hides them all.
            if(i < p_score)
            {
                m_listOfBalls[i].gameObject.SetActive(false);
            }
            else
            {
                m_listOfBalls[i].gameObject.SetActive(true);
            }
        }
    }
}
