/*
 * Abstract MonoBehaviour base; subclasses supply the activate, deactivate and per-update hooks.
 */
using UnityEngine;


public abstract class GameState_bck : MonoBehaviour
{
	public abstract void OnActivate();
	
	public abstract void OnDeactivate();
	
	public abstract void OnUpdate();
}
