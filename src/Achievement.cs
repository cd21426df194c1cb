/*
 * Holds one achievement's display text, reward strings and unlock rule, all set once through the
 * constructor. Rewards stay strings until the manager parses them, and locked starts true until
 * saved status replaces it.
 */
using UnityEngine;

public class Achievement 
{

	public string name = string.Empty;
	public string description = string.Empty;
	public int element_id;
	public string gold_reward = string.Empty;
	public string pearl_reward = string.Empty;
	public string img_path = string.Empty;
	
	/// <summary>
	/// The manager casts parsed integers to this enum, so stored data picks a rule by position:
	/// None is 0, PlayCount 1, and so on. Reordering members changes what old data means.
	/// </summary>
	public enum Types{
		None,
		PlayCount,
		CoinCollect,
		BankStatus,
		PurchaseCount,
		Progress,
		NoDamage,
		UpgradeMaxOut,
		JumpOutOfWater,
	};

	// special achievement attributes
	public Types type;
	public int required_amount;
	public PlayerAbility.Abilities required_skill;
	public bool locked = true;
	
	public Achievement(string name, string description, 
        int element_id, 
		string gold_reward, string pearl_reward, 
        string img_path,
        Types type, int required_amount, PlayerAbility.Abilities required_skill)
	{
        this.name = name;
        this.description = description;
        this.element_id = element_id;
        this.gold_reward = gold_reward;
        this.pearl_reward = pearl_reward;
        this.img_path = img_path;
        
        this.type = type;
        this.required_amount = required_amount;
        this.required_skill = required_skill;
    }
}
