/*
 * Describes a level as a name and a flat list of SpawnType records, each holding a prefab kind
 * with its position and rotation stored as plain floats. The level-building tool fills the list
 * through AddNewPrefab from scene objects. LevelLoader deserializes the same shape from JSON and
 * rebuilds the Unity values through GetVector3 and GetQuaternion.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelData {
    public string Name; //name of level file
    public List<SpawnType> ObjectsToSpawn = new List<SpawnType>();

    //for use in the levelbuilding tool only
    public void AddNewPrefab(GameObject newObj, GameEnum.PrefabEnum prefabEnum)
    {
        // Only the world-space position and rotation are copied, so scale and parenting are not
        // recorded.
        Vector3 newPosition = newObj.transform.position;
        Quaternion newRotation = newObj.transform.rotation;

        ObjectsToSpawn.Add(new SpawnType(prefabEnum, newPosition, newRotation));
    }
}

public class SpawnType
{
    //empty constructor for use by serialization
    public SpawnType() { }

    //constructor for defining types to be spawned
    public SpawnType(GameEnum.PrefabEnum prefabEnum, Vector3 _transformVector, Quaternion _transformRotation)
    {
        PrefabType = prefabEnum;

        // Vector and quaternion components are kept as separate public floats rather than Unity
        // structs.
        PosX = _transformVector.x;
        PosY = _transformVector.y;
        PosZ = _transformVector.z;

        // Raw quaternion components are stored, not Euler angles, and GetQuaternion reassembles
        // them in the same x, y, z, w order.
        RotX = _transformRotation.x;
        RotY = _transformRotation.y;
        RotZ = _transformRotation.z;
        RotW = _transformRotation.w;
    }

    public GameEnum.PrefabEnum PrefabType; //enum for resources
    public float PosX;
    public float PosY;
    public float PosZ;
    public float RotX;
    public float RotY;
    public float RotZ;
    public float RotW;

    public Vector3 GetVector3()
    {
        return new Vector3(PosX, PosY, PosZ);
    }

    public Quaternion GetQuaternion()
    {
        return new Quaternion(RotX, RotY, RotZ, RotW);
    }
}
