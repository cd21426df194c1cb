/*
 * Applies and removes one timed player power-up chosen by ability_type, working on the shared
 * player object, movement settings and audio through the Managers hub. OnActivate dispatches to a
 * helper that changes the player and, for most types, schedules a Trigger method with Unity's
 * Invoke. When that timer fires, the Trigger method hands the timeout to
 * Managers.Game.PlayerAbilities. Teardown is done in OnDeactivate, which runs the matching Disable
 * or Un helper. The component's enabled flag records whether an ability is active. Shapeshift
 * keeps a backup of movement stats in char_stats_bck so they can be restored.
 */
using System;
using UnityEngine;

public class PlayerAbility : GenericAbility 
{
		/// <summary>
		/// Speed factors passed to PlayerMovement.AdjustBoostSpeed: BOOST_MULTIPLIER when a booster
		/// starts, NORMAL_MULTIPLIER when it is removed with speed adjustment allowed.
		/// </summary>
		public const int BOOST_MULTIPLIER = 2;
		public const int NORMAL_MULTIPLIER = 1;
    
    /// <summary>
    /// None is 0 and the rest follow in declaration order from 1. No switch in this class handles
    /// None, so activating it only sets enabled and deactivating it only clears it.
    /// </summary>
    public enum Abilities {
				None = 0,
				Boost,
				ManualBoost,
				Revive,				
				Shield,
				Multiplier,
				Shapeshift_shark,
				Shapeshift_dolphin,
				Shapeshift_pirana,
				Magnet,
		}
		
		private Abilities ability_type;
		
		/// <summary>
		/// Model spawned by Shapeshift. If SetPrefab was never called, Shapeshift loads a default
		/// and keeps it in this field for later shapeshifts.
		/// </summary>
		private GameObject prefab;
		/// <summary>
		/// Holds walkSpeed, runMultiplier and rotateSpeed, captured just before a shapeshift
		/// overrides them. It is null until the first shapeshift, and while null
		/// RevertShapeshiftStats does nothing.
		/// </summary>
		private float[] char_stats_bck;
		
		public PlayerAbility.Abilities Type {
				get {	return ability_type; }
		}
		
		public void SetType (PlayerAbility.Abilities type)
		{
				ability_type = type;
		}

		public void SetPrefab (GameObject prefab)
		{
				this.prefab = prefab;
		}
		
		public override void OnActivate ()
		{
				// CancelInvoke stops every pending Invoke on this component, so re-activating
				// restarts the timeout instead of leaving an older one to fire.
				CancelInvoke();
			
				// The saved character model id is compared with the ids used by the
				// Get*ShapeshiftPrefab helpers (2 piranha, 3 dolphin, 4 shark). Turning into the
				// form the player already has returns early, which skips both the effect and
				// enabled = true.
				int characterModelId = Managers.Settings.LoadCharacterModelId();
				
				switch (ability_type) {
				case (Abilities.Shield):
						Shield ();
						break;
				case (Abilities.Boost):
						EnableBooster ();
						break;
				case (Abilities.ManualBoost):
						EnableManualBooster ();
						break;
				case (Abilities.Shapeshift_shark):
						if (characterModelId == 4) {
								return;
						}
						Shapeshift ();
						break;
				case (Abilities.Shapeshift_dolphin):
						if (characterModelId == 3) {
								return;
						}
						Shapeshift ();
						break;
				case (Abilities.Shapeshift_pirana):
						if (characterModelId == 2) {
								return;
						}
						Shapeshift ();
						break;
				case (Abilities.Multiplier):
						EnableMultiplier ();
						break;
				case (Abilities.Magnet):
						EnableMagnet ();
						break;
				case (Abilities.Revive):
						EnableHealthBoost ();
						break;
				}
				
				// Both OnDeactivate overloads and UnShapeshift check this flag and do nothing
				// while it is false.
				enabled = true;
		}

		/// <summary>
		/// Gives the same teardown as OnDeactivate(true), so boosters also reset speed and stop
		/// their sound.
		/// </summary>
		public override void OnDeactivate ()
		{
				if (!enabled) {
						return;
				}

				switch (ability_type) {
				case (Abilities.Shield):
						UnShield ();
						break;
				case (Abilities.Boost):
						DisableBooster (true);
						break;
				case (Abilities.ManualBoost):
						DisableManualBooster (true);
						break;
				case (Abilities.Shapeshift_shark):
				case (Abilities.Shapeshift_dolphin):
				case (Abilities.Shapeshift_pirana):
						UnShapeshift ();
						break;
				case (Abilities.Multiplier):
						DisableMultiplier ();
						break;
				case (Abilities.Magnet):
						DisableMagnet ();
						break;
				case (Abilities.Revive):
						DisableHealthBoost ();
						break;
				}
				
				// Clearing enabled after the helpers matters: UnShapeshift returns early when
				// enabled is false, so it has to run before this line.
				enabled = false;
		}
		
