/*
 * Keeps one registered instance per component type, keyed by the type's name, and destroys the
 * game objects of the other live instances of that type. registerSingleton records the first
 * instance it sees; later calls only run the cleanup.
 */
using UnityEngine;
using System.Collections.Generic;

public class SingletonUtility {
	
	protected static Dictionary<string,Behaviour> registeredSingletons = new Dictionary<string, Behaviour>();
	
	
	public static void destroyOtherExistingObjects(Behaviour objectType) {
	
		// An instance destroyed since it registered (SingletonObject at scene 0) gives way to the caller.
		if (registeredSingletons.ContainsKey(objectType.GetType().ToString()) && registeredSingletons[objectType.GetType().ToString()] == null) {
			registeredSingletons[objectType.GetType().ToString()] = objectType;
		}
		
		if (registeredSingletons.ContainsKey(objectType.GetType().ToString())) {
		
			Behaviour[] objs = Object.FindObjectsOfType(objectType.GetType())  as Behaviour[];
			
			// With one instance found nothing is destroyed; otherwise each object other than the
			// registered one goes, including the caller if it isn't registered.
			if (objs.Length>1) {
			
				for (int i =0;i<objs.Length;i++) {
					if (objs[i]!=registeredSingletons[objectType.GetType().ToString()]) {
						GameObject.Destroy(objs[i].gameObject, 0f);
					}
				}
			}
		}
	}
	
	
	public static void registerSingleton(Behaviour obj) {
		
		if (!registeredSingletons.ContainsKey(obj.GetType().ToString())) {
			
			Debug.Log(obj.gameObject.name + " registered as singleton");
			registeredSingletons.Add(obj.GetType().ToString(), obj);			
			destroyOtherExistingObjects(obj);
			
		} else {
			destroyOtherExistingObjects(obj);
		}
	}
}
