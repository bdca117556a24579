/*
 * Tags a level object with its ObjectType, which other code checks, for example to release DEFAULT
 * pieces.
 */
using UnityEngine;

public class LevelElement : MonoBehaviour 
{
    public ObjectType objectType;

}
