/*
 * Attaches a WorldEnum value, set in the inspector, to a game object.
 */
using UnityEngine;

public class LevelInfo : MonoBehaviour 
{
    public GameEnum.WorldEnum World;	
}
