using System.Collections.Generic;
using UnityEngine;

// This class manages all the items sold in the shop
public class ShopItemsManager
{
	// HELP comments:

	// Shop Group Items
	// Group 0 => Abilities (purchased for this level)
	// Group 1 => Consumable (purchased for all the levels till they are consumed, always in inventory)
	// Group 2 => Costume Characters (permanently unlocked)
	// Group 3 => Coins (all the variants in the same group)

	// To keep track of items in the shop
	public List<ShopItem>[] shop_items;

	// Constructor function
	public ShopItemsManager ()
	{
		Init();
	}

	public void Init ()
	{
		// Loading runs only while shop_items is null, so a second Init neither rereads the xml nor
		// reloads stock from saved data.
		if (shop_items == null) {
			LoadXmlData data = new LoadXmlData ();

			// Load the shop data from xml file
			data.GetShopItemsData ();

			// Process raw data from xml file and save it in the required structure
			ProcessRawData (data.shop_items);

			// Load all player data
			LoadAllProgressFromPlayerPrefs ();
		}
	}

	// Fill each ShopItem object with the corresponding data info from the xml file
	private void ProcessRawData (List<Dictionary<string,string>> raw_shop_items)
	{
		// Number of different groups
		shop_items = new List<ShopItem>[ 6 ];

		// Initialize list for each shop group
		for (int i = 0; i < shop_items.Length; i++) {
			// Every group gets an empty list, even one with no items in the xml. group_id from the
			// xml indexes this array, so it must be 0 to 5.
			shop_items [i] = new List<ShopItem> ();
		}

		// Process data from xml
		for (int i = 0; i < raw_shop_items.Count; i++) {

			// Init values
			string name = string.Empty;
			string description = string.Empty;
			int group_id = 0;
			int element_id = 0;
			string required_level_str = string.Empty;
			int required_level = 0;
			bool locked = true;
			string highlight_str = string.Empty;
			bool highlight = false;
			string highlight_text = string.Empty;
			string group_id_str = string.Empty;
			string element_id_str = string.Empty;
			string locked_str = string.Empty;
			string money_cost_str = string.Empty;
			string gold_cost_str = string.Empty;
			string pearl_cost_str = string.Empty;
			string url = string.Empty;
			string in_app_code = string.Empty;
			string highlight_type_str = string.Empty;
			int highlight_type = -1;
			string img_path = string.Empty;
			string type_str = string.Empty;
			int type_int = -1;
			ShopItem.ShopItemTypes type = ShopItem.ShopItemTypes.Other;
			string amount_str = string.Empty;
			int amount = 1;

			// TryGetValue sets the out variable to null when a key is missing, replacing the
			// defaults above, so name or description can end up null.
			raw_shop_items[i].TryGetValue ("name", out name);
			raw_shop_items[i].TryGetValue ("description", out description);
			raw_shop_items[i].TryGetValue ("group_id", out group_id_str);
			raw_shop_items[i].TryGetValue ("element_id", out element_id_str);
			raw_shop_items[i].TryGetValue ("required_level", out required_level_str);
			// Allow empty level field
			if (required_level_str != null && required_level_str != string.Empty) {
				// Required level, highlight, highlight type, type and amount may be missing or
				// empty and then keep their defaults (0, false, -1, Other, 1).
				required_level = int.Parse (required_level_str);
			}
			raw_shop_items[i].TryGetValue ("locked", out locked_str);
			// group_id, element_id and locked are required: Parse throws on a missing or malformed
			// value and stops loading the rest.
			group_id = int.Parse (group_id_str);
			element_id = int.Parse (element_id_str);
			locked = bool.Parse (locked_str);
			raw_shop_items[i].TryGetValue ("highlight", out highlight_str);
			if (highlight_str != null && highlight_str != string.Empty) {
				highlight = bool.Parse (highlight_str);
			}
			raw_shop_items[i].TryGetValue ("highlight_text", out highlight_text);
			raw_shop_items[i].TryGetValue ("money_cost", out money_cost_str);
			raw_shop_items[i].TryGetValue ("gold_cost", out gold_cost_str);
			raw_shop_items[i].TryGetValue ("pearl_cost", out pearl_cost_str);
			raw_shop_items[i].TryGetValue ("url", out url);
			raw_shop_items[i].TryGetValue ("in_app_code", out in_app_code);
			raw_shop_items[i].TryGetValue ("highlight_type", out highlight_type_str);
			if (highlight_type_str != null && highlight_type_str != string.Empty) {
				highlight_type = int.Parse (highlight_type_str);
			}
			raw_shop_items[i].TryGetValue ("img_path", out img_path);
			raw_shop_items[i].TryGetValue ("type", out type_str);
			if (type_str != null && type_str != string.Empty) {
				type_int = int.Parse (type_str);
				// The number is cast straight to the enum, with no check that it names a defined
				// member.
				type = (ShopItem.ShopItemTypes) type_int;
			}
			raw_shop_items[i].TryGetValue ("amount", out amount_str);
			// Allow empty amount field
			if (amount_str != null && amount_str != string.Empty) {
				amount = int.Parse (amount_str);
			}
	
			ShopItem new_shop_item = new ShopItem (name, description, group_id, element_id, required_level, locked, highlight, highlight_text,
				money_cost_str, gold_cost_str, pearl_cost_str, url, in_app_code, highlight_type, img_path, type, amount);

			// Save the new item in the corresponding group
			shop_items [group_id].Add (new_shop_item);
		}
	}

