/*
 * Creates the game-data managers once in Start: characters, stages, achievements and shop items
 * come from their constructors, while the leaderboard and in-app managers are components on this
 * GameObject that are initialised in place. finished_loading turns true only after all of them
 * finish, so readers can poll it before using the properties, which stay null until Start runs.
 */
using UnityEngine;

public class DataManager : MonoBehaviour 
{
	public bool finished_loading = false;
	
	private CharactersManager characters;
	public CharactersManager Characters { get { return characters; } }
	
	private StagesManager stages;
	public StagesManager Stages { get { return stages; } }
		
	private AchievementsManager achievements;
	public AchievementsManager Achievements { get { return achievements; } }

	private ShopItemsManager shopItems;
	public ShopItemsManager ShopItems { get { return shopItems; } }
	
	private LeaderboardManager leaderboard;
	public LeaderboardManager Leaderboard { get { return leaderboard; } }
	
	private InAppsManager inapps = null;
	
	public InAppsManager InApps { get {	return inapps; } }
	
	// Use this for initialization
	void Start () 
	{
		finished_loading = false;
		
		characters = new CharactersManager();
		stages = new StagesManager();
		achievements = new AchievementsManager();
		shopItems = new ShopItemsManager();
		
		leaderboard = gameObject.GetComponent<LeaderboardManager>();
		leaderboard.Init();
		
		inapps = gameObject.GetComponent<InAppsManager>();
		inapps.Init();

		finished_loading = true;
	}
}
