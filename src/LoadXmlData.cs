/*
 * Reads four XML resource files into lists of string dictionaries, one dictionary per record
 * element. Each Get…Data method loads its TextAsset into GameAsset, parses it, finds every record
 * element by tag, and copies the inner text of each recognised child element under a key equal to
 * the child's name. All values stay strings, so callers convert numbers and flags themselves. The
 * loaders do not depend on each other and can run in any order; they share only GameAsset and the
 * obj scratch field.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

public class LoadXmlData {
	
	public TextAsset GameAsset;
	/// <summary>
	/// Each entry maps child element names to their text; a key is absent when that record lacks
	/// the child, so check with ContainsKey or TryGetValue before indexing.
	/// </summary>
	public List<Dictionary<string, string>> game_characters = new List<Dictionary<string, string>>();
	public List<Dictionary<string, string>> game_stages = new List<Dictionary<string, string>>();
	public List<Dictionary<string, string>> shop_items = new List<Dictionary<string, string>>();
	public List<Dictionary<string, string>> achievements = new List<Dictionary<string, string>>();
	
	/// <summary>
	/// Scratch dictionary for the record being built; after a loader returns it still points at the
	/// last record added.
	/// </summary>
	Dictionary<string, string> obj;
	
	public void GetGameCharactersData() 
	{	
		// The path is relative to a Resources folder and has no extension; if the asset is missing
		// or not a TextAsset, the as cast gives null and reading .text below throws
		// NullReferenceException.
		GameAsset = Resources.Load("XML/GameCharacterProfiles") as TextAsset;
		
		XmlDocument xmlDoc = new XmlDocument();
		// A null resolver stops the parser from fetching external DTDs or entities named in the
		// file.
		xmlDoc.XmlResolver = null;
		// Malformed XML makes LoadXml throw XmlException before any record is added.
		xmlDoc.LoadXml(GameAsset.text);
		// GetElementsByTagName matches character elements at any depth, in document order, so
		// nested ones would also become entries.
		XmlNodeList charList = xmlDoc.GetElementsByTagName("character");

		foreach (XmlNode charInfo in charList)
		{
			XmlNodeList characteristics = charInfo.ChildNodes;
			
			// A fresh dictionary per record; reusing one would make every list entry the same
			// object.
			obj = new Dictionary<string, string>();
			
			// Only element children with a listed name are stored; whitespace text nodes, comments
			// and unknown tags fall through. InnerText joins the text of all descendants. A
			// repeated child, such as two name elements, makes Add throw ArgumentException,
			// leaving earlier records in the list.
			foreach (XmlNode charIndi in characteristics)
			{
				if(charIndi.Name =="element_id"){
					obj.Add("element_id", charIndi.InnerText);
				} else if ( charIndi.Name =="name"){
					obj.Add("name", charIndi.InnerText);
				} else if (charIndi.Name =="quote"){
					obj.Add("quote", charIndi.InnerText);
				} else if (charIndi.Name =="stamina"){
					obj.Add("stamina", charIndi.InnerText);
				} else if(charIndi.Name =="health"){
					obj.Add("health", charIndi.InnerText);
				} else if(charIndi.Name =="power"){
					obj.Add("power", charIndi.InnerText);
				} else if(charIndi.Name =="agility"){
					obj.Add("agility", charIndi.InnerText);
				} else if(charIndi.Name =="awareness"){
					obj.Add("awareness", charIndi.InnerText);
				} else if(charIndi.Name =="stealth"){
					obj.Add("stealth", charIndi.InnerText);
				} else if(charIndi.Name =="clean_model"){
					obj.Add("clean_model", charIndi.InnerText);
				} else if(charIndi.Name =="player_model"){
					obj.Add("player_model", charIndi.InnerText);
				} else if(charIndi.Name =="enemy_model"){
					obj.Add("enemy_model", charIndi.InnerText);
				} else if(charIndi.Name =="locked"){
					obj.Add("locked", charIndi.InnerText);
				}
			}
			// Appends without clearing, so a second call lists every character twice.
			game_characters.Add(obj);
		}
	}
	
	public void GetGameStagesData() 
	{	
		// Always reloads and overwrites GameAsset, as every loader does.
		GameAsset = Resources.Load("XML/StagesProfiles") as TextAsset;
		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.XmlResolver = null;
		xmlDoc.LoadXml(GameAsset.text);
		XmlNodeList stageList = xmlDoc.GetElementsByTagName("stage");
		
		foreach (XmlNode stageInfo in stageList)
		{
			XmlNodeList stageDetails = stageInfo.ChildNodes;
			
			obj = new Dictionary<string, string>();
			
			foreach (XmlNode stageIndi in stageDetails)
			{
				if(stageIndi.Name =="name"){
					obj.Add("name", stageIndi.InnerText);
				} else if(stageIndi.Name =="quote"){
					obj.Add("quote", stageIndi.InnerText);
				} else if(stageIndi.Name =="group_id"){
					obj.Add("group_id", stageIndi.InnerText);
				} else if(stageIndi.Name =="element_id"){
					obj.Add("element_id", stageIndi.InnerText);
				} else if(stageIndi.Name =="location"){
					obj.Add("location", stageIndi.InnerText);
				} else if(stageIndi.Name =="locked"){
					obj.Add("locked", stageIndi.InnerText);
				} else if(stageIndi.Name =="_1star_rating"){
					obj.Add("_1star_rating", stageIndi.InnerText);
				} else if(stageIndi.Name =="_2star_rating"){
					obj.Add("_2star_rating", stageIndi.InnerText);
				} else if(stageIndi.Name =="_3star_rating"){
					obj.Add("_3star_rating", stageIndi.InnerText);
				} else if(stageIndi.Name =="name_path"){
					obj.Add("name_path", stageIndi.InnerText);
				} else if(stageIndi.Name =="quote_path"){
					obj.Add("quote_path", stageIndi.InnerText);
				}
			}
			
			// Appends like the character loader; repeated calls duplicate stages.
			game_stages.Add(obj);
		}
	}
	
	public void GetShopItemsData() 
	{	
		GameAsset = Resources.Load("XML/ShopItems") as TextAsset;
		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.XmlResolver = null;
		xmlDoc.LoadXml(GameAsset.text);
		XmlNodeList itemList = xmlDoc.GetElementsByTagName("item");
		
		foreach (XmlNode itemInfo in itemList)
		{
			XmlNodeList itemDetails = itemInfo.ChildNodes;
			
			obj = new Dictionary<string, string>();
			
			foreach (XmlNode itemIndi in itemDetails)
			{
				if(itemIndi.Name =="name"){
					obj.Add("name", itemIndi.InnerText);
				} else if(itemIndi.Name =="description"){
					obj.Add("description", itemIndi.InnerText);
				} else if(itemIndi.Name =="group_id"){
					obj.Add("group_id", itemIndi.InnerText);
				} else if(itemIndi.Name =="element_id"){
					obj.Add("element_id", itemIndi.InnerText);
				} else if(itemIndi.Name =="required_level"){
					obj.Add("required_level", itemIndi.InnerText);
				} else if(itemIndi.Name =="locked"){
					obj.Add("locked", itemIndi.InnerText);
				} else if(itemIndi.Name =="highlight"){
					obj.Add("highlight", itemIndi.InnerText);
				} else if(itemIndi.Name =="highlight_text"){
					obj.Add("highlight_text", itemIndi.InnerText);
				} else if(itemIndi.Name =="money_cost"){
					obj.Add("money_cost", itemIndi.InnerText);
				} else if(itemIndi.Name =="gold_cost"){
					obj.Add("gold_cost", itemIndi.InnerText);
				} else if(itemIndi.Name =="pearl_cost"){
					obj.Add("pearl_cost", itemIndi.InnerText);
				} else if(itemIndi.Name =="url"){
					obj.Add("url", itemIndi.InnerText);
				} else if(itemIndi.Name =="in_app_code"){
					obj.Add("in_app_code", itemIndi.InnerText);
				} else if(itemIndi.Name =="highlight_type"){
					obj.Add("highlight_type", itemIndi.InnerText);
				} else if(itemIndi.Name =="img_path"){
					obj.Add("img_path", itemIndi.InnerText);
				} else if(itemIndi.Name =="type"){
					obj.Add("type", itemIndi.InnerText);
				} else if(itemIndi.Name =="amount"){
					obj.Add("amount", itemIndi.InnerText);
				}
			}
			
			// Appends; repeated calls duplicate shop items.
			shop_items.Add(obj);
		}
	}

	public void GetAchievementsData() 
	{	
		// Unlike the other loaders, this one starts from a new list, so repeated calls replace
		// rather than append; code still holding the old list keeps the old entries.
		achievements = new List<Dictionary<string, string>>();
		GameAsset = Resources.Load("XML/Achievements") as TextAsset;
		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.XmlResolver = null;
		xmlDoc.LoadXml(GameAsset.text);
		// Uses the same item tag as the shop loader but reads a different file, so the two sets
		// never mix.
		XmlNodeList itemList = xmlDoc.GetElementsByTagName("item");
		
		foreach (XmlNode itemInfo in itemList)
		{
			XmlNodeList itemDetails = itemInfo.ChildNodes;
			
			obj = new Dictionary<string, string>();
			
			foreach (XmlNode itemIndi in itemDetails)
			{
				if(itemIndi.Name =="name") {
					obj.Add("name", itemIndi.InnerText);
				} else if(itemIndi.Name =="description") {
					obj.Add("description", itemIndi.InnerText);
				} else if(itemIndi.Name =="element_id") {
					obj.Add("element_id", itemIndi.InnerText);
				} else if(itemIndi.Name =="gold_reward") {
					obj.Add("gold_reward", itemIndi.InnerText);
				} else if(itemIndi.Name =="pearl_reward") {
					obj.Add("pearl_reward", itemIndi.InnerText);
				} else if(itemIndi.Name =="img_path") {
					obj.Add("img_path", itemIndi.InnerText);
				} else if(itemIndi.Name =="type") {
					obj.Add("type", itemIndi.InnerText);
				} else if(itemIndi.Name =="required_amount") {
					obj.Add("required_amount", itemIndi.InnerText);
				} else if(itemIndi.Name =="required_skill") {
					obj.Add("required_skill", itemIndi.InnerText);
				}
			}
			
			achievements.Add(obj);
		}
	}
	
}