	// Reset the stock of all the items of all the shop groups
	public void ResetStock ()
	{
		for (int i = 0; i < shop_items.Length; i++) {
			
			for (int j = 0; j < shop_items[i].Count; j++) {
					// This clears stock in memory only; saved values stay until the next save of
					// each item.
					shop_items [i] [j].stock = 0;
			}
		}
	}

	// Loads all the player progress like bought items, unlocked characters...
	private void LoadAllProgressFromPlayerPrefs ()
	{
		// Iterate over all the shop items
		for (int i = 0; i < shop_items.Length; i++) {
			for (int j = 0; j < shop_items[i].Count; j++) {
				// The key is group and element joined by an underscore; group 1 element 3 gives
				// "1_3". Saving uses the same format.
				shop_items [i] [j].stock = Managers.Settings.LoadPlayerShopItemStock (string.Empty +
											shop_items [i] [j].group_id + "_" + shop_items [i] [j].element_id);
			}
		}
	}

	// Makes the purchase of the passed item. It goes from interior shop
	public void MakePurchase (int itemGroupId, int itemElementId, int itemGoldCost, int itemPearlCost)
	{
		// Pay the item
		Managers.Settings.SaveBankStatus_Gold (Managers.Settings.LoadBankStatus_Gold () - itemGoldCost);
		// Costs are subtracted without a balance check, so the caller must check funds first.
		Managers.Settings.SaveBankStatus_Pearls (Managers.Settings.LoadBankStatus_Pearls () - itemPearlCost);

		// Update inventory depending on group
		// Group: Abilities and consumables
		if (itemGroupId < 2)
		{
			// Groups 0 and 1 add stock, group 2 unlocks a character, and any other group only pays
			// and counts the purchase.
			AddStockToPlayerPrefs (itemGroupId, itemElementId);
		}
		// Group: Costumeable characters
		else if (itemGroupId == 2)
		{
			UnlockItemToPlayerPrefs (itemGroupId, itemElementId);
		}

		// The purchase is counted for every group, including those that add nothing above.
		Managers.Settings.SavePurchaseCount ();
	}

	// Gives the reward of the passed item type, only once
	public void CheckAndGiveReward (ShopItem.ShopItemTypes type, int itemGoldCost, int itemPearlCost)
	{
		// Reward already given
		if (Managers.Settings.LoadShopReward (type) == 1) {
			// The flag is stored per type, so a second item with the same type gives nothing.
			return;
		}

		Managers.Settings.SaveBankStatus_Gold (Managers.Settings.LoadBankStatus_Gold () + itemGoldCost);
		Managers.Settings.SaveBankStatus_Pearls (Managers.Settings.LoadBankStatus_Pearls () + itemPearlCost);

		// The flag is saved only after both payouts.
		Managers.Settings.SaveShopReward (type);
	}

	// Unlocks the corresponding item to PlayerPrefs
	private void UnlockItemToPlayerPrefs (int group_id, int element_id)
	{
		// We keep the url as the character index for comodity
		int characterIndex = int.Parse(shop_items[group_id][element_id].url);
		// Character items keep the character index in url, which must parse as an int.
		Managers.Settings.UnlockCharacter(characterIndex);
	}

