/*
 * Persists player progress, settings, currency, unlocks, leaderboard backups and purchase flags as
 * PlayerPrefs entries. Each entry sits under a fixed key, or under a key built from a prefix plus
 * a world, stage, item, type or id. Booleans are stored as 0 or 1 ints and read back by comparing
 * against a single value, with a default chosen per key for the never-saved case. Next to the
 * stored furthest-unlocked world and stage, two in-memory indexes track the level being played;
 * they start at -1, are filled lazily from the stored progress, and feed the per-level score and
 * rank keys. ClearSettings wipes every key but carries the tap points across the wipe.
 */
using UnityEngine;

public class PlayerPrefsManager : MonoBehaviour
{
	/// <summary>
	/// LoadGameVersion returns 0 until SaveGameVersion has stored VERSION_NUMBER under this key.
	/// </summary>
	public const string VERSION_KEY_NAME 					= "ver";
	public const float VERSION_NUMBER 						= 1.1f;

	private const string PLAY_COUNT							= "PLAY COUNT";
	private const string PURCHASE_COUNT						= "PURCHASE COUNT";

	private const string CHARACTER_MODEL_ID					= "Model ID";

	private const string WORLD_PROGRESS_INDEX				= "World Index";
	private const string STAGE_PROGRESS_INDEX				= "Stage Index";
	private const string PLAYER_SCORE_PREFIX				= "Player Score";

	private const string PLAYER_BANK_GOLD_PREFIX			= "Player Bank - Gold";
	private const string PLAYER_BANK_PEARLS_PREFIX			= "Player Bank - Pearls";

	private const string PLAYER_SHOPITEM_STOCK_PREFIX		= "Player Shop Item Stock";

	/// <summary>
	/// Combined as prefix + " - " + world + "_" + stage, so world 2, stage 5 gives "Level Score -
	/// 2_5"; ranks use the same pattern.
	/// </summary>
	private const string LEVEL_SCORE_PREFIX					= "Level Score";		// per level high score
	private const string LEVEL_RANK_PREFIX					= "Level Rank";			// per level rank

	private const string PLAYER_NAME						= "Player Name";

	private const string UNLOCKED_ITEM						= "Unlocked Item";
	private const string UNLOCKED_CHAR						= "Unlocked Character";
	private const string UNLOCKED_ACHIEVEMENT				= "Unlocked Achievement";

	private const string SETTINGS_AUDIO_VOLUME				= "SETTINGS - Audio Volume";
	private const string SETTINGS_AUDIO_MUSIC_ENABLED		= "SETTINGS - Audio Music";
	private const string SETTINGS_AUDIO_SFX_ENABLED			= "SETTINGS - Audio SFX";
	private const string SETTINGS_GRAPHICS_QUALITY			= "SETTINGS - Graphics Quality";
	private const string SETTINGS_CONTROL					= "SETTINGS - Control";
	private const string SETTINGS_CONTROL_INVERT			= "SETTINGS - InvertControl";
	private const string SETTINGS_LANGUAGE					= "SETTINGS - Language";

	private const string LEADERBOARD_GLOBAL_SYNC_PENDING	= "LEADERBOARD - GLOBAL SYNC";
	/// <summary>
	/// The trailing space separates the prefix from the appended indexes, so world 1, stage 3 gives
	/// "LEADERBOARD - LEVEL SYNC 1_3"; the stage score and stage results keys below are built the
	/// same way.
	/// </summary>
	private const string LEADERBOARD_LEVEL_SYNC_PENDING		= "LEADERBOARD - LEVEL SYNC ";

	private const string LEADERBOARD_SCORE_OVERALL			= "LEADERBOARD - SCORE - OVERALL";
	private const string LEADERBOARD_SCORE_STAGE			= "LEADERBOARD - SCORE - STAGE ";
	private const string LEADERBOARD_SCORE_STAGE_RESULTS	= "LEADERBOARD - RESULTS - STAGE ";
	private const string LEADERBOARD_SCORE_GLOBAL_RESULTS	= "LEADERBOARD - RESULTS - GLOBAL";

