using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Keeps each stage's results in the leaderboard cache of PlayerPrefsManager (no server): a saved
/// score (a new record, as GoalScreen saves only those) joins its stage's results and is kept as
/// the stage's best, and a place is that of the stage's best score among its results.
/// </summary>
public class LeaderboardManager : MonoBehaviour
{
	// Results read from the cache, per "world_stage", sorted from the highest score down.
	private Dictionary<string, List<int>> stageResults = new Dictionary<string, List<int>>();
	
	public void Init()
	{
		stageResults.Clear();
	}
	
	public void ClearSettings()
	{
		stageResults.Clear();
	}
	
	public void SaveStageScore(int world, int stage, int score)
	{
		List<int> results = GetStageResults(world, stage);
		results.Add(score);
		results.Sort((a, b) => b.CompareTo(a));
		
		string[] values = new string[results.Count];
		for (int i = 0; i < results.Count; i++)
		{
			values[i] = results[i].ToString();
		}
		Managers.Settings.SaveLeaderboard_LevelResults(world, stage, string.Join(",", values));
		Managers.Settings.SaveLeaderboard_LevelScore(world, stage, score);
	}
	
	/// <summary>
	/// 0-based place of the stage's best score among its results; -1 when the stage has none.
	/// </summary>
	public int FindLeaderboardPosition(int world, int stage)
	{
		List<int> results = GetStageResults(world, stage);
		
		if (results.Count == 0)
		{
			return -1;
		}
		
		return results.IndexOf(Managers.Settings.LoadLeaderboard_LevelScore(world, stage));
	}
	
	public int GetStageScore(int world, int stage)
	{
		return Managers.Settings.LoadLeaderboard_LevelScore(world, stage);
	}
	
	private List<int> GetStageResults(int world, int stage)
	{
		string key = world + "_" + stage;
		List<int> results;
		
		if (!stageResults.TryGetValue(key, out results))
		{
			results = new List<int>();
			string cached = Managers.Settings.LoadLeaderboard_LevelResults(world, stage);
			
			if (cached != string.Empty)
			{
				foreach (string value in cached.Split(','))
				{
					results.Add(int.Parse(value));
				}
			}
			stageResults[key] = results;
		}
		
		return results;
	}
}