	// Adds item to stock and save changes to PlayerPrefs
	private void AddStockToPlayerPrefs (int group_id, int element_id)
	{
		// element_id is the list index; with stock 2 and amount 3, stock becomes 5.
		shop_items[group_id][element_id].stock += shop_items[group_id][element_id].amount;
		Managers.Settings.SavePlayerShopItemStock (string.Empty + group_id + "_" + element_id, shop_items[group_id][element_id].stock);
	}

	// Adds an item from gameplay to stock
	public void AddItemCollectedToStock (ShopItem.ShopItemTypes type)
	{
		// Iterate and save it as stock in the shop item
		for (int i = 0; i < shop_items.Length; i++) {
			for (int j = 0; j < shop_items[i].Count; j++) {
				if (shop_items [i] [j].type == type) {
					// Only the first item of that type, in group order, gets the stock.
					AddStockToPlayerPrefs (shop_items[i][j].group_id, shop_items[i][j].element_id);
					return;
				}
			}
		}
	}

	// Makes the spending/consuming of the passed item
	public void SpendStockItem (int group_id, int element_id)
	{
		// Save progress when spending it
		shop_items [group_id] [element_id].stock--;
		// Save progress when loosing it as well
		Managers.Settings.SavePlayerShopItemStock (string.Empty + group_id + "_" + element_id, shop_items [group_id] [element_id].stock);
	}

	// Returns a shop item giving a certain id as a search param
	private ShopItem FindShopItemById (int id)
	{
		// Iterate over the shop items and find passed id
		for (int i = 0; i < shop_items.Length; i++) {
			for (int j = 0; j < shop_items[i].Count; j++) {
				// Only element_id is compared, so an id repeated across groups returns the item in
				// the lowest group.
				if (shop_items [i] [j].element_id == id) {
					return shop_items [i] [j];
				}
			}
		}
		return null;
	}

	// Give the corresponding reward for the shop item that has been bought
	public void GiveByInAppCode (string code, int amount)
	{
		ShopItem itemPurchased = FindShopItemByInAppCode (code);

		// Give back gold/pearls
		int goldObtained = amount * Utils.StringToInt(itemPurchased.gold_cost);
		// Each unit pays the item's own values; amount 2 with gold_cost "500" gives 1000 gold. The
		// code must belong to a group 3 item, since the result is used unchecked.
		int pearlsObtained = amount * Utils.StringToInt(itemPurchased.pearl_cost);

		Managers.Settings.SaveBankStatus_Gold (Managers.Settings.LoadBankStatus_Gold () + goldObtained);
		Managers.Settings.SaveBankStatus_Pearls (Managers.Settings.LoadBankStatus_Pearls () + pearlsObtained);

		Managers.Settings.SavePurchaseCount ();
	}

	// Returns a shop item giving a certain code as a search param
	private ShopItem FindShopItemByInAppCode (string code)
	{
		// Iterate over the shop items and find passed code
		for (int j = 0; j < shop_items[3].Count; j++) {
			// Only group 3, the coins group, is searched.
			if (shop_items [3] [j].in_app_code == code) {
				return shop_items [3] [j];
			}
		}
		return null;
	}

	// Returns only those items with stock to use in game
	public List<ShopItem> FindShopItemWithStock ()
	{
		List<ShopItem> itemsInUseWithStock = new List<ShopItem> ();

		// First group to check is the abilities group
		for (int j = 0; j < shop_items[0].Count; j++) {
			// Only abilities are returned; group 1 consumables with stock are left out.
			if (shop_items [0] [j].stock > 0) {
				// Add to list of items in use that have got some stock
				itemsInUseWithStock.Add (shop_items [0] [j]);
			}
		}

		return itemsInUseWithStock;
	}

	// Returns all shop items for abilities
	public List<ShopItem> FindAllShopItemsAbilities ()
	{
		List<ShopItem> itemsInUse = new List<ShopItem> ();
		
		// First group to check is the abilities group
		for (int j = 0; j < shop_items[0].Count; j++) {
			itemsInUse.Add (shop_items [0] [j]);
		}
		
		return itemsInUse;
	}

	// Gold cost lookup by type is not supported, always returns -1
	public int GetItemGoldCost (ShopItem.ShopItemTypes type)
	{
		// The type argument is ignored.
		return -1;
	}
}