	/// <summary>
	/// Suffixed with "_" and the name of a ShopItemTypes value, giving one flag per item type.
	/// </summary>
	private const string SHOP_REWARD						= "SHOP_REWARD_TYPE";

	private const string NO_ADS								= "NO-ADS";
	private const string TAP_POINTS							= "TAP_POINTS";


	/// <summary>
	/// Set when SaveStageProgressIndex or SaveWorldProgressIndex moves the stored progress forward;
	/// ProgressAnimationFlag reports it once and clears it.
	/// </summary>
	private bool progress_animation_flag					= false;


	/// <summary>
	/// -1 means not yet known, and LoadCurrentWorldIndex and LoadCurrentStageIndex then read the
	/// stored progress in its place. These indexes live in memory only and are what the level score
	/// and rank keys are built from.
	/// </summary>
	private int current_world_index 						= -1;
	private int current_stage_index 						= -1;

	public void ClearSettings()
	{
		/*
			need to preserve a few things across trial plays
			1. tap points
		*/
		int tap_points = Managers.Settings.LoadTapPoints();

		// DeleteAll removes every PlayerPrefs key, so the tap points read just above are lost
		// unless they are written back at the end.
		PlayerPrefs.DeleteAll();

		Managers.Data.Achievements.ClearSettings();
		Managers.Data.Leaderboard.ClearSettings();
		Managers.Data.ShopItems.ResetStock();

		// make sure the level indexes reset
		current_world_index = -1;
		current_stage_index = -1;
		// Cleared so a progress animation pending from before the wipe is not reported afterwards.
		progress_animation_flag = false;

		// restore values
		Managers.Settings.SaveTapPoints(tap_points);
	}

	/*--------------------------------------------------------------------------------
									PLAY COUNT
	--------------------------------------------------------------------------------*/
	public int LoadPlayCount()
	{
		return PlayerPrefs.GetInt(PLAY_COUNT, 0);
	}

	public void SavePlayCount()
	{
		// Read, add one, write back: each call raises the stored count by one, starting from 0
		// when nothing is saved.
		PlayerPrefs.SetInt(PLAY_COUNT, LoadPlayCount() + 1);
	}

	/*--------------------------------------------------------------------------------
									PURCHASE
	--------------------------------------------------------------------------------*/
	public int LoadPurchaseCount()
	{
		return PlayerPrefs.GetInt(PURCHASE_COUNT, 0);
	}

	public void SavePurchaseCount()
	{
		// Same read-add-write pattern as the play count, on its own key.
		PlayerPrefs.SetInt(PURCHASE_COUNT, LoadPurchaseCount() + 1);
	}

	/*--------------------------------------------------------------------------------
									Shop Rewards
	--------------------------------------------------------------------------------*/
	public int LoadShopReward(ShopItem.ShopItemTypes type)
	{
		// Returns 1 once SaveShopReward has run for this type and 0 otherwise; the key is
		// "SHOP_REWARD_TYPE_" followed by the enum name.
		return PlayerPrefs.GetInt(SHOP_REWARD + "_" + type, 0);
	}

	public void SaveShopReward(ShopItem.ShopItemTypes type)
	{
		PlayerPrefs.SetInt(SHOP_REWARD + "_" + type, 1);
	}

	public bool isAdsBlocked()
	{
		// Only a stored 1 counts as blocked; a missing key defaults to 0 and reads as not blocked.
		if (PlayerPrefs.GetInt(NO_ADS, 0) == 1)
		{
			return true;
		}

		return false;
	}

	public void SaveNoAds(bool purchased)
	{
		if (purchased)
		{
			PlayerPrefs.SetInt(NO_ADS, 1);
		}
		else
		{
			// false is essentially equivalent to 0
			PlayerPrefs.SetInt(NO_ADS, 0);
		}
	}

