/*
 * Runs the in-game pause overlay: a toolkit pause button and level label, plus immediate-mode
 * menu, restart, shop, achievements, leaderboard and config buttons. OnActivate re-runs Init, so
 * panel lookups and the config page state are reset on each activation. The config button toggles
 * between the pause menu and the required ConfigScreen component by hiding or showing the level
 * label and the 3D "paused" text. OnDeactivate tears down the toolkit elements before hiding the
 * panel.
 */
using UnityEngine;

[RequireComponent(typeof(ConfigScreen))]
public class PauseScreen : GenericScreen  
{
	/// <summary>
	/// Tracks whether the config screen is open over the pause menu.
	/// </summary>
	enum ConfigPage {
        None, 
        Config,
	}
	
	public GUISkin mySkin;
	public GUISkin configSkin;

	private ConfigPage currentPage;
	private ConfigScreen configScreen;

	private GameObject panel;
	private GameObject panelBgConfig;
	private GameObject paused3D;

	private UIButton pauseButton;

	private UITextInstance levelNameText;
	
	void Awake()
    {
        string SKIN_PATH = Managers.Screen.GetSkinPath();
		
		mySkin = Resources.Load(SKIN_PATH + "GameScreen") as GUISkin;
		if (mySkin == null) 
		{
			Debug.LogError("Unable to load skin!");
			return;
		}
		
		configSkin = Resources.Load(SKIN_PATH + "ConfigScreen") as GUISkin;
		if (configSkin == null) 
		{
			Debug.LogError("Unable to load skin!");
			return;
		}
    }

	/// <summary>
	/// Must run before anything touches panel, paused3D or configScreen.
	/// </summary>
	void Init()
	{
		panel = this.transform.FindChild("PANEL_PAUSE").gameObject;
		
		paused3D = panel.transform.FindChild("TTF GAME PAUSED").gameObject;
		
		currentPage = ConfigPage.None;
		
		configScreen = GetComponent<ConfigScreen>();
	}

	public override void OnActivate()
	{
		enabled = true;
		Init();

		panel.SetActive(true);
		paused3D.SetActive(true);

		DrawWindow();
		
		Managers.Audio.PlayMusic(AudioManager.SCREEN_TYPE.GAME_PAUSE);
	}

	public override void OnDeactivate()
	{
		ClearWindow();
		panel.SetActive(false);
		enabled = false;
	}

	public override void OnUpdate()
	{
	}

	public void OnGUI()
	{
		if( Managers.Screen.GameScreen.DEBUG_FLAG )
		{
		}
		
		GUI.skin = mySkin;
		
		// The menu and auxiliary buttons are hidden while the config screen is showing, but the
		// config button is always drawn so it can close it again.
		if(currentPage != ConfigPage.Config)
		{		
			DrawMenuBtns();
			DrawAuxBtns();
		}
		
		GUI.skin = configSkin;
		
		// Drawn after switching skins because its "ConfigBtn" style lives in configSkin.
		DrawConfigBtn();
	}
	
	void DrawConfigBtn()
	{
		float configBtnW = 75f * Managers.Screen.scaleToResolution;
		float configBtnH = 75f * Managers.Screen.scaleToResolution;
		
		float configBtnX = Screen.width*0.99f - configBtnW;
		float configBtnY = Screen.width*0.005f;
		
		if(GUI.Button(new Rect(configBtnX, configBtnY, configBtnW, configBtnH),string.Empty, "ConfigBtn"))
		{
			// Each branch sets the opposite page, so repeated presses alternate between opening
			// and closing the config screen.
			switch(currentPage)
			{
			
			case ConfigPage.None:
				levelNameText.hidden = true;
				paused3D.SetActive(false);
				Managers.Audio.PlayBtnSound();
				configScreen.OnActivate();
				currentPage = ConfigPage.Config;
				break;
				
			case ConfigPage.Config:
				levelNameText.hidden = false;
				paused3D.SetActive(true);
				Managers.Audio.PlayBtnSound();
				configScreen.OnDeactivate();
				currentPage = ConfigPage.None;
				break;
				
			default:
				currentPage = ConfigPage.None;
				break;
			}
		}
	}
	
