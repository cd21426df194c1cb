/*
 * Rates the current level in stars and checks for a new record. The constructor reads the star
 * thresholds from the current stage and the saved high score for the level. Both checks use the
 * same score: the game score plus twice the whole seconds left.
 */
using UnityEngine;

public class RankSystem
{
	
	const int COIN_VALUE = 25;
	const float HEALTH_VALUE = 0.01f;
	const float ENERGY_VALUE = 0.01f;
	const float DISTANCE_VALUE = 0.01f;	
	
	public int level_index;
	
	public int _1star_minScore;//used for default mode
	public int _2star_minScore;//used for default mode
	public int _3star_minScore;//used for default mode
	
	private int curr_highscore = Managers.Settings.LoadCurrentLevelScore();
	
	public RankSystem(){
		
		StageData stage = Managers.Data.Stages.GetCurrentStage();
		_1star_minScore = stage._1star_rating;
		_2star_minScore = stage._2star_rating;
		_3star_minScore = stage._3star_rating;
		
		curr_highscore = Managers.Settings.LoadCurrentLevelScore();
	}
	public int GetLevelRank()
	{   
        int returnRating = 0;
		
		// Example: a score of 900 with 30.7 seconds left gives 900 + 30 * 2 = 960. Comparisons are
		// strict, so a score equal to a threshold does not reach that rank.
		int score = Managers.Game.GetScore_Value() + (int)Managers.Game.GetTimeLeft() * 2;


        if (score > _3star_minScore)
            returnRating = 3;
        else if (score > _2star_minScore)
            returnRating = 2;
        else if (score > _1star_minScore)
            returnRating = 1;
	
	
        return returnRating;
		
    }
	
	public bool IsNewScoreRecord(){
		int score = Managers.Game.GetScore_Value() + (int)Managers.Game.GetTimeLeft() * 2;
		if(score > curr_highscore)
			return true;
		return false;
	}
	
	
	
}