	public int LoadTapPoints()
	{
		return PlayerPrefs.GetInt(TAP_POINTS, 0);
	}

	public void SaveTapPoints(int val)
	{
		// Overwrites the stored total rather than adding to it.
		PlayerPrefs.SetInt(TAP_POINTS, val);
	}

	/*
	 * track level advancement in player prefs
	 */
	public void SaveCurrentStageIndex(int index)
	{
		// Only updates the in-memory index; nothing is written to PlayerPrefs here, and the stored
		// progress changes only through SaveStageProgressIndex.
		current_stage_index = index;
	}
	
	public int LoadCurrentStageIndex()
	{
		// -1 is the unset marker, so the first read adopts the furthest unlocked stage as the
		// current one; later reads return the cached value until something sets it.
		if (current_stage_index == -1)
		{
			current_stage_index = LoadStageProgressIndex();
		}

		return current_stage_index;
	}

	public void SaveCurrentWorldIndex(int index)
	{
		current_world_index = index;
	}
	
	public int LoadCurrentWorldIndex()
	{
		if (current_world_index == -1)
		{
			current_world_index = LoadWorldProgressIndex();
		}
		
		return current_world_index;
	}

	public void AdvanceCurrentLevel()
	{
		// The in-memory stage moves up by one and ValidateIndex_StageChanged rolls it into the
		// next world once it passes that world's stage count.
		current_stage_index++;  // we assume the game will only ever advance one at a time
		ValidateIndex_StageChanged();
	}

	/// <summary>
	/// Keeps the in-memory pair inside the stage table, wrapping in both directions. Example with 3
	/// worlds where world 2 has 10 stages: stage 10 of world 2 becomes stage 0 of world 3, which
	/// wraps to world 0. Going below stage 0 of world 0 moves to the last world, 2, and its last
	/// stage, 9.
	/// </summary>
	private void ValidateIndex_StageChanged()
	{
		int num_stages 		= Managers.Data.Stages.GetWorldStageCount(current_world_index);
		int num_worlds		= Managers.Data.Stages.GetWorldCount();

		if (current_stage_index >= num_stages)
		{
			current_stage_index = 0;
			current_world_index++;
			
			if (current_world_index >= num_worlds)
			{
				current_world_index = 0;
			}

			num_stages = Managers.Data.Stages.GetWorldStageCount(current_world_index);
		}
		else if (current_stage_index < 0)
		{
			current_world_index--;
			
			if (current_world_index < 0)
			{
				current_world_index = num_worlds-1;
			}
			
			num_stages = Managers.Data.Stages.GetWorldStageCount(current_world_index);
			current_stage_index = num_stages-1;
		}
	}


	public bool IsLastLevel()
	{
		// Compares the in-memory indexes, so this is true only while the level being played is the
		// last stage of the last world, e.g. stage 9 of world 2 when there are 3 worlds and world
		// 2 has 10 stages.
		int num_stages 		= Managers.Data.Stages.GetWorldStageCount(current_world_index);
		int num_worlds		= Managers.Data.Stages.GetWorldCount();

		if (current_stage_index == num_stages-1 && current_world_index == num_worlds-1)
		{
			return true;
		}

		return false;
	}

