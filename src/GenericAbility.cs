/*
 * Base contract for components with activation, deactivation and update hooks that subclasses
 * implement.
 */
using UnityEngine;

public abstract class GenericAbility : MonoBehaviour 
{

		public abstract void OnActivate ();
		
		public abstract void OnDeactivate ();
		
		public abstract void OnUpdate ();

}