		/// <summary>
		/// Performs the same teardown as OnDeactivate(), but a caller can pass false to leave boost
		/// speed and boost sound untouched for Boost and ManualBoost. Every other type ignores the
		/// flag.
		/// </summary>
		public void OnDeactivate (bool canAdjust_flag)
		{
				if (!enabled) {
						return;
				}
				
				switch (ability_type) {
				case (Abilities.Shield):
						UnShield ();
						break;
				case (Abilities.Boost):
						DisableBooster (canAdjust_flag);
						break;
				case (Abilities.ManualBoost):
						DisableManualBooster (canAdjust_flag);
						break;
				case (Abilities.Shapeshift_shark):
				case (Abilities.Shapeshift_dolphin):
				case (Abilities.Shapeshift_pirana):
						UnShapeshift ();
						break;
				case (Abilities.Multiplier):
						DisableMultiplier ();
						break;
				case (Abilities.Magnet):
						DisableMagnet ();
						break;
				case (Abilities.Revive):
						DisableHealthBoost ();
						break;
				}
				
				enabled = false;
		}

		/// <summary>
		/// There is no per-frame work here; every timed effect is driven by Invoke instead.
		/// </summary>
		public override void OnUpdate ()
		{
				return;
		}

		#region Activators
			
		//Shield

    public void Shield ()
    {
				// Shows the player's SHIELD child object, which UnShield hides again.
				Managers.Game.Player.transform.FindChild ("SHIELD").gameObject.SetActive (true);
				// Invoke looks the method up by name, so renaming TriggerUnShield breaks this 30 s
				// timer without a compile error.
				Invoke ("TriggerUnShield", 30);
				Managers.Audio.PlayActiveShieldSound ();
    }

    public void UnShield ()
    {
        // Cancels the pending 30 s timeout so an early removal is not followed by a second
        // teardown later.
        CancelInvoke ();
        Managers.Game.Player.transform.FindChild ("SHIELD").gameObject.SetActive (false);
				Managers.Audio.PlayDeactiveShieldSound ();
    }

    public void TriggerUnShield ()
    {
        // Routes the timeout through the ability manager rather than calling UnShield directly.
        Managers.Game.PlayerAbilities.DeactivateShield ();
    }

    //Multiplier

    public void EnableMultiplier ()
    {
        // Only the 15 s timeout and the sound live here; this class changes no score value for the
        // multiplier.
        Invoke ("TriggerDisableMultiplier", 15);
				Managers.Audio.PlayActiveMultiplierSound ();
    }

    public void DisableMultiplier ()
    {
        // Drops the pending timeout when the multiplier is removed early.
        CancelInvoke ();
				Managers.Audio.PlayDeactiveMultiplierSound ();
    }

    public void TriggerDisableMultiplier ()
    {
        Managers.Game.PlayerAbilities.DeactivateMultiplier ();
    }

    //Shapeshift

    public void Shapeshift ()
    {
				// Shapeshifting also restores the player's health before the model swap.
				Managers.Audio.PlayShapeshiftSound ();

				Managers.Game.RevivePlayerHealth();

        // Hides the normal model. UnShapeshift re-enables _MAIN_CHAR by the same name, so both
        // must match the player hierarchy.
        Managers.Game.Player.transform.FindChild ("_MAIN_CHAR").gameObject.SetActive (false);

				// Without a prefab from SetPrefab, it falls back to the next character in the
				// list, and the loaded prefab is then cached in the field.
				if (prefab == null) {
						prefab = GetDefaultCharacterShapeshiftPrefab();
				} 

				GameObject go = (GameObject)Instantiate (prefab);
				// UnShapeshift finds the spawned model by this exact name in order to destroy it.
				go.name = "_SHAPESHIFT";
				// The model is parented to the player at its local origin with the player's
				// rotation, so it follows the player.
				go.transform.parent = Managers.Game.Player.transform;
				go.transform.rotation = Managers.Game.Player.transform.rotation;
				go.transform.localPosition = Vector3.zero;
			
				SetShapeshiftSize(go);	
				// SetShapeshiftStats backs up the old stats before replacing them. The 20 s Invoke
				// below then hands the revert to the ability manager.
				SetShapeshiftStats ();
			
				Invoke ("TriggerUnShapeshift", 20);
    }
		
		public static GameObject GetDefaultCharacterShapeshiftPrefab()
		{ 
				// Picks the character after the saved one, wrapping to the first entry. For
				// example, with 5 items a saved id of 4 gives 5, which resets to 0.
				int characterModelId = Managers.Settings.LoadCharacterModelId() + 1;
				if (characterModelId >= Managers.Data.Characters.items.Count) {
						characterModelId = 0;
				}
			
				// clean_model is used as a Resources path; the as cast yields null if nothing is
				// found at that path or the asset is not a GameObject.
				string resPath = Managers.Data.Characters.items [characterModelId].clean_model;
				return Resources.Load (resPath) as GameObject;
		}
		