	public void SaveStageProgressIndex()
	{
		// There is nothing to unlock after the final level.
		if (IsLastLevel() == true)
		{
			return;
		}

		// Progress moves only when the level just beaten is the furthest unlocked one; replaying
		// an earlier level leaves the stored indexes as they are.
		if (current_world_index == LoadWorldProgressIndex() && current_stage_index == LoadStageProgressIndex())
		{
			// find which level we need to unlock next
			int new_world_index = current_world_index;
			int new_stage_index = current_stage_index+1;

			// Past the end of this world the next unlock is stage 0 of the next world. Example:
			// world 0 has 5 stages and progress is 0/4; beating 0/4 gives stage 5, which is out of
			// range, so world progress becomes 1 and stage progress 0.
			if (new_stage_index >= Managers.Data.Stages.GetWorldStageCount(current_world_index))
			{
				new_world_index++;

				if (new_world_index >= Managers.Data.Stages.GetWorldCount())
				{
					// last level beaten
					return;
				}

				new_stage_index = 0;

				// save the world progress
				SaveWorldProgressIndex();
			}

			// Written after any world change above, so the stored stage always belongs to the
			// stored world.
			PlayerPrefs.SetInt(STAGE_PROGRESS_INDEX, new_stage_index);
			progress_animation_flag = true;
		}
	}

	private void SaveWorldProgressIndex()
	{
		// Writes world + 1 only while the current world equals the stored one, so each call moves
		// the stored world forward by exactly one or leaves it alone.
		if (current_world_index == LoadWorldProgressIndex())
		{
			PlayerPrefs.SetInt(WORLD_PROGRESS_INDEX, current_world_index+1);
			progress_animation_flag = true;
		}
	}

	public int LoadStageProgressIndex()
	{
		// Missing keys default to 0, so a fresh store has world 0, stage 0 unlocked.
		return PlayerPrefs.GetInt(STAGE_PROGRESS_INDEX, 0);
	}

	public int LoadWorldProgressIndex()
	{
		return PlayerPrefs.GetInt(WORLD_PROGRESS_INDEX, 0);
	}
	
	/// <summary>
	/// Read-and-clear: returns true once per progress change, then false until another change sets
	/// the flag again.
	/// </summary>
	public bool ProgressAnimationFlag()
	{
		if (progress_animation_flag == true)
		{
			progress_animation_flag = false;
			return true;
		}
		
		return false;
	}

	/// <summary>
	/// A stage is open if its world is below the stored world, or if it is in the stored world at
	/// or below the stored stage. With progress 1/3: 0/9 is open, 2/0 locked, 1/3 open and 1/4
	/// locked.
	/// </summary>
	public bool IsStageLocked(int _worldIndex, int _stageIndex)
	{
		int unlockedWorldIndex = LoadWorldProgressIndex();
		int unlockedStageIndex = LoadStageProgressIndex();


		if (_worldIndex < unlockedWorldIndex)
		{
			return false;
		}

		if (_worldIndex > unlockedWorldIndex)
		{
			return true;
		}

		if (_stageIndex <= unlockedStageIndex)
		{
			return false;
		}
		
		return true;
	}

	/*
	 * LEVEL RANK save/load
	 */
	
	public void SetLevelRank(int value)
	{
		// The key uses the in-memory world and stage, so the rank lands on the level being played,
		// e.g. "Level Rank - 1_4".
		PlayerPrefs.SetInt(LEVEL_RANK_PREFIX + " - " + current_world_index + "_" + current_stage_index, value);
	}

	/// <summary>
	/// Only the stage is a parameter; the world part comes from the in-memory current world.
	/// Returns -1 when no rank has been saved for that level.
	/// </summary>
	public int LoadLevelRank(int index)
	{
		return PlayerPrefs.GetInt(LEVEL_RANK_PREFIX + " - " + current_world_index + "_" + index, -1);
	}

	/*
	 * LEVEL SCORES save/load
	 */

	public void SetLevelScore(int value)
	{
		// Keyed on the in-memory world and stage, like SetLevelRank.
		PlayerPrefs.SetInt(LEVEL_SCORE_PREFIX + " - " + current_world_index + "_" + current_stage_index, value);
	}

	/// <summary>
	/// 0 when the level being played has no saved score.
	/// </summary>
	public int LoadCurrentLevelScore()
	{
		return PlayerPrefs.GetInt(LEVEL_SCORE_PREFIX + " - " + current_world_index + "_" + current_stage_index, 0);
	}

