/*
 * Activate reparents every collider within 6.5 units that has an ISuckable component to this
 * object, so each one then moves with it.
 */
using UnityEngine;

public class TableCircleRotator : MonoBehaviour
{
    public void Activate()
    {
        Collider[] colliders = Physics.OverlapSphere(transform.position, 6.5f);
        foreach (Collider collider in colliders)
        {
            if( collider.GetComponent<ISuckable>() != null)
            {
                collider.transform.parent = transform;
            }
    }
    }
}
