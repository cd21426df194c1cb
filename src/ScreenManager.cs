/*
 * Switches between the game's menu and gameplay screens, each a component on the main camera's
 * "GUI" child, by deactivating the current one and activating the next. When a switch crosses
 * between the menu scene, the empty game scene and the credits scene, it loads a scene through
 * Managers.Level. Enter methods record the target in newScreenTransition, then either apply it at
 * once through EnableScreen or start a scene load; after a load, OnLevelWasLoaded calls
 * EnableScreen for scene indexes above 1 to apply the pending screen. Start finds the toolkits,
 * screen components and ads manager, restores settings, and waits for Managers.Data to finish
 * loading before loading the main menu scene.
 */
using UnityEngine;
using System.Collections;

public class ScreenManager : MonoBehaviour
{
	//==============================================================================
	// Toolkits for labels and buttons
	//==============================================================================

	public UIToolkit buttonsToolkit;
	public UIToolkit tutorialToolkit;
	public UIToolkit textToolkit;

	public UIText textType1;
	
	//==============================================================================
	// screen management ie - transitions between screens
	//==============================================================================
	private AdsScreenManager adsManager				= null;

	/// <summary>
	/// The numeric values are what SetScreen passes to the ads manager on each switch.
	/// </summary>
	public enum Screens
	{
		None 				= 0,
		MainMenu			= 1,
		Settings			= 2,
		Achievements		= 3,
		Leaderboard			= 4,
		Shop				= 5,
		CharacterSelection  = 6,
		StageSelection		= 7,
		Game				= 8,		// intended that the actual gameplay is executed in the main load screen
		Loading				= 9,
		AboutCredits		= 10,
		OutOfCoins			= 11
	}
	/// <summary>
	/// The screen to show when EnableScreen next runs, which can be after a scene load;
	/// currentScreen is the one now active, and None means no screen is active.
	/// </summary>
	public Screens newScreenTransition				= Screens.None;
	public Screens currentScreen					= Screens.None;
	
	private GameObject panelAppTitle				= null;
	private GameObject menu_scenario				= null;

	//==============================================================================
	// sub-menus
	//==============================================================================
	private MainMenuScreen mainMenuScreen					= null;
	private SettingsScreen settingsScreen					= null;
	private AchievementsScreen achievementsScreen			= null;
	private LeaderboardScreen leaderboardScreen				= null;
	private InGameShopScreen shopScreen						= null;
	private CharacterSelectionScreen charSelectionScreen	= null;
	private StageSelectionScreen stageSelectionScreen		= null;
	public GameScreenManager GameScreen						= null;
	private AboutCreditsScreen aboutCreditsScreen			= null;
	private OutOfCoinsScreen outOfCoinsScreen				= null;

	private GameObject guiGameObj							= null;

	// scene indexes in the unity console
	private string[] levelNames = new string[]{
		"MainMenu",			// handles main menu
		"EmptyScene",		// replaced with levels
		"CreditsScene",		// handles credits
		};



	/// <summary>
	/// Reference height that calcScaleToResolution divides the screen height by.
	/// </summary>
	private float referenceHeightForScaling					= 560f;
	private float referenceWidthForScaling					= 800f;
	public float scaleToResolution							= 1f;
	
	/*--------------------------------------------------------------------------------
										ADS
	--------------------------------------------------------------------------------*/
	public AdsScreenManager Advertisements
	{
		get
		{
			return adsManager;
		}
	}

	/*--------------------------------------------------------------------------------
										ACCESSORS
	--------------------------------------------------------------------------------*/
	public Screens Screen
	{
		get
		{
			return currentScreen;
		}
	}

	/*--------------------------------------------------------------------------------
									SCREEN MANAGEMENT
	--------------------------------------------------------------------------------*/