	/// <summary>
	/// The stage is given and the world is taken from the in-memory current index; the overload
	/// below takes both.
	/// </summary>
	public int LoadLevelScore(int index)
	{
		return PlayerPrefs.GetInt(LEVEL_SCORE_PREFIX + " - " + current_world_index + "_" + index, 0);
	}
	
	public int LoadLevelScore(int w_index, int s_index)
	{
		return PlayerPrefs.GetInt(LEVEL_SCORE_PREFIX + " - " + w_index + "_" + s_index, 0);
	}



	/*
	 * LEADERBOARDS
	 * - backup scores that failed to update
	 */
	public bool LoadLeaderboard_GlobalSyncPending()
	{
		// Only a stored 1 counts as pending; a missing key reads as false.
		if (PlayerPrefs.GetInt(LEADERBOARD_GLOBAL_SYNC_PENDING, 0) == 1)
		{
			return true;
		}
		
		return false;
	}

	public void SetLeaderboard_GlobalSyncPending(bool flag)
	{
		if (flag == true)
		{
			PlayerPrefs.SetInt(LEADERBOARD_GLOBAL_SYNC_PENDING, 1);
		}
		else
		{
			PlayerPrefs.SetInt(LEADERBOARD_GLOBAL_SYNC_PENDING, 0);
		}
	}

	/// <summary>
	/// One pending flag per world/stage pair, set and cleared by SetLeaderboard_LevelSyncPending.
	/// </summary>
	public bool LoadLeaderboard_LevelSyncPending(int world_index, int stage_index)
	{
		if (PlayerPrefs.GetInt(LEADERBOARD_LEVEL_SYNC_PENDING + world_index + "_" + stage_index, 0) == 1)
		{
			return true;
		}
		
		return false;
	}

	public void SetLeaderboard_LevelSyncPending(int world_index, int stage_index, bool flag)
	{
		if (flag == true)
		{
			PlayerPrefs.SetInt(LEADERBOARD_LEVEL_SYNC_PENDING + world_index + "_" + stage_index, 1);
		}
		else
		{
			PlayerPrefs.SetInt(LEADERBOARD_LEVEL_SYNC_PENDING + world_index + "_" + stage_index, 0);
		}
	}

	public int LoadLeaderboard_LevelScore(int world_index, int stage_index)
	{
		return PlayerPrefs.GetInt(LEADERBOARD_SCORE_STAGE + world_index + "_" + stage_index, 0);
	}

	public int LoadLeaderboard_OverallScore()
	{
		return PlayerPrefs.GetInt(LEADERBOARD_SCORE_OVERALL, 0);
	}

	public void SaveLeaderboard_LevelScore(int world_index, int s_index, int value)
	{
		PlayerPrefs.SetInt(LEADERBOARD_SCORE_STAGE + world_index + "_" + s_index, value);
	}

	public void SaveLeaderboard_OverallScore(int value)
	{
		PlayerPrefs.SetInt(LEADERBOARD_SCORE_OVERALL, value);
	}


	public string LoadLeaderboard_LevelResults(int w_index, int s_index)
	{
		// Empty string when no results have been saved for that level.
		return PlayerPrefs.GetString(LEADERBOARD_SCORE_STAGE_RESULTS + w_index + "_" + s_index, string.Empty);
	}

	public void SaveLeaderboard_LevelResults(int w_index, int s_index, string value)
	{
		PlayerPrefs.SetString(LEADERBOARD_SCORE_STAGE_RESULTS + w_index + "_" + s_index, value);
	}

	public string LoadLeaderboard_GlobalResults()
	{
		return PlayerPrefs.GetString(LEADERBOARD_SCORE_GLOBAL_RESULTS, string.Empty);
	}
	
	public void SaveLeaderboard_GlobalResults(string value)
	{
		PlayerPrefs.SetString(LEADERBOARD_SCORE_GLOBAL_RESULTS, value);
	}

	/*
	 * CHARACTER MODEL TYPE
	 */
	