	public void DrawMenuBtns()
	{
		Rect windowRect = new Rect(  Screen.width * 0.125f, Screen.height * 0.125f, 
									 Screen.width * 0.75f,  Screen.height * 0.85f);
		
		float windowHalfWidth = windowRect.width * 0.5f;
		float windowHalfHeight = windowRect.height * 0.2f;
		
		float btnW = Screen.width * 0.1f;
		float btnH = btnW * 1f;
		float paddingX = btnW * 0.7f;
		
		// Starts so that three buttons with two gaps are centred. On a 1000 x 600 screen, btnW is
		// 100, paddingX 70 and btnX 125 + 375 - 220 = 280, giving buttons at 280, 450 and 620,
		// with the middle one centred on 500.
		float btnX = windowRect.x + windowRect.width * 0.5f - (btnW * 1.5f + paddingX);
		float btnY = windowRect.y + windowRect.height * 0.79f;
		
		// Draw Menu Btn
		if(GUI.Button(new Rect(btnX, btnY, btnW, btnH), string.Empty, "InGameMenuBtn"))
		{
			Managers.Audio.PlayBtnSound();

			Managers.Screen.ExitGameScreen();
		}
		btnX += btnW + paddingX;
		
		// Draw Restart Btn
		if(GUI.Button(new Rect(btnX, btnY, btnW, btnH), string.Empty, "InGameRestartBtn"))
		{
			Managers.Audio.PlayBtnStartSound();

			GameEventManager.TriggerRestart();
		}
		btnX += btnW + paddingX;
		
		// Draw Shop Btn
		if(GUI.Button(new Rect(btnX, btnY, btnW, btnH), string.Empty, "InGameShopBtn"))
		{
			Managers.Audio.PlayBtnSound();

			Managers.Screen.GameScreen.SetGameScreen(GameScreenManager.GameScreens.Shop);
		}
	}
	
	public void DrawAuxBtns()
	{
		float btnW = Screen.width * 0.098f;
		float btnH = btnW * 1f;
		
		float btnX = 0f + 10f;
		// Buttons stack upward from the bottom-left corner, each moving up by its height plus 20
		// px.
		float btnY = Screen.height * 0.99f - btnH;
		float padding = 10f;
		
		// Draw Achievements Button
		if(GUI.Button(new Rect(btnX, btnY, btnW, btnH), "Achievements", "AchievementsBtn"))
		{
			Managers.Audio.PlayBtnSound();
			Managers.Screen.GameScreen.SetGameScreen(GameScreenManager.GameScreens.Achievements);
		}
		btnY -= (btnH + padding * 2f);
		
		// Draw Leaderboards Button
		if(GUI.Button(new Rect(btnX, btnY, btnW, btnH), "Leaderboard", "LeaderboardBtn"))
		{
			Managers.Audio.PlayBtnSound();
			Managers.Screen.GameScreen.SetGameScreen(GameScreenManager.GameScreens.Leaderboard);
		}
	}
	
	void DrawWindow()
	{
		pauseButton = UIButton.create( Managers.Screen.buttonsToolkit, "pause.png", "pause_highlighted.png" );
		pauseButton.highlightedTouchOffsets = new UIEdgeOffsets(30);
		pauseButton.scale = new Vector3(0.6f, 0.6f, 0.6f) * Managers.Screen.scaleToResolution;
		pauseButton.pixelsFromTopLeft(0, 0);
		pauseButton.onTouchUp += HandlePauseButton_onTouchUp;
		
		int currentWorldIndex = Managers.Settings.LoadCurrentWorldIndex();
		int currentStageIndex = Managers.Settings.LoadCurrentStageIndex();
		
		// Stored indices are zero-based, so world 0 and stage 2 display as "1-3".
		int worldNumber = currentWorldIndex + 1;
		int stageNumber = currentStageIndex + 1;
		
		levelNameText = Managers.Screen.textType1.addTextInstance(Managers.LocalizationText.Get("level_label") + " " + worldNumber + "-" + stageNumber,
			0f, 0f, 0.325f * Managers.Screen.scaleToResolution, 1, Color.white, 
			UITextAlignMode.Center, UITextVerticalAlignMode.Middle );
		levelNameText.pixelsFromCenter((int)(Screen.height * 0.16f), 0);
	}
	
	void ClearWindow()
	{
		pauseButton.onTouchUp -= HandlePauseButton_onTouchUp;
		pauseButton.destroy();
		
		if(levelNameText != null)
		{
			levelNameText.destroy();
		}
	}
	
	void HandlePauseButton_onTouchUp (UIButton obj)
	{
		// configScreen is closed even when it is not open. currentPage is not reset here; Init
		// resets it on the next activation.
		configScreen.OnDeactivate();
		
		Managers.Audio.PlayUnPauseSound();
		
		GameEventManager.TriggerGamePause();
	}
}
