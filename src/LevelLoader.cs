/*
 * On start, parses the assigned JSON text asset into LevelData. It then instantiates each listed
 * prefab from Resources at its stored position and rotation, grouped under one new object named
 * Walls.
 */
using UnityEngine;
using JsonFx.Json;

public class LevelLoader : MonoBehaviour {

    public TextAsset LevelToLoad;
    private LevelData levelData;

    void Start()
    {
        levelData = JsonReader.Deserialize<LevelData>(LevelToLoad.text);
        Debug.Log("leveldata loaded from textasset and deserialized");
        initiateLevel();
    }

    //create new prefabs in scene
    void initiateLevel()
    {
        GameObject allWalls = new GameObject();
        Transform wallHolder = allWalls.transform;
        allWalls.name = "Walls";

        foreach (SpawnType type in levelData.ObjectsToSpawn)
        {
            string res = "Prefabs/" + type.PrefabType.ToString();
            Object prefab = Resources.Load(res);
            Vector3 pos = type.GetVector3();
            GameObject tmpPre = Instantiate(prefab, pos, type.GetQuaternion()) as GameObject;
            // Every spawned object is parented under the Walls holder, not only walls.
            tmpPre.transform.parent = wallHolder;
        }
    }
}
