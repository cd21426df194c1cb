/*
 * Loads achievement definitions from XML data once, then applies each one's saved locked flag.
 * When asked, it unlocks at most one newly earned achievement and adds its gold and pearl reward
 * to the saved bank. Init runs only while achievementsList is null, so the constructor's call does
 * the load and later calls do nothing. SearchForNewAchievement walks the list in order and checks
 * each locked entry by its type against settings or game scores. It stops at the first match and
 * leaves that entry in newAchievement for the caller.
 */
using UnityEngine;
using System.Collections.Generic;

public class AchievementsManager
{
	/// <summary>
	/// Stays null until Init runs; once it is set, Init skips reloading.
	/// </summary>
	public List<Achievement> achievementsList;
	/// <summary>
	/// Holds the achievement unlocked by the latest search, or null if that search found none.
	/// </summary>
	public Achievement newAchievement;
	public AchievementsManager()
	{
		Init();
	}
	
	public void Init()
	{
		if (achievementsList == null)
		{
			// LoadXmlData fills its achievements list with one string map per achievement.
			LoadXmlData loadData = new LoadXmlData();
			loadData.GetAchievementsData();
			ProcessRawData(loadData.achievements);
			// Must follow ProcessRawData, since it walks the list built there.
			LoadProgressFromPlayerPrefs();
		}
	}

	/// <summary>
	/// Rebuilds the list in the same order as the raw maps. A missing text key leaves that field
	/// null, because TryGetValue sets its out value to the default on a miss, replacing the
	/// string.Empty start values.
	/// </summary>
	private void ProcessRawData(List<Dictionary<string, string>> raw_items)
	{
        achievementsList = new List<Achievement>();
		
		for (int i = 0; i < raw_items.Count; i++)
		{	
            string name = string.Empty;
            string description = string.Empty;
            int element_id;
            string gold_reward = string.Empty;
            string pearl_reward = string.Empty;
            string img_path = string.Empty; 

            raw_items[i].TryGetValue("name", out name);

            raw_items[i].TryGetValue("description", out description);

            string id;
            raw_items[i].TryGetValue("element_id", out id);
            
            raw_items[i].TryGetValue("gold_reward", out gold_reward);

            raw_items[i].TryGetValue("pearl_reward", out pearl_reward);

            raw_items[i].TryGetValue("img_path", out img_path);

            // int.Parse throws when element_id is missing (null) or not numeric, which aborts the
            // whole load, so every entry needs a numeric id.
            element_id = int.Parse(id);

            // convert string to enum
            string type_str;
            // The type, amount and skill fields are optional: an absent or empty value keeps None,
            // 0 or None. A value of "3" is parsed and cast to BankStatus.
            Achievement.Types _type = Achievement.Types.None;
            if (raw_items[i].TryGetValue("type", out type_str))
            {
                if(type_str != null && type_str != string.Empty){
                    _type = (Achievement.Types) int.Parse(type_str);
                }
            }

            string required_amount_str;
            int _required_amount = 0;
            if (raw_items[i].TryGetValue("required_amount", out required_amount_str))
            {
                if (required_amount_str != null && required_amount_str != string.Empty){
                    _required_amount = int.Parse(required_amount_str);
                }
            }
            
            string required_skill_str;
            PlayerAbility.Abilities _required_skill = PlayerAbility.Abilities.None;
            if (raw_items[i].TryGetValue("required_skill", out required_skill_str))
            {
                if (required_skill_str != null && required_skill_str != string.Empty)
                {
                    _required_skill = (PlayerAbility.Abilities) int.Parse(required_skill_str);
                }
            }
              
            Achievement item = new Achievement(name, description, element_id, gold_reward, pearl_reward, img_path, _type, _required_amount, _required_skill);
            achievementsList.Add(item);
		}
	}
    
	// loaded last
    private void LoadProgressFromPlayerPrefs()
	{
		for (int i=0; i < achievementsList.Count; i++)
		{
            // Runs after ProcessRawData, so saved status overwrites the locked = true default. Read
            // by element id, the key the unlock is saved under.
            achievementsList[i].locked = Managers.Settings.LoadAchievementLockedStatus(achievementsList[i].element_id);
        }
	}

    /// <summary>
    /// Called only after an unlock, keyed by element id, the same key LoadProgressFromPlayerPrefs
    /// reads.
    /// </summary>
    private void SaveProgressToPlayerPrefs(int id)
	{
        Managers.Settings.SaveAchievementLockedStatus(id);
    }
	
	public void SearchForNewAchievement()
	{
		// Cleared first so a search that finds nothing leaves null for the caller.
		newAchievement = null;		
        // Loads on first use; on later calls Init returns at once.
        Init(); // load data
		
		if(achievementsList == null){
			return;
		}
		
		
		// search for new achievements
		for(int i = 0; i < achievementsList.Count; i++)
		{
			if(achievementsList[i].locked){
                if(CheckNewAchievementConditions(i)){
					newAchievement = achievementsList[i];
					// Unlocked and saved before the payout, so the locked check skips this entry
					// in every later search.
					achievementsList[i].locked = false;
					SaveProgressToPlayerPrefs(achievementsList[i].element_id);
					
					// give reward
					int gold_reward_amount = Utils.StringToInt(newAchievement.gold_reward);
					int pearl_reward_amount = Utils.StringToInt(newAchievement.pearl_reward);
					
					int final_gold_amount = Managers.Settings.LoadBankStatus_Gold() + gold_reward_amount;
					int final_pearl_amount = Managers.Settings.LoadBankStatus_Pearls() + pearl_reward_amount;
                            
					Managers.Settings.SaveBankStatus_Gold(final_gold_amount);
					Managers.Settings.SaveBankStatus_Pearls(final_pearl_amount);
					
					// Ends the search at the first unlock, so each call grants at most one
					// achievement; others already earned are found by later calls.
					break;
				}
			}
		}		
	}
	