	public void SetScreen(Screens newScreen)
	{
		// The ads manager is told about every switch first, including a refresh of the same
		// screen.
		Managers.Screen.Advertisements.HandleScreenDisplay((int)newScreen);

		// deactivate current screen if needs be
		switch (currentScreen)
		{
		// Run the outgoing screen's OnDeactivate; Loading, None and unlisted values have nothing
		// to deactivate.
		case Screens.MainMenu:
			{
				mainMenuScreen.OnDeactivate();
			}
			break;
		case Screens.Settings:
			{
				settingsScreen.OnDeactivate();
			}
			break;
		case Screens.Achievements:
			{
				achievementsScreen.OnDeactivate();
			}
			break;
		case Screens.Leaderboard:
			{
				leaderboardScreen.OnDeactivate();
			}
			break;
		case Screens.Shop:
			{
				shopScreen.OnDeactivate();
			}
			break;
		case Screens.CharacterSelection:
			{
				charSelectionScreen.OnDeactivate();
			}
			break;
		case Screens.StageSelection:
			{
				stageSelectionScreen.OnDeactivate();
			}
			break;
		case Screens.Game:
			{
				GameScreen.OnDeactivate();
			}
			break;
		case Screens.AboutCredits:
			{
				aboutCreditsScreen.OnDeactivate();
			}
			break;
		case Screens.OutOfCoins:
			{
				outOfCoinsScreen.OnDeactivate();		
			}
			break;
		case Screens.Loading:
		case Screens.None:
		default:
			// just allow
			break;
		};

		// activate which ever screen should be active
		currentScreen = newScreen;
		
		// Menu screens show the menu scenery, the selection screens hide it, and Game,
		// AboutCredits and OutOfCoins leave it as it was; the title panel is shown only for
		// MainMenu. Because the old screen is deactivated first, passing the current screen
		// deactivates and then reactivates it, which is what RefreshCurrentScreen relies on.
		switch(currentScreen)
		{
		case Screens.MainMenu:
			{
				EnableMenuScenario(true);
				EnablePanelAppTitle();
				mainMenuScreen.OnActivate();
			}
			break;
		case Screens.Settings:
			{
				EnableMenuScenario(true);
				DisablePanelAppTitle();
				settingsScreen.OnActivate();
			}
			break;
		case Screens.Achievements:
			{
				EnableMenuScenario(true);
				DisablePanelAppTitle();
				achievementsScreen.OnActivate();
			}
			break;
		case Screens.Leaderboard:
			{
				EnableMenuScenario(true);
				DisablePanelAppTitle();
				// Leaderboard, Shop and OutOfCoins are activated through their
				// OnActivateFromMainMenu entry rather than OnActivate.
				leaderboardScreen.OnActivateFromMainMenu();
			}
			break;
		case Screens.Shop:
			{
				EnableMenuScenario(true);
				DisablePanelAppTitle();
				shopScreen.OnActivateFromMainMenu();
			}
			break;
		case Screens.CharacterSelection:
			{
				EnableMenuScenario(false);	
				charSelectionScreen.OnActivate();
			}
			break;
		case Screens.StageSelection:
			{
				EnableMenuScenario(false);	
				stageSelectionScreen.OnActivate();	
			}
			break;
		case Screens.Game:
			{
				GameScreen.OnActivate();
			}
			break;
		case Screens.AboutCredits:
			{
				aboutCreditsScreen.OnActivate();
			}
			break;
		case Screens.OutOfCoins:
			{
				outOfCoinsScreen.OnActivateFromMainMenu();
			}
			break;
		case Screens.Loading:
		case Screens.None:
		default:
			// don't do anything
			break;
		};
	}

	/// <summary>
	/// Same deactivation as SetScreen, but it leaves currentScreen as None. The next SetScreen then
	/// has nothing to deactivate, and EnableScreen falls back to the main menu if no transition is
	/// pending.
	/// </summary>
	public void DeactivateCurrentScreen()
	{
		// deactivate current screen if needs be
		switch (currentScreen)
		{
		case Screens.MainMenu:
			{
				mainMenuScreen.OnDeactivate();
			}
			break;
		case Screens.Settings:
			{
				settingsScreen.OnDeactivate();
			}
			break;
		case Screens.Achievements:
			{
				achievementsScreen.OnDeactivate();
			}
			break;
		case Screens.Leaderboard:
			{
				leaderboardScreen.OnDeactivate();
			}
			break;
		case Screens.Shop:
			{
				shopScreen.OnDeactivate();
			}
			break;
		case Screens.CharacterSelection:
			{
				charSelectionScreen.OnDeactivate();
			}
			break;
		case Screens.StageSelection:
			{
				stageSelectionScreen.OnDeactivate();
			}
			break;
		case Screens.Game:
			{
				GameScreen.OnDeactivate();
			}
			break;
		case Screens.AboutCredits:
			{
				aboutCreditsScreen.OnDeactivate();
			}
			break;
		case Screens.OutOfCoins:
			{
				outOfCoinsScreen.OnDeactivate();		
			}
			break;
		case Screens.Loading:
		case Screens.None:
		default:
			// just allow
			break;
		};
		
		currentScreen = Screens.None;
	}

	public void RefreshCurrentScreen()
	{
		SetScreen(currentScreen);
	}