		public static GameObject GetDolphinShapeshiftPrefab()
		{ 
				// MUST MATCH: Managers.Settings.LoadCharacterModelId() ID FROM CHARACTER_LIST.xml
				const int characterModelId = 3;
				string resPath = Managers.Data.Characters.items [characterModelId].clean_model;
				return Resources.Load (resPath) as GameObject;
		}
		
		public static GameObject GetSharkShapeshiftPrefab()
		{ 
				// MUST MATCH: Managers.Settings.LoadCharacterModelId() ID FROM CHARACTER_LIST.xml
				const int characterModelId = 4;
				string resPath = Managers.Data.Characters.items [characterModelId].clean_model;
				return Resources.Load (resPath) as GameObject;
		}
		
		public static GameObject GetPiranhaShapeshiftPrefab()
		{ 
				// MUST MATCH: Managers.Settings.LoadCharacterModelId() ID FROM CHARACTER_LIST.xml
				const int characterModelId = 2;
				string resPath = Managers.Data.Characters.items [characterModelId].clean_model;
				return Resources.Load (resPath) as GameObject;
		}
		
		private void SetShapeshiftStats ()
		{
				// The backup is taken from the current movement values on every call, so
				// RevertShapeshiftStats restores whatever was in place just before the latest
				// shapeshift.
				char_stats_bck = new float[3] {
						Managers.Game.PlayerMovement.walkSpeed,
						Managers.Game.PlayerMovement.runMultiplier,
						Managers.Game.PlayerMovement.rotateSpeed
				};

				float[] charSharkStats = new float[3] {
						255f, // walkSpeed
						1.3f, // runMultiplier
						60f // rotateSpeed
				};

				float[] charDolphinStats = new float[3] {
						400f, // walkSpeed
						1.2f, // runMultiplier
						95f // rotateSpeed
				};
				
				float[] charPiranhaStats = new float[3] {
						435f, // walkSpeed
						1.2f, // runMultiplier
						90f // rotateSpeed
				};
				
				// OnActivate reaches this only for the three shapeshift types, and each of them
				// assigns char_stats in the switch below. Any other ability_type would leave it
				// null for the indexing that follows.
				float[] char_stats = null;
				
				switch (ability_type) {
				case (Abilities.Shapeshift_pirana):
						char_stats = charSharkStats;
						break;
				case (Abilities.Shapeshift_dolphin):
						char_stats = charDolphinStats;
						break;
				case (Abilities.Shapeshift_shark):
						char_stats = charPiranhaStats;
						break;
				}
				
				// Overwrites the shared PlayerMovement values in place; they stay changed until
				// RevertShapeshiftStats runs.
				Managers.Game.PlayerMovement.walkSpeed = char_stats [0];
				Managers.Game.PlayerMovement.runMultiplier = char_stats [1];	
				Managers.Game.PlayerMovement.rotateSpeed = char_stats [2];
		}
		
		private void RevertShapeshiftStats ()
		{
				// With no backup there is nothing to restore, so movement is left as it is.
				if (char_stats_bck == null) {
						return;
				}
			
				Managers.Game.PlayerMovement.walkSpeed = char_stats_bck [0];
				Managers.Game.PlayerMovement.runMultiplier = char_stats_bck [1];	
				Managers.Game.PlayerMovement.rotateSpeed = char_stats_bck [2];
		}
		
		private void SetShapeshiftSize (GameObject shapeshift_go)
		{
				float[] char_shark_sizes = new float[3] {
						1.8f, // length
						0.9f, // width
						1.3f // height
				};	
				
				float[] char_dolphin_sizes = new float[3] {
						1.8f, // length
						0.9f, // width
						1.25f // height
				};	

				float[] char_piranha_sizes = new float[3] {
						2f, // length
						0.8f, // width
						1.2f // height
				};		
				
				float[] char_hammerhead_sizes = new float[3] {
						1.85f, // length
						0.8f, // width
						1.1f // height
				};
			
				float[] char_narwhal_sizes = new float[3] {
						1.85f, // length
						0.65f, // width
						1.2f // height
				};
				
				// Rows are picked by the saved character model id, so that id has to be between 0
				// and 4.
				float[][] char_levels_sizes = new float[5][] {
						char_shark_sizes,
						char_dolphin_sizes,
						char_piranha_sizes,
						char_hammerhead_sizes,
						char_narwhal_sizes
				};
				
				Vector3 newScale = Vector3.one;
				
				// Stays 0 for any type that is not a shapeshift.
				int scaleIndex = 0;
				switch (ability_type) {
				case (Abilities.Shapeshift_pirana):
						scaleIndex = 0;
						break;
				case (Abilities.Shapeshift_dolphin):
						scaleIndex = 1;
						break;
				case (Abilities.Shapeshift_shark):
						scaleIndex = 2;
						break;
				}
				
				float[] main_char_size = char_levels_sizes[Managers.Settings.LoadCharacterModelId()];
				
				// The ability type picks one entry in the row, and that entry becomes a uniform
				// scale. For example, model id 1 with Shapeshift_dolphin gives row {1.8, 0.9,
				// 1.25} and index 1, so the scale is (0.9, 0.9, 0.9).
				newScale = Vector3.one * main_char_size [scaleIndex];
				
				shapeshift_go.transform.localScale = newScale;
		}

