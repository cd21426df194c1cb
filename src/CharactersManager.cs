/*
 * Loads character definitions from the XML loader's game_characters rows into a list of
 * CharacterData and looks them up by element_id. The constructor calls Init, which reads and
 * parses only while the list is still null, so later Init calls leave existing data alone.
 * ProcessRawData turns each row of string fields into typed values and falls back to defaults when
 * a field is absent or empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharacterData
{
	public int element_id;
	
	public string name = string.Empty;
	public string quote = string.Empty;
	
	public int stamina;
	public int health;
	public int power;
	public int agility;
	public int awareness;
	public int stealth;
	
	public string clean_model = string.Empty;
	public string player_model = string.Empty;
	public string enemy_model = string.Empty;
	
	public bool locked = true;
	
	public CharacterData(int element_id, string name, string quote, 
		int stamina, int health, int power, int agility, int awareness, int stealth,
		string clean_model, string player_model, string enemy_model,
		bool locked)
	{
		this.element_id = element_id;
		this.name = name;
		this.quote = quote;
		
		this.stamina = stamina;
		this.health = health;
		this.power = power;
		this.agility = agility;
		this.awareness = awareness;
		this.stealth = stealth;
		
		this.clean_model = clean_model;
		this.player_model = player_model;
		this.enemy_model = enemy_model;
		
		this.locked = locked;
	}
}

public class CharactersManager
{
	public  List<CharacterData> items;

	public CharactersManager()
	{
		Init();
	}
	
	public void Init()
	{
		if (items == null) {
			LoadXmlData loader = new LoadXmlData();
			loader.GetGameCharactersData();
			
			ProcessRawData(loader.game_characters);
			LoadProgressFromPlayerPrefs();
		}
	}
	
	/// <summary>
	/// Rebuilds items from scratch, one CharacterData per row in row order. Numeric fields that are
	/// missing or empty stay -1 and locked stays true. Present values go through int.Parse or
	/// bool.Parse, which throw on text they cannot read and abort the whole load.
	/// </summary>
	void ProcessRawData(List<Dictionary<string, string> > raw_items)
	{
		items = new List<CharacterData>();
		
		for (int i = 0; i < raw_items.Count; i++)
		{
			int element_id = -1;
			string temp_element_id = string.Empty;
			string name = string.Empty;
			string quote = string.Empty;			
			int stamina = -1;
			string temp_stamina = string.Empty;
			int health = -1;
			string temp_health = string.Empty;
			int power = -1;
			string temp_power = string.Empty;
			int agility = -1;
			string temp_agility = string.Empty;
			int awareness = -1;
			string temp_awareness = string.Empty;
			int stealth = -1;
			string temp_stealth = string.Empty;
			
			string clean_model = string.Empty;
			string player_model = string.Empty;
			string enemy_model = string.Empty;
			
			bool locked = true;
			string temp_locked = string.Empty;
						
			// TryGetValue sets its out argument to null when the key is missing, so name, quote
			// and the model strings become null rather than empty; the temp_ strings are checked
			// for both cases before parsing.
			raw_items[i].TryGetValue("element_id", out temp_element_id);
			raw_items[i].TryGetValue("name", out name);
			raw_items[i].TryGetValue("quote", out quote);
			raw_items[i].TryGetValue("stamina", out temp_stamina);
			raw_items[i].TryGetValue("health", out temp_health);
			raw_items[i].TryGetValue("power", out temp_power);
			raw_items[i].TryGetValue("agility", out temp_agility);
			raw_items[i].TryGetValue("awareness", out temp_awareness);
			raw_items[i].TryGetValue("stealth", out temp_stealth);
			raw_items[i].TryGetValue("clean_model", out clean_model);
			raw_items[i].TryGetValue("player_model", out player_model);
			raw_items[i].TryGetValue("enemy_model", out enemy_model);
			raw_items[i].TryGetValue("locked", out temp_locked);
			
			// Example: a row with element_id "4", an empty stamina and no locked key gives
			// element_id 4, stamina -1 and locked true.
			if (temp_locked != null && temp_locked != string.Empty)
			{
				locked = bool.Parse(temp_locked);
			}
			
			if (temp_element_id != null && temp_element_id != string.Empty)
			{
				element_id = int.Parse(temp_element_id);
			}
			
			if (temp_stamina != null && temp_stamina != string.Empty)
			{
				stamina = int.Parse(temp_stamina);
			}
			if (temp_health != null && temp_health != string.Empty)
			{
				health = int.Parse(temp_health);
			}
			if (temp_power != null && temp_power != string.Empty)
			{
				power = int.Parse(temp_power);
			}
			if (temp_agility != null && temp_agility != string.Empty)
			{
				agility = int.Parse(temp_agility);
			}
			if (temp_awareness != null && temp_awareness != string.Empty)
			{
				awareness = int.Parse(temp_awareness);
			}
			if (temp_stealth != null && temp_stealth != string.Empty)
			{
				stealth = int.Parse(temp_stealth);
			}
			
			CharacterData ch = new CharacterData(element_id, name, quote,
				stamina, health, power, agility, awareness, stealth, 
					clean_model, player_model, enemy_model, locked);
			
			items.Add(ch);
		}
	}
	
	void LoadProgressFromPlayerPrefs()
	{

	}
	
	void SaveProgressToPlayerPrefs(int id)
	{
	}
	
	public CharacterData GetCharacterData(int id)
	{
		// Linear scan that returns the first match, so with duplicate ids the earlier row wins; an
		// unknown id gives null, which callers must check.
		for(int i = 0; i < items.Count; i++) {
			int element_id = items[i].element_id;
			if (element_id == id) {
				return items[i];
			}
		}
		
		return null;
	}
}