	private void DisablePanelAppTitle()
	{
		// The tagged panel is looked up only here and then cached; EnablePanelAppTitle does no
		// lookup of its own, so it shows the panel only after this method has found it.
		if (panelAppTitle == null)
		{
			panelAppTitle = GameObject.FindGameObjectWithTag("PanelAppTitle");
		}
		
		if (panelAppTitle != null)
		{
			panelAppTitle.SetActive(false);
		}
	}

	private void EnablePanelAppTitle()
	{
		if (panelAppTitle != null)
		{
			panelAppTitle.SetActive(true);
		}
	}


	private void EnableMenuScenario(bool status)
	{
		// Looked up by name on the first call and cached for later calls.
		if (menu_scenario == null)
		{
			menu_scenario = GameObject.Find("MENU_SCENARIO_LP").gameObject;
		}
		
		if (menu_scenario != null)
		{
			menu_scenario.SetActive(status);
		}
	} 
	
	/*--------------------------------------------------------------------------------
								RESOLUTION SETTINGS
	--------------------------------------------------------------------------------*/
	
	public string GetSkinPath()
	{
		// determine gui skin to use
		if (UnityEngine.Screen.width > 900)
		{
			// for iPad
			return "Skins/LargeScreen/";
		}
		else
		{
			// Reached for widths of 900 pixels or less; a 1024-wide screen takes the large-skin
			// path above.
			return "Skins/SmallScreen/";
		}
		
	}

	
	/// <summary>
	/// In landscape the scale is the screen height divided by 560, so a height of 1120 gives 2.0
	/// and 560 gives 1.0; portrait always uses 1.
	/// </summary>
	private void calcScaleToResolution()
	{
		if (UnityEngine.Screen.width > UnityEngine.Screen.height)
		{
			scaleToResolution = UnityEngine.Screen.height / referenceHeightForScaling;
		}
		else
		{
			scaleToResolution = 1f;
		}
	}

	/*--------------------------------------------------------------------------------
									START UP
	--------------------------------------------------------------------------------*/
	
	void OnLevelWasLoaded(int level)
	{
		// Only scenes with a build index above 1 apply the pending screen here.
		if (level > 1)
		{
			// only enable game screens - required due to main loading screen
			EnableScreen();
		}
	}
	
	/// <summary>
	/// The screen components and the ads manager are fetched before RestoreSettings runs and before
	/// the delayed first screen switch.
	/// </summary>
	private void Start()
	{	
		calcScaleToResolution();

		// The GUI child of the main camera holds every screen component fetched below.
		guiGameObj = Managers.Camera.GetMainCamera().transform.FindChild("GUI").gameObject;
		if (guiGameObj == null)
		{
			Debug.LogWarning("SCREEN MANAGER - gui not found");
		}

		buttonsToolkit 	= GameObject.FindGameObjectWithTag("ButtonsToolkit").GetComponent<UIToolkit>();
		textToolkit		= GameObject.FindGameObjectWithTag("TextToolkit").GetComponent<UIToolkit>();		
		textType1		= new UIText(textToolkit, "action_font", "action_font.png");
		tutorialToolkit = GameObject.FindGameObjectWithTag("TutorialToolkit").GetComponent<UIToolkit>();

		mainMenuScreen 			= guiGameObj.GetComponent<MainMenuScreen>();
		achievementsScreen 		= guiGameObj.GetComponent<AchievementsScreen>();
		leaderboardScreen 		= guiGameObj.GetComponent<LeaderboardScreen>();
		settingsScreen 			= guiGameObj.GetComponent<SettingsScreen>();
		shopScreen 				= guiGameObj.GetComponent<InGameShopScreen>();
		charSelectionScreen 	= guiGameObj.GetComponent<CharacterSelectionScreen>();
		stageSelectionScreen 	= guiGameObj.GetComponent<StageSelectionScreen>();
		aboutCreditsScreen 		= guiGameObj.GetComponent<AboutCreditsScreen>();
		outOfCoinsScreen 		= guiGameObj.GetComponent<OutOfCoinsScreen>();
		GameScreen 				= guiGameObj.GetComponent<GameScreenManager>();

		// Fetched from this same GameObject and launched before any screen switch can call it.
		adsManager				= GetComponent<AdsScreenManager>();
		adsManager.Launch();

		settingsScreen.RestoreSettings();
		StartCoroutine("DelayEnableScreen");
	}

	/*
	 * Delay screen enable until data manager has finished 
	 * loading data
	 */

