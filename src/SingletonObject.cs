using UnityEngine;

public class SingletonObject : MonoBehaviour {
		
	protected virtual void Start()
	{		
		SingletonUtility.registerSingleton(this);		
	}
		
	
	protected virtual void OnLevelWasLoaded(int level) {		
		//destroy the loading screen before rendering the next level
		if (level == 0) {
			// Loading the scene at build index 0 destroys this object, and the next instance to
			// register takes its place; any other scene keeps the registered instance and removes
			// the copies.
			Destroy(this.gameObject);
		}
		else {		
			SingletonUtility.destroyOtherExistingObjects(this);
		}
	}
	
	
	protected static Behaviour spawnNewObject(System.Type objectType) {
		
		GameObject obj = new GameObject(objectType.ToString());
		Behaviour iObj = obj.AddComponent(objectType) as Behaviour;		
		// Registered at once, so later lookups find it before its Start runs.
		SingletonUtility.registerSingleton(iObj);		
		Debug.LogWarning("Cannot locate Singleton object, creating new one");
		return iObj;
	}
}
