/*
 * Loads stage definitions from the XML loader's game_stages rows and groups them into worlds, a
 * list of stage lists indexed by group_id. As with characters, the constructor calls Init, which
 * loads only while items is null. The lookup methods index straight into the nested list, and the
 * current-world and current-stage helpers take their indices from saved settings, so out-of-range
 * values throw.
 */
using UnityEngine;
using System.Collections.Generic;

public class StageData
{
	public int group_id;
	public int element_id;
	
	public string name = string.Empty;
	public string name_path = string.Empty;
	public string quote = string.Empty;
	public string quote_path = string.Empty;
	public string location = string.Empty;
	
	public int _1star_rating;
	public int _2star_rating;
	public int _3star_rating;
	
	public bool locked = true;
	
	public StageData(int group_id, int element_id, string name, string name_path, string quote, string quote_path, string location, int _1star_rating, int _2star_rating, int _3star_rating, bool locked)
	{
		this.group_id = group_id;
		this.element_id = element_id;
		this.name = name;
		this.name_path = name_path;
		this.quote = quote;
		this.quote_path = quote_path;
		this.location = location;
		
		this._1star_rating = _1star_rating;
		this._2star_rating = _2star_rating;
		this._3star_rating = _3star_rating;
		
		this.locked = locked;
	}
}

public class StagesManager
{
	public List<List<StageData>> items;

	public StagesManager()
	{
		Init();
	}
	
	public void Init()
	{
		if (items == null) {
			LoadXmlData loader = new LoadXmlData();
			loader.GetGameStagesData();
			
			ProcessRawData(loader.game_stages);
			LoadProgressFromPlayerPrefs();
		}
	}
	
	/// <summary>
	/// Missing or empty fields keep their defaults: -1 for the ids, -100 for each star rating and
	/// true for locked. Text fields become null when their key is absent.
	/// </summary>
	void ProcessRawData(List<Dictionary<string, string> > raw_items)
	{
		items = new List<List<StageData>>();
		
		for (int i = 0; i < raw_items.Count; i++)
		{
			int group_id = -1;
			string temp_group_id = string.Empty;
			int element_id = -1;
			string temp_element_id = string.Empty;
			string name = string.Empty;
			string name_path = string.Empty;
			string quote = string.Empty;
			string quote_path = string.Empty;
			string location = string.Empty;
			int _1star_rating = -100;
			string temp_1Star = string.Empty;
			int _2star_rating = -100;
			string temp_2Star = string.Empty;
			int _3star_rating = -100;
			string temp_3Star = string.Empty;
			
			bool locked = true;
			string temp_locked = string.Empty;
			
			raw_items[i].TryGetValue("group_id", out temp_group_id);
			raw_items[i].TryGetValue("element_id", out temp_element_id);
			raw_items[i].TryGetValue("name", out name);
			raw_items[i].TryGetValue("name_path", out name_path);
			raw_items[i].TryGetValue("quote", out quote);
			raw_items[i].TryGetValue("quote_path", out quote_path);
			raw_items[i].TryGetValue("_1star_rating", out temp_1Star);
			raw_items[i].TryGetValue("_2star_rating", out temp_2Star);
			raw_items[i].TryGetValue("_3star_rating", out temp_3Star);
			raw_items[i].TryGetValue("location", out location);
			raw_items[i].TryGetValue("locked", out temp_locked);
			
			if (temp_locked != null && temp_locked != string.Empty)
			{
				locked = bool.Parse(temp_locked);
			}
			
			if (temp_group_id != null && temp_group_id != string.Empty)
			{
				group_id = int.Parse(temp_group_id);
			}
			
			if (temp_element_id != null && temp_element_id != string.Empty)
			{
				element_id = int.Parse(temp_element_id);
			}
			
			if (temp_1Star != null && temp_1Star != string.Empty)
			{
				_1star_rating = int.Parse(temp_1Star);
			}
			if (temp_2Star != null && temp_2Star != string.Empty)
			{
				_2star_rating = int.Parse(temp_2Star);
			}
			if (temp_3Star != null && temp_3Star != string.Empty)
			{
				_3star_rating = int.Parse(temp_3Star);
			}
			
			StageData st = new StageData(group_id, element_id, name, name_path, quote, quote_path, location,
				_1star_rating, _2star_rating, _3star_rating, locked);
			
			// Only one list is added per row, so rows must arrive grouped in order, with each new
			// group_id exactly one above the last. Example: ids 0,0,1,1 give two worlds of two
			// stages each, while a first row with id 2 adds one list and then items[2] throws, and
			// so does a missing id of -1.
			if (group_id >= items.Count) {
				items.Add(new List<StageData>());
			}
			
			// Stages keep row order within their world, so a stage's index in the inner list is
			// its load position and not its element_id.
			items[group_id].Add(st);
		}
	}
	
	void LoadProgressFromPlayerPrefs()
	{
		
	}
	
	void SaveProgressToPlayerPrefs(int id)
	{
	}
	
	public int GetWorldCount()
	{
		return items.Count;
	}
	
	public int GetWorldStageCount(int group_id)
	{
		return items[group_id].Count;
	}
	
	public int GetCurrentWorldStageCount()
	{
		int worldIndex = Managers.Settings.LoadCurrentWorldIndex();
		
		return GetWorldStageCount(worldIndex);
	}
	
	public List<StageData> GetAllStagesFromWorld(int group_id) {
		return items[group_id];
	}
	public List<StageData> GetAllStagesFromCurrentWorld() {
		int worldIndex = Managers.Settings.LoadCurrentWorldIndex();
		
		return GetAllStagesFromWorld(worldIndex);
	}
	
	public StageData GetCurrentStage()
	{
		int worldIndex = Managers.Settings.LoadCurrentWorldIndex();
		int stageIndex = Managers.Settings.LoadCurrentStageIndex();
		
		// Both saved indices are positions in the nested lists, so a stage index of 2 returns the
		// third stage loaded for that world.
		return items[worldIndex][stageIndex];
	}
}