		public void TriggerUnShapeshift ()
		{
				Managers.Game.PlayerAbilities.DeactivateShapeshifter ();
		}

		public void UnShapeshift () 
		{
				// Guarded by enabled, so this has to run before OnDeactivate clears that flag.
				if (!enabled) {
						return;
				}
			
				Managers.Audio.PlayUnshapeshiftSound ();
			
				// Stops the pending 20 s revert so a manual revert is not followed by another.
				CancelInvoke ();
				
				Transform shapeshift_t = Managers.Game.Player.transform.FindChild ("_SHAPESHIFT");
				// With no _SHAPESHIFT child it returns before showing _MAIN_CHAR or restoring
				// stats.
				if (shapeshift_t == null) {
						return;
				}
          
        DestroyObject (shapeshift_t.gameObject);
        Managers.Game.Player.transform.FindChild ("_MAIN_CHAR").gameObject.SetActive (true);
			
				// Restores the movement stats saved when the shapeshift started.
				RevertShapeshiftStats();
		}

		//MAGNET

		public void EnableMagnet ()
		{
				// Shows the player's MAGNET child for 30 s; DisableMagnet hides it again.
				Managers.Game.Player.transform.FindChild ("MAGNET").gameObject.SetActive (true);
				Invoke ("TriggerDisableMagnet", 30);
				Managers.Audio.PlayActiveMagnetSound ();
		}

		public void DisableMagnet ()
		{
				CancelInvoke ();
				Managers.Game.Player.transform.FindChild ("MAGNET").gameObject.SetActive (false);
				Managers.Audio.PlayDeactiveMagnetSound ();
		}

		public void TriggerDisableMagnet ()
		{
				Managers.Game.PlayerAbilities.DeactivateMagnet ();
		}

		//Booster

		public void EnableBooster ()
		{
				// Doubles boost speed through BOOST_MULTIPLIER for 15 s.
				Managers.Game.PlayerMovement.AdjustBoostSpeed (PlayerAbility.BOOST_MULTIPLIER);
				Invoke ("TriggerDisableBooster", 15);
				Managers.Audio.PlayBoostSound ();
		}

		public void DisableBooster (bool canAdjustSpeed_flag)
		{
				// The timer is cancelled even when the flag is false; only the speed reset and the
				// sound stop depend on it.
				CancelInvoke ();
				if (canAdjustSpeed_flag) {
						Managers.Game.PlayerMovement.AdjustBoostSpeed (PlayerAbility.NORMAL_MULTIPLIER);
						Managers.Audio.ForceStopBoostSound ();
				}
		}

		public void TriggerDisableBooster ()
		{
				Managers.Game.PlayerAbilities.DeactivateBooster ();
		}

		//Booster

		public void EnableManualBooster ()
		{
				// Same speed change and sound as EnableBooster but with no timer, so it lasts
				// until it is deactivated.
				Managers.Game.PlayerMovement.AdjustBoostSpeed (PlayerAbility.BOOST_MULTIPLIER);
				Managers.Audio.PlayBoostSound ();
		}

		public void DisableManualBooster (bool canAdjustSpeed_flag)
		{
				// With no timer of its own, there is nothing to cancel here.
				if (canAdjustSpeed_flag) {
						Managers.Game.PlayerMovement.AdjustBoostSpeed (PlayerAbility.NORMAL_MULTIPLIER);
						Managers.Audio.ForceStopBoostSound ();
				}
		}

		//HealthBoost
		
		public void EnableHealthBoost ()
		{
				// Revives health at once; the 2 s Invoke then asks the manager to deactivate the
				// revive.
				Managers.Game.RevivePlayerHealth ();
				Invoke ("TriggerDisableHealthBoost", 2f);
		}

		public void DisableHealthBoost ()
		{
				CancelInvoke ();
				// DisableHealthBoost also calls RevivePlayerHealth, so a revive restores health
				// twice: once on enable and once on removal.
				Managers.Game.RevivePlayerHealth ();
		}

		public void TriggerDisableHealthBoost ()
		{
			Managers.Game.PlayerAbilities.DeactivateRevive();
		}

		#endregion

}
