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
                Vector3 setY = (obj.GetComponent<Transform>().position);
                obj.transform.position = setY + new Vector3(0, 2, 0);
            }
        }
    }

}
