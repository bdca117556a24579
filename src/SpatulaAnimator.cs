/*
 * Swings the spatula around its local X axis: Animate tilts it from 90 to 120 degrees, Release
 * flicks it to 40, and Reset eases it back to 90. Each step cancels the running tween first.
 */
using UnityEngine;

public class SpatulaAnimator : MonoBehaviour
{
    public GameObject m_objSpatula;

   public void Animate( float p_curSensistivity = 1.0f )
    {
        // Lower sensitivity gives a slower tilt: 0.25 gives 4.6 seconds, which the cap below cuts
        // to 3.
        float val = 1.15f / p_curSensistivity;

        if( val > 3.0f )
        {
            val = 3.0f;
        }

        m_objSpatula.transform.localEulerAngles = new Vector3(90.0f, 90.0f, 0.0f);
        
        LeanTween.cancel(m_objSpatula);

        LeanTween.rotateLocal(m_objSpatula, new Vector3(120.0f, 90.0f, 0.0f), val);
    }

    public void Release()
    {
        LeanTween.cancel(m_objSpatula);
        
        LeanTween.rotateLocal(m_objSpatula, new Vector3(40.0f, 90.0f, 0.0f), 0.1f).setOnComplete(Reset);
    }

    public void Reset()
    {
        LeanTween.cancel(m_objSpatula);

        LeanTween.rotateLocal(m_objSpatula, new Vector3(90.0f, 90.0f, 0.0f), 0.5f);
    }
}
