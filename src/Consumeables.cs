/*
 * Marks an object that the hole can pull in, carrying the seconds it adds to the timer and its
 * sound material. It can also drop a randomly scaled Bomb from the object manager 5 units above
 * itself, under the same parent.
 */
using UnityEngine;

public class Consumeables : MonoBehaviour, ISuckable 
{//This Scripts must be on parent objects only
    public float addedTime;
    public bool canSpawnStack;
    public bool isSmallObject;

    public ObjectMaterial material;

    [SerializeField]
    AudioClip audioHit;

    public void PlayHitSfx()
    {
        ZAudioMgr.Instance.PlaySFX(audioHit, false, Random.Range(0.5f, 1f));
    }

    public void SpawnStack()
    {
        if(!canSpawnStack)
        {
            return;
        }

        GameObject stack = ZObjectMgr.Instance.Spawn3D("Bomb", Vector3.zero);

        stack.transform.parent = transform.parent;
        Debug.Log("Parent: " + transform.parent + "_" + name);
        stack.transform.localPosition = transform.localPosition + new Vector3(0, 5, 0);
        // The integer Range excludes its maximum, so the bomb's uniform scale is 17 to 24.
        int randomScale = Random.Range(17, 25);
        stack.transform.localScale = new Vector3(randomScale, randomScale, randomScale);

    }
}