	/// <summary>
	/// Relocks in memory only and writes nothing through Managers.Settings. A later Init does not
	/// reload, because the list still exists.
	/// </summary>
	public void ClearSettings()
	{
		newAchievement = null;
		
		if(achievementsList == null){
			return;
		}
		
		for(int i = 0; i < achievementsList.Count; i++)
		{
			achievementsList[i].locked = true;
		}
	}

    /// <summary>
    /// None, NoDamage and UpgradeMaxOut have no case, so they reach the default branch, log a
    /// warning, and are never met.
    /// </summary>
    private bool CheckNewAchievementConditions(int index)
	{
        Achievement item = achievementsList[index];
		bool meetCondition = false;
		
		switch (item.type)
		{
			case Achievement.Types.PlayCount:
				meetCondition = CheckNewAchievementConditions_PlayCount(item);
				break;
			case Achievement.Types.CoinCollect:
				meetCondition = CheckNewAchievementConditions_CoinCollect(item);
				break;
			case Achievement.Types.BankStatus:
				meetCondition = CheckNewAchievementConditions_BankStatus(item);
				break;
			case Achievement.Types.PurchaseCount:
				meetCondition = CheckNewAchievementConditions_PurchaseCount(item);
				break;
			case Achievement.Types.Progress:
				meetCondition = CheckNewAchievementConditions_Progress(item);
				break;
            case Achievement.Types.JumpOutOfWater:
                meetCondition = CheckNewAchievementConditions_JumpOutOfWater(item);
                break;
            default:
				Debug.LogWarning("AchievementManager - Achievement condition missing! " + item.type);
				meetCondition = false;
				break;
		}
		
		return meetCondition;
		
	}

    // add conditions
	private bool CheckNewAchievementConditions_PlayCount(Achievement item)
	{
		// Each threshold check uses >=, so reaching required_amount exactly counts; a
		// required_amount of 0 is met by any count that is not negative.
		bool has_condition = false;
		int user_current_amount = Managers.Settings.LoadPlayCount();
		
		if(user_current_amount >= item.required_amount){
			has_condition = true;
		}
		
		return has_condition;
	}
	private bool CheckNewAchievementConditions_CoinCollect(Achievement item)
	{
		bool has_condition = false;
		int user_current_amount = 0;
		
		// required_skill picks which coin score to compare. For a skill outside these five
		// branches the amount stays 0, so only a required_amount of 0 or less is met.
		if(item.required_skill == PlayerAbility.Abilities.None)
		{
			user_current_amount = Managers.Game.GetScore_Coins();
		}
        else if(item.required_skill == PlayerAbility.Abilities.Boost)
		{
			user_current_amount = Managers.Game.GetScore_CoinsUsingBoost();
		}
        else if(item.required_skill == PlayerAbility.Abilities.Shield)
		{
			user_current_amount = Managers.Game.GetScore_CoinsUsingShield();
		}
        else if(item.required_skill == PlayerAbility.Abilities.Magnet)
		{
			user_current_amount = Managers.Game.GetScore_CoinsUsingMagnet();
		}
        else if(item.required_skill == PlayerAbility.Abilities.Multiplier)
		{
			user_current_amount = Managers.Game.GetScore_CoinsUsingMultiplier();
		}
		
		if(user_current_amount >= item.required_amount){
			has_condition = true;
		}
		
		return has_condition;
	}
	
	private bool CheckNewAchievementConditions_BankStatus(Achievement item)
	{
		bool has_condition = false;
		// Only the saved gold balance counts; pearls are not compared.
		int user_current_amount = Managers.Settings.LoadBankStatus_Gold();
		
		if(user_current_amount >= item.required_amount){
			has_condition = true;
		}
		
		return has_condition;
	}
	
	private bool CheckNewAchievementConditions_PurchaseCount(Achievement item)
	{
		bool has_condition = false;
		int user_current_amount = Managers.Settings.LoadPurchaseCount();
		
		if(user_current_amount >= item.required_amount){
			has_condition = true;
		}
		
		return has_condition;
	}
	
	private bool CheckNewAchievementConditions_Progress(Achievement item)
	{
		bool has_condition = false;
		int user_current_amount = Managers.Settings.LoadWorldProgressIndex();
		
		if(user_current_amount >= item.required_amount){
			has_condition = true;
		}
		
		return has_condition;
	}

    private bool CheckNewAchievementConditions_JumpOutOfWater(Achievement item)
    {
        bool has_condition = false;
        // The -1 start value is replaced before use. The int required_amount is widened to float
        // for the comparison.
        float user_current_amount = -1;

        user_current_amount = Managers.Game.GetJumpOutOfWaterMaxDistanceCovered();

        if (user_current_amount >= item.required_amount)
        {
            has_condition = true;
        }

        return has_condition;
    }
}
