/*
 * Runs the in-game screen flow as a state machine over the GameScreens values, with a history
 * stack for moving back. Game events and public calls go through SetGameScreen. It deactivates the
 * current screen component, pushes that screen onto the history, then activates the new one.
 * GoBack instead pops the history and uses the reactivation hooks where a screen has them. Both
 * paths report the resulting screen to the advertisement manager. OnActivate and OnDeactivate
 * bracket a whole session: event subscription and component lookup on activation, and reset to
 * Init plus unsubscription on deactivation.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Each screen component is required on this same GameObject, so the GetComponent lookups in
/// InitPanels find one for every screen.
/// </summary>
[RequireComponent(typeof(InGameShopScreen))]
[RequireComponent(typeof(GameRunScreen))]
[RequireComponent(typeof(GoalScreen))]
[RequireComponent(typeof(OutOfCoinsScreen))]
[RequireComponent(typeof(ShopAdvertisementScreen))]
[RequireComponent(typeof(ConfigScreen))]
[RequireComponent(typeof(LeaderboardScreen))]
[RequireComponent(typeof(GameStartScreen))]
[RequireComponent(typeof(InGameAchievementsScreen))]
[RequireComponent(typeof(GameOverScreen))]
[RequireComponent(typeof(NewAchievementScreen))]
[RequireComponent(typeof(PauseScreen))]

public class GameScreenManager : GenericScreen
{
    /// <summary>
    /// Values are passed to the advertisement manager as ints, so their order is part of that
    /// exchange. Init is the state before the first SetGameScreen and after DisableScreen. Init,
    /// Tutorial and Loading have no screen component in any switch here and fall to the default
    /// cases.
    /// </summary>
    public enum GameScreens
    {
        Init = 0,
        Start,
        Tutorial,
        Pause,
        Run,
        NewAchievement,
        Achievements,
        Leaderboard,
        Goal,
        Failed,
        Shop,
        ShopPromotion,
        OutOfCoins,
        Loading
    };

    GameStartScreen startScreen;
    InGameAchievementsScreen achievementsScreen;
    GameOverScreen gameOverScreen;
    NewAchievementScreen newAchievementScreen;
    PauseScreen pauseScreen;
    InGameShopScreen shopScreen;
    public GameRunScreen gameRunScreen;
    GoalScreen goalScreen;
    LeaderboardScreen leaderboardScreen;
    ShopAdvertisementScreen shopAdvertisementScreen;
    OutOfCoinsScreen outOfCoinsScreen;

    private Transform _transform;

    protected GameScreens previousGameScreen;

    /// <summary>
    /// History stack of screens left through SetGameScreen. It is created lazily on the first push,
    /// and its last element is the top.
    /// </summary>
    private List<GameScreens> previousGameScreenList;

    /// <summary>
    /// Not a plain property: a read pops the top entry and a write pushes one. Every read changes
    /// the history, and two reads in a row return two different entries.
    /// </summary>
    public GameScreens PreviousGameScreen
    {
        get { return RemovePreviousGameScreenList(); }
        set { AddToPreviousGameScreenList(value); }
    }

    public void AddToPreviousGameScreenList(GameScreens scr)
    {
        if (previousGameScreenList == null)
            previousGameScreenList = new List<GameScreens>();

        previousGameScreenList.Add(scr);
    }

    /// <summary>
    /// Pops and returns the top of the history. If no list has been created yet, it returns Start
    /// and leaves the history unchanged.
    /// </summary>
    public GameScreens RemovePreviousGameScreenList()
    {
        GameScreens prevScreen = GameScreens.Start;

        if (previousGameScreenList == null)
            return prevScreen;

        prevScreen = previousGameScreenList[previousGameScreenList.Count - 1];
        previousGameScreenList.RemoveAt(previousGameScreenList.Count - 1);

        return prevScreen;
    }

    /// <summary>
    /// Swaps the top history entry for scr, so the next GoBack lands on scr instead of the screen
    /// that was really left.
    /// </summary>
    public void ReplacePreviousGameScreen(GameScreens scr)
    {
        RemovePreviousGameScreenList();
        AddToPreviousGameScreenList(scr);
    }

    /// <summary>
    /// Public and writable, so assigning it directly skips the deactivate and activate calls and
    /// leaves the history untouched.
    /// </summary>
    public GameScreens currentGameScreen = GameScreens.Init;

    public GameScreens GameScreen
    {
        get
        {
            return currentGameScreen;
        }
    }

    public GameObject goalPanel;
    public GameObject levelFailedPanel;
    public GameObject pausePanel;

    /// <summary>
    /// The old screen is deactivated before currentGameScreen changes, so the right component
    /// receives OnDeactivate. Its value is then pushed so GoBack can return to it. Example: from
    /// Run, SetGameScreen(Pause) calls gameRunScreen.OnDeactivate, pushes Run, then calls
    /// pauseScreen.OnActivate.
    /// </summary>
    public void SetGameScreen(GameScreens newGameScreen)
    {
        // Deactivate Current Screen Properly
        switch (this.currentGameScreen)
        {
            case GameScreens.Start:
                startScreen.OnDeactivate();
                break;
            case GameScreens.Run:
                gameRunScreen.OnDeactivate();
                break;
            case GameScreens.Pause:
                pauseScreen.OnDeactivate();
                break;
            case GameScreens.Goal:
                goalScreen.OnDeactivate();
                break;
            case GameScreens.Failed:
                gameOverScreen.OnDeactivate();
                break;
            case GameScreens.Shop:
                shopScreen.OnDeactivate();
                break;
            case GameScreens.NewAchievement:
                newAchievementScreen.OnDeactivate();
                break;
            case GameScreens.Achievements:
                achievementsScreen.OnDeactivate();
                break;
            case GameScreens.Leaderboard:
                leaderboardScreen.OnDeactivate ();
                break;
            case GameScreens.ShopPromotion:
                shopAdvertisementScreen.OnDeactivate ();
                break;
            case GameScreens.OutOfCoins:
                outOfCoinsScreen.OnDeactivate ();
                break;
            default:
                break;
        }

        // Pushes the screen being left on every call, even when newGameScreen equals the current
        // one.
        this.PreviousGameScreen = this.currentGameScreen;
        this.currentGameScreen = newGameScreen;

        // Activate New Screen Properly
        switch (this.currentGameScreen)
        {
            case GameScreens.Start:
                startScreen.OnActivate();
                break;
            case GameScreens.Run:            
                gameRunScreen.OnActivate();
                break;
            case GameScreens.Pause: 
                pauseScreen.OnActivate();
                break;
            case GameScreens.Goal:
                goalScreen.OnActivate();
                break;
            case GameScreens.Failed:
                gameOverScreen.OnActivate();
                break;
            // Shop, Leaderboard and OutOfCoins use their FromGame entry points here and in GoBack,
            // rather than plain OnActivate.
            case GameScreens.Shop:
                shopScreen.OnActivateFromGame();
                break;
            case GameScreens.NewAchievement:
                newAchievementScreen.OnActivate();
                break;
            case GameScreens.Achievements:
                achievementsScreen.OnActivate();
                break;
            case GameScreens.Leaderboard:
                leaderboardScreen.OnActivateFromGame ();
                break;
            case GameScreens.ShopPromotion:
                shopAdvertisementScreen.OnActivate ();
                break;
            case GameScreens.OutOfCoins:
                outOfCoinsScreen.OnActivateFromGame ();
                break;
            default:
                break;
        }

        // The advertisement manager is told about every forward screen change, using the enum's
        // numeric value.
        Managers.Screen.Advertisements.HandleGameScreenDisplay((int)currentGameScreen);
    
    }

    /// <summary>
    /// Unlike SetGameScreen, this does not push the screen being left, so repeated GoBack calls
    /// walk further down the history.
    /// </summary>
    public void GoBack()
    {
        // Deactivate Current Screen Properly
        switch (this.currentGameScreen)
        {
            case GameScreens.Start:
                startScreen.OnDeactivate();
                break;
            case GameScreens.Run:
                gameRunScreen.OnDeactivate();
                break;
            case GameScreens.Pause:
                pauseScreen.OnDeactivate();
                break;
            case GameScreens.Goal:
                goalScreen.OnDeactivate();
                break;
            case GameScreens.Failed:
                gameOverScreen.OnDeactivate();
                break;
            case GameScreens.Shop:
                shopScreen.OnDeactivate();
                break;
            case GameScreens.NewAchievement:
                newAchievementScreen.OnDeactivate();
                break;
            case GameScreens.Achievements:
                achievementsScreen.OnDeactivate();
                break;
            case GameScreens.Leaderboard:
                leaderboardScreen.OnDeactivate ();
                break;
            case GameScreens.ShopPromotion:
                shopAdvertisementScreen.OnDeactivate ();
                break;
            case GameScreens.OutOfCoins:
                outOfCoinsScreen.OnDeactivate ();
                break;
            default:
                break;
        }


        // This read of PreviousGameScreen pops the top of the history.
        this.currentGameScreen = this.PreviousGameScreen;

        // Activate New Screen Properly
        switch ( this.currentGameScreen )
        {   
            case GameScreens.Start:
                startScreen.OnActivate();
                break;
            // Run, Goal, Failed and NewAchievement get OnReactivate when returned to, instead of
            // OnActivate. The other screens are activated the same way as in SetGameScreen.
            case GameScreens.Run:
                gameRunScreen.OnReactivate();
                break;
            case GameScreens.Pause:
                pauseScreen.OnActivate();
                break;
            case GameScreens.Goal:
                goalScreen.OnReactivate();
                break;
            case GameScreens.Failed:             
                gameOverScreen.OnReactivate();
                break;
            case GameScreens.Shop:
                shopScreen.OnActivateFromGame();
                break;
            case GameScreens.NewAchievement:
                newAchievementScreen.OnReactivate();
                break;
            case GameScreens.Achievements:                
                achievementsScreen.OnActivate();
                break;
            case GameScreens.Leaderboard:
                leaderboardScreen.OnActivateFromGame ();
                break;
            case GameScreens.ShopPromotion:
                shopAdvertisementScreen.OnActivate ();
                break;
            case GameScreens.OutOfCoins:
                outOfCoinsScreen.OnActivateFromGame ();
                break;
            default:
                break;
        }

        // A separate advertisement hook from the one in SetGameScreen, called only on backward
        // moves.
        Managers.Screen.Advertisements.HandleGameScreenReDisplay((int)currentGameScreen);
    }

    public bool DEBUG_FLAG = false;
    public bool debug_enable_gas2 = false;
    public bool debug_display_gui = true;
    public bool debug_display_char_mesh = true;
    public bool debug_display_scenario = true;
    public bool debug_display_items = true;
    public bool debug_display_water_level = true;
    public bool debug_display_audio = true;
    public bool debug_enable_lights = true;
    public bool debug_enable_camFX_underwater = true;
    public bool debug_enable_camFX_vignetting = true;
    GameObject items_go;
    GameObject scenario_go;
    GameObject water_plane_go;
    GameObject lights_go;
    GameObject gas2_go;
    Underwater cameraFX_component_underwater;
    Vignetting cameraFX_component_vignetting;


    private bool init = true;

    /// <summary>
    /// Caches the Transform used for the child and component lookups in InitPanels.
    /// </summary>
    void Awake()
    {
        _transform = transform;
    }

    /// <summary>
    /// Called from EnableScreen at each session start. These subscriptions are undone only by
    /// ClosePanels, so every EnableScreen needs a matching DisableScreen, or each handler runs
    /// twice per event.
    /// </summary>
    void InitPanels()
    {

        GameEventManager.GameStart += GameStartEvent;
        GameEventManager.GameOver += GameOverEvent;
        GameEventManager.Restart += RestartEvent;

        GameEventManager.GoalCompleted += GoalCompletedEvent;
        GameEventManager.GamePause += GamePauseEvent;

        pausePanel = _transform.FindChild("PANEL_PAUSE").gameObject;

        if (pausePanel == null)
            return;

        goalPanel = _transform.FindChild("PANEL_GOAL").gameObject;

        if (goalPanel == null)
            return;

        levelFailedPanel = _transform.FindChild("PANEL_FAILED").gameObject;

        if (levelFailedPanel == null)
            return;

        // The screen components live on this same GameObject, as the RequireComponent attributes
        // on the class ensure.
        goalScreen = _transform.GetComponent<GoalScreen>();
        startScreen = _transform.GetComponent<GameStartScreen>();
        achievementsScreen = _transform.GetComponent<InGameAchievementsScreen>();

        gameOverScreen = _transform.GetComponent<GameOverScreen>();
        newAchievementScreen = _transform.GetComponent<NewAchievementScreen>();
        pauseScreen = _transform.GetComponent<PauseScreen>();
        shopScreen = _transform.GetComponent<InGameShopScreen>();
        gameRunScreen = _transform.GetComponent<GameRunScreen>();
        leaderboardScreen = _transform.GetComponent<LeaderboardScreen>();
        shopAdvertisementScreen = _transform.GetComponent<ShopAdvertisementScreen>();
        outOfCoinsScreen = _transform.GetComponent<OutOfCoinsScreen>();
    }

    /// <summary>
    /// Removes exactly the five handlers that InitPanels added.
    /// </summary>
    void ClosePanels()
    {
        GameEventManager.GameStart -= GameStartEvent;
        GameEventManager.GameOver -= GameOverEvent;
        GameEventManager.Restart -= RestartEvent;

        GameEventManager.GoalCompleted -= GoalCompletedEvent;
        GameEventManager.GamePause -= GamePauseEvent;
    }

    void GameStartEvent()
    {
        SetGameScreen(GameScreens.Run);
    }

    /// <summary>
    /// When canRevive is true, the Failed screen is shown through the normal forward path.
    /// Otherwise Failed is pushed and GoBack pops it at once. Example from Run:
    /// gameRunScreen.OnDeactivate runs, Failed becomes current, and gameOverScreen.OnReactivate
    /// runs, while Run is not pushed onto the history.
    /// </summary>
    void GameOverEvent(bool canRevive)
    {
        if (canRevive)
        {
            SetGameScreen(GameScreens.Failed);
        }
        else
        {
            // RESTART
            this.PreviousGameScreen = GameScreens.Failed;

            // RESTART THE GAME (USING GO BACK)
            this.GoBack();
        }
    }

    void RestartEvent()
    {
        SetGameScreen(GameScreens.Start);
    }

    public void ShowShopPromotion()
    {
        SetGameScreen(GameScreens.ShopPromotion);
    }

    public void ShowOutOfCoinsPromotion()
    {
        SetGameScreen(GameScreens.OutOfCoins);
    }

    /// <summary>
    /// The shop is activated through SetGameScreen first. The money page is then opened on the
    /// now-active shop screen.
    /// </summary>
    public void EnterShopScreenPage_Money()
    {
        this.SetGameScreen(GameScreens.Shop);

        shopScreen.OpenPage_Money();
    }

    void GoalCompletedEvent()
    {
        SetGameScreen(GameScreens.Goal);
    }

    /// <summary>
    /// Acts as a toggle. A pause event while not paused pushes the current screen and shows Pause.
    /// A second event returns through GoBack to the screen that was paused.
    /// </summary>
    void GamePauseEvent()
    {
        if (this.currentGameScreen != GameScreens.Pause)
        {
            SetGameScreen(GameScreens.Pause);
        }
        else
        {
            this.GoBack();
        }
    }

    #region Screen Manager Implementation

    /// <summary>
    /// Starts a session: the level is initialized before EnableScreen moves to Start, and the game
    /// camera and controls are enabled last.
    /// </summary>
    public override void OnActivate()
    {                      
        this.enabled = true;
        Managers.Game.InitGameLevel();
        EnableScreen();
        Managers.Camera.EnableGameCamera();
        Managers.Controls.Enable();
    }

    /// <summary>
    /// The clean-up event fires while the current screen is still set, before DisableScreen
    /// deactivates it and unsubscribes. The level, controls and game camera are then shut down, and
    /// the time manager's StartTime is called.
    /// </summary>
    public override void OnDeactivate()
    {
        GameEventManager.TriggerGameCleanUp();
        
        // Game Manager Clean Up
        DisableScreen();
	    Managers.Game.CloseGameLevel();

        Managers.Controls.Disable();

        Managers.Camera.DisableGameCamera();

        Managers.Time.StartTime();

        // Deactivate Gameplay
        this.enabled = false;                
    }

    public override void OnUpdate()
    {
    }
   
    /// <summary>
    /// Subscribes to events and looks up the screens before the first SetGameScreen. Coming from
    /// Init, that call deactivates nothing and pushes Init onto the history.
    /// </summary>
    public void EnableScreen()
    {    
        InitPanels();
        this.SetGameScreen(GameScreens.Start);       
    }

    /// <summary>
    /// Deactivates the current screen without touching the history. It then resets to Init, so a
    /// later SetGameScreen deactivates nothing, and unsubscribes from game events.
    /// </summary>
    public void DisableScreen()
    {
        switch (this.currentGameScreen)
        {   
            case GameScreens.Start:
                startScreen.OnDeactivate();
                break;
            case GameScreens.Run:
                gameRunScreen.OnDeactivate();
                break;
            case GameScreens.Pause:
                pauseScreen.OnDeactivate();
                break;
            case GameScreens.Goal:
                goalScreen.OnDeactivate();
                break;
            case GameScreens.Failed:
                gameOverScreen.OnDeactivate();
                break;
            case GameScreens.Shop:
                shopScreen.OnDeactivate();
                break;
            case GameScreens.NewAchievement:
                newAchievementScreen.OnDeactivate();
                break;
            case GameScreens.Achievements:
                achievementsScreen.OnDeactivate();
                break;
            case GameScreens.Leaderboard:
                leaderboardScreen.OnDeactivate();
                break;
            case GameScreens.ShopPromotion:
                shopAdvertisementScreen.OnDeactivate ();
                break;
            case GameScreens.OutOfCoins:
                outOfCoinsScreen.OnDeactivate ();
                break;
            default:
                break;
        }

        this.currentGameScreen = GameScreens.Init;

        ClosePanels();       
    }

	#endregion
}
