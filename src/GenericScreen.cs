/*
 * Contract every screen implements: activation, deactivation and a per-update hook.
 */
using UnityEngine;

public abstract class GenericScreen : MonoBehaviour
{
	#region Screen Manager Implementation (Abstract methods)
	
	public abstract void OnActivate();
	
	public abstract void OnDeactivate();
	
	public abstract void OnUpdate();
	
	#endregion
}