	IEnumerator DelayEnableScreen()
	{
		// Polls every 0.1 seconds until Managers.Data reports finished_loading, then loads the
		// main menu scene, so no screen is shown before the data exists.
		while (Managers.Data.finished_loading == false)
		{
			yield return new WaitForSeconds(0.1f);
		}

		DoLevelTransition(levelNames[0], false);
	}

	private void DoLevelTransition(string levelToLoad, bool isGameLevel)
	{
		// deactivate current screen if needs be
		if (newScreenTransition != Screens.None && currentScreen != Screens.None)
		{
			// Deactivate only when a target screen is pending and one is active; currentScreen
			// then stays None until the pending screen is applied.
			DeactivateCurrentScreen();
		}
	
		// isGameLevel is true only when called from EnterGameScreen.
		Managers.Level.loadLevel(levelToLoad, isGameLevel);
	}


	private void EnableScreen()
	{
		// A pending target wins. With none pending and no active screen, MainMenu is shown;
		// otherwise the current screen stays.
		if (newScreenTransition != Screens.None)
		{
			SetScreen(newScreenTransition);
		}
		else if (currentScreen == Screens.None)
		{
			// no new screen transition - fall back to main menu
			SetScreen(Screens.MainMenu);
		}
	}
	/*--------------------------------------------------------------------------------
									SWITCH SCREENS
	--------------------------------------------------------------------------------*/
	
	public void ExitGameScreen()
	{
		EnterMainMenuScreen();			// in this game when you exit the game screen, you exit the game			
	}
	
	public void EnterCharacterSelectionScreen()
	{
		newScreenTransition = Screens.CharacterSelection;

		// Leaving gameplay needs the main menu scene loaded first, and the pending screen is
		// applied after the load; from any other screen the switch happens at once.
		if (currentScreen == Screens.Game)
		{
			DoLevelTransition(levelNames[0], false);
		}
		else
		{
			EnableScreen();
		}
	}

	public void EnterStageSelectionScreen()
	{
		newScreenTransition = Screens.StageSelection;

		if (currentScreen == Screens.Game)
		{
			DoLevelTransition(levelNames[0], false);
		}
		else
		{
			EnableScreen();
		}
	}

	public void EnterGameScreen()
	{
		newScreenTransition = Screens.Game;
		
		// Always reloads the game scene, even when already in Game, which is how AdvanceGameScreen
		// starts the next level.
		DoLevelTransition(levelNames[1], true);
	}

	public void AdvanceGameScreen()
	{
		// On the last stage of the last world the credits scene is loaded instead. Otherwise the
		// in-memory level index advances, wrapping into the next world, before the game scene
		// reloads.
		if (Managers.Settings.IsLastLevel() == true)
		{
			// load the special victory screen
			EnterAboutCreditsScreen();	// replace with credits screen
		}
		else
		{
			Managers.Settings.AdvanceCurrentLevel();
			EnterGameScreen();
		}
	}
	
	public void EnterMainMenuScreen()
	{
		newScreenTransition = Screens.MainMenu;
		
		// Game and AboutCredits run in other scenes, so returning from them needs the main menu
		// scene loaded; from any other screen the switch is immediate.
		if (currentScreen == Screens.Game || currentScreen == Screens.AboutCredits)
		{
			DoLevelTransition(levelNames[0], false);
		}
		else 
		{
			EnableScreen();
		}
	}
	
	public void EnterSettingsScreen()
	{
		// Settings, Achievements and Leaderboard switch without a scene load, whatever the current
		// screen is.
		newScreenTransition = Screens.Settings;	
		EnableScreen();
	}
	
	public void EnterAchievementsScreen()
	{
		newScreenTransition = Screens.Achievements;	
		EnableScreen();
	}

	public void EnterLeaderboardScreen()
	{
		newScreenTransition = Screens.Leaderboard;		
		EnableScreen();
	}

	public void EnterShopScreen()
	{
		newScreenTransition = Screens.Shop;		

		if (currentScreen == Screens.Game || currentScreen == Screens.AboutCredits)
		{
			DoLevelTransition(levelNames[0], false);
		}
		else 
		{
			EnableScreen();
		}
	}

	public void EnterShopScreenPage_Unlocks()
	{
		EnterShopScreen();
		// The unlocks page is opened right after the shop entry request returns.
		shopScreen.OpenPage_Unlocks();
	}

	public void EnterShopScreenPage_Money()
	{
		EnterShopScreen();
		shopScreen.OpenPage_Money();
	}


	public void EnterAboutCreditsScreen()
	{
		newScreenTransition = Screens.AboutCredits;		
		// Credits have their own scene, so this always goes through a scene load.
		DoLevelTransition(levelNames[2], false);
	}
}
