/*
 * Releases nearby default level pieces: each collider within 20 units that has a LevelElement of
 * type DEFAULT has its physics turned on and is lifted 2 units so it can fall.
 */
using UnityEngine;

public class CheckForSmallerObjects : MonoBehaviour 
{
    public void Initialize()
    {
        Collider[] _objsAroundMe = Physics.OverlapSphere(transform.position, 20);
        foreach(Collider obj in _objsAroundMe)
        {
            if(obj.gameObject.GetComponent<LevelElement>() && obj.gameObject.GetComponent<LevelElement>().objectType == ObjectType.DEFAULT)
            {
                obj.GetComponent<Rigidbody>().isKinematic = false;
                obj.transform.position += new Vector3(0, 2, 0);
            }
        }
    }

}