	public void SaveCharacterModelId(int index)
	{
		PlayerPrefs.SetInt(CHARACTER_MODEL_ID, index);
	}

	public int LoadCharacterModelId()
	{
		return PlayerPrefs.GetInt(CHARACTER_MODEL_ID, 0);
	}


	/*
	 * PLAYER-NAME
	 */
	
	public void SaveName(string name)
	{
		PlayerPrefs.SetString(PLAYER_NAME, name);
	}
	
	public string LoadName()
	{
		// Returns "Bubbles1" until a name is saved.
		return PlayerPrefs.GetString(PLAYER_NAME, "Bubbles1");
	}



	/*--------------------------------------------------------------------------------
									UNLOCKS SYSTEM
	--------------------------------------------------------------------------------*/

	// powerups
	public void Unlock(string name)
	{
		// Item unlocks are keyed by name as "Unlocked Item - " plus the name. Lock writes 0 rather
		// than deleting the key, and IsLocked reads a 0 the same as a missing key.
		PlayerPrefs.SetInt(UNLOCKED_ITEM + " - " + name, 1);
	}

	public void Lock(string name)
	{
		PlayerPrefs.SetInt(UNLOCKED_ITEM + " - " + name, 0);		
	}

	public bool IsLocked(string name)
	{
		// A missing key and a stored 0 both read as locked.
		if (PlayerPrefs.GetInt(UNLOCKED_ITEM + " - " + name, 0) == 0)
		{
			return true;
		}

		return false;
	}

	// character

	public bool IsCharacterLocked(int id)
	{
		// Characters read as locked until UnlockCharacter stores 1 for the id.
		if (PlayerPrefs.GetInt(UNLOCKED_CHAR + " - " + id, 0) == 0)
		{
			return true;
		}
		
		return false;
	}

	public void UnlockCharacter(int id)
	{
		PlayerPrefs.SetInt(UNLOCKED_CHAR + " - " + id, 1);
	}


	/*--------------------------------------------------------------------------------
									Achievements SYSTEM
	--------------------------------------------------------------------------------*/


	public bool LoadAchievementLockedStatus(int id)
	{
		// Returns true, meaning still locked, until SaveAchievementLockedStatus stores 1; that
		// save only ever unlocks.
		if (PlayerPrefs.GetInt(UNLOCKED_ACHIEVEMENT + " - " + id, 0) == 0)
		{
			return true;
		}

		return false;
	}

	public void SaveAchievementLockedStatus(int id)
	{
		PlayerPrefs.SetInt(UNLOCKED_ACHIEVEMENT + " - " + id, 1);
	}


	/*--------------------------------------------------------------------------------
									GAME VERSION NUMBER
	--------------------------------------------------------------------------------*/

	public void SaveGameVersion()
	{
		PlayerPrefs.SetFloat(VERSION_KEY_NAME, VERSION_NUMBER);
	}

	public float LoadGameVersion()
	{
		return PlayerPrefs.GetFloat(VERSION_KEY_NAME, 0f);
	}


	/*--------------------------------------------------------------------------------
									SETTINGS SAVE/LOAD
	--------------------------------------------------------------------------------*/

	public void SaveGameSettings_AudioVolume(float val)
	{
		PlayerPrefs.SetFloat(SETTINGS_AUDIO_VOLUME, val);
	}

	public float LoadGameSettings_AudioVolume()
	{
		// 0.5 when no volume has been saved.
		return PlayerPrefs.GetFloat(SETTINGS_AUDIO_VOLUME, 0.5f);
	}


	public void SaveGameSettings_IsMusicEnabled(bool val)
	{
		if (val)
		{
			PlayerPrefs.SetInt(SETTINGS_AUDIO_MUSIC_ENABLED, 1);
		}
		else
		{
			PlayerPrefs.SetInt(SETTINGS_AUDIO_MUSIC_ENABLED, 0);
		}
	}

	public bool LoadGameSettings_IsMusicEnabled()
	{
		// Defaults to 1, so music, and likewise SFX below, reads as enabled until turned off; only
		// a stored 1 reads as enabled.
		return (PlayerPrefs.GetInt(SETTINGS_AUDIO_MUSIC_ENABLED, 1) == 1) ? true : false;
	}


	public void SaveGameSettings_IsSFXEnabled(bool val)
	{
		if (val)
		{
			PlayerPrefs.SetInt(SETTINGS_AUDIO_SFX_ENABLED, 1);
		}
		else
		{
			PlayerPrefs.SetInt(SETTINGS_AUDIO_SFX_ENABLED, 0);	
		}
	}
	public bool LoadGameSettings_IsSFXEnabled()
	{
		return (PlayerPrefs.GetInt(SETTINGS_AUDIO_SFX_ENABLED, 1) == 1) ? true : false;
	}

	public void SaveGameSettings_GraphicsQuality(int val)
	{
		PlayerPrefs.SetInt(SETTINGS_GRAPHICS_QUALITY, val);
	}
	
	public int LoadGameSettings_GraphicsQuality()
	{
		return PlayerPrefs.GetInt(SETTINGS_GRAPHICS_QUALITY, 0);
	}

	public void SaveGameSettings_Control(int val)
	{
		PlayerPrefs.SetInt(SETTINGS_CONTROL, val);
	}

	public int LoadGameSettings_Control()
	{
		return PlayerPrefs.GetInt(SETTINGS_CONTROL, 0);
	}


	public void SaveGameSettings_ControlInvert(bool val)
	{
		if (val)
		{
			PlayerPrefs.SetInt(SETTINGS_CONTROL_INVERT, 1);
		}
		else
		{
			PlayerPrefs.SetInt(SETTINGS_CONTROL_INVERT, 0);
		}
	}
	public bool LoadGameSettings_ControlInvert()
	{
		// Defaults to 0, so controls read as not inverted until set.
		return (PlayerPrefs.GetInt(SETTINGS_CONTROL_INVERT, 0) == 1) ? true : false;
	}

	public void SaveLanguage(int val)
	{
		PlayerPrefs.SetInt(SETTINGS_LANGUAGE, val);
	}
	
	public int LoadLanguage()
	{
		return PlayerPrefs.GetInt(SETTINGS_LANGUAGE, 0);
	}



	/*--------------------------------------------------------------------------------
									BANK STATUS
	--------------------------------------------------------------------------------*/

	// Gold

	public void SaveBankStatus_Gold(int val)
	{
		// Stores the balance as given, overwriting the previous one, so callers pass the new
		// total.
		PlayerPrefs.SetInt(PLAYER_BANK_GOLD_PREFIX, val);	
	}

	public int LoadBankStatus_Gold()
	{
		return PlayerPrefs.GetInt(PLAYER_BANK_GOLD_PREFIX, 0);
	}

	// Pearls

	public void SaveBankStatus_Pearls(int val)
	{
		PlayerPrefs.SetInt(PLAYER_BANK_PEARLS_PREFIX, val);	
	}

	public int LoadBankStatus_Pearls()
	{
		return PlayerPrefs.GetInt(PLAYER_BANK_PEARLS_PREFIX, 0);
	}



	/*--------------------------------------------------------------------------------
									SHOP ITEM STOCK
	--------------------------------------------------------------------------------*/

	public void SavePlayerShopItemStock(string item, int val)
	{
		// One count per item name, built as "Player Shop Item Stock - " plus the name; reads 0
		// until saved.
		PlayerPrefs.SetInt(PLAYER_SHOPITEM_STOCK_PREFIX + " - " + item, val);	
	}

	public int LoadPlayerShopItemStock(string item)
	{
		return PlayerPrefs.GetInt(PLAYER_SHOPITEM_STOCK_PREFIX + " - " + item, 0);	
	}
	
}
