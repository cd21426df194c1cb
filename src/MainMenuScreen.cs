/*
 * Runs the main menu: on activation it starts the menu music, enables the underwater camera and
 * builds five touch buttons with localized labels. Play sits bottom right, shop top right, and
 * settings, achievements and leaderboard in a row from the bottom left. Each button's handler
 * plays the generic button sound and asks Managers.Screen to switch to the matching screen.
 * Deactivation unsubscribes the handlers and destroys every button and label, so DrawWindow and
 * ClearWindow must stay paired.
 */
using UnityEngine;


public class MainMenuScreen : GenericScreen
{
	/// <summary>
	/// When set in the inspector, Start wipes all PlayerPrefs, which clears every stored preference
	/// for the game.
	/// </summary>
	public bool clearPrefs;
    
    #region UI Objects

    private UIButton playButton;
    private UIButton shopButton;
    private UIButton achievementsButton;
    private UIButton settingsButton;
    private UIButton leaderboardButton;

    private UITextInstance playText;
    private UITextInstance shopText;
    private UITextInstance achievementsText;
    private UITextInstance settingsText;
    private UITextInstance leaderboardText;

    #endregion UI Objects

    public override void OnActivate()
    {
        // Enabling the component lets Unity run its callbacks for this screen again; OnDeactivate
        // turns it off.
        enabled = true;

        Managers.Audio.PlayMusic(AudioManager.SCREEN_TYPE.MAIN_MENU);

        Managers.Camera.EnableUnderwaterCamera();

        DrawWindow();
    }

    public override void OnDeactivate()
    {
        ClearWindow();

        enabled = false;
    }

    public override void OnUpdate()
    {

    }

	void Start()
	{
		if (clearPrefs)
		{
			// Runs once in Start, before any menu choice.
			PlayerPrefs.DeleteAll();
		}
	}

    private void DrawWindow()
    {
        UIText screenNameTextObj = new UIText(Managers.Screen.textToolkit, "action_font", "action_font.png");

        playButton = UIButton.create( Managers.Screen.buttonsToolkit, "play.png", "play_highlighted.png", 0, 0);
        playButton.highlightedTouchOffsets = new UIEdgeOffsets(30);
        playButton.scale = new Vector3(0.75f, 0.75f, 0.75f) * Managers.Screen.scaleToResolution;
        playButton.pixelsFromBottomRight(20, 20);
        playButton.onTouchUp += HandlePlayButton_onTouchUp;
        playText = screenNameTextObj.addTextInstance(Managers.LocalizationText.Get("play_label"), 0, 0, 0.2f * Managers.Screen.scaleToResolution, 1, Color.white, UITextAlignMode.Center, UITextVerticalAlignMode.Middle);
        // Label goes 20 px below the button and is centred on it: button width 100 and label width
        // 60 give a right offset of 20 + 20 = 40.
        playText.pixelsFromBottomRight(20 + (int)(playButton.height + 20), 20 + (int)(playButton.width * 0.5f - playText.width * 0.5f));
        

        shopButton = UIButton.create(Managers.Screen.buttonsToolkit, "shop_btn.png", "shop_btn_highlited.png", 0, 0);
        shopButton.highlightedTouchOffsets = new UIEdgeOffsets(30);
        shopButton.scale = new Vector3(0.75f, 0.75f, 0.75f) * Managers.Screen.scaleToResolution;
        shopButton.pixelsFromTopRight(20, 20);
        shopButton.onTouchUp += HandleShopButtononTouchUp;
        shopText = screenNameTextObj.addTextInstance(Managers.LocalizationText.Get("shop_title_label"), 0, 0, 0.2f * Managers.Screen.scaleToResolution, 1, Color.white, UITextAlignMode.Center, UITextVerticalAlignMode.Middle);
        // Shop label is placed below the button from the top-right corner, centred the same way as
        // the play label.
        shopText.pixelsFromTopRight(20 + (int)(shopButton.height + 20), 20 + (int)(shopButton.width * 0.5f - shopText.width * 0.5f));

        // The length of the button is 13.085% of the total width for button
        int betweenSpace = (int)(playButton.width * 1.3085f);
        // Spacing is capped once it exceeds a tenth of the screen: at 1000 px wide with a 100 px
        // button, 130 exceeds 100, so it becomes 1000 / 9.4 x scale, about 106 at scale 1.
        if (betweenSpace > Screen.width / 10)
        {
            betweenSpace = (int)(Screen.width / 9.4f * Managers.Screen.scaleToResolution); // is in sync with the width of the button * scale
        }
        //  bottom_left
        settingsButton = UIButton.create(Managers.Screen.buttonsToolkit, "settings_btn.png", "settings_btn_highlited.png", 0, 0);
        settingsButton.highlightedTouchOffsets = new UIEdgeOffsets(30);
        settingsButton.scale = new Vector3(0.75f, 0.75f, 0.75f) * Managers.Screen.scaleToResolution;
        settingsButton.pixelsFromBottomLeft(20, 20);
        settingsButton.onTouchUp += HandleSettingsButtononTouchUp;
        settingsText = screenNameTextObj.addTextInstance(Managers.LocalizationText.Get("settings_label"), 0, 0, 0.2f * Managers.Screen.scaleToResolution, 1, Color.white, UITextAlignMode.Center, UITextVerticalAlignMode.Middle);
        // Vertical placement uses the play button's height; it matches because every button gets
        // the same 0.75 scale.
        settingsText.pixelsFromBottomLeft(20 + (int)(playButton.height + 20), 20 + (int)(settingsButton.width * 0.5f - settingsText.width * 0.5f));

        // 2nd button
        int secondLeftOffset = (int)(20 + (settingsButton.width) + betweenSpace + 20);
        achievementsButton = UIButton.create(Managers.Screen.buttonsToolkit, "achievements_btn.png", "achievements_btn_highlited.png", 0, 0);
        achievementsButton.highlightedTouchOffsets = new UIEdgeOffsets(30);
        achievementsButton.scale = new Vector3(0.75f, 0.75f, 0.75f) * Managers.Screen.scaleToResolution;
        achievementsButton.pixelsFromBottomLeft(20, secondLeftOffset);
        achievementsButton.onTouchUp += HandleAchievementsButtononTouchUp;
        achievementsText = screenNameTextObj.addTextInstance(Managers.LocalizationText.Get("achievements_btn"), 0, 0, 0.2f * Managers.Screen.scaleToResolution, 1, Color.white, UITextAlignMode.Center, UITextVerticalAlignMode.Middle);
        achievementsText.pixelsFromBottomLeft(20 + (int)(playButton.height + 20), secondLeftOffset + (int)(achievementsButton.width * 0.5f - achievementsText.width * 0.5f));

        // 3rd button
        secondLeftOffset += (int)(achievementsButton.width) + betweenSpace + 20 + 20;
        leaderboardButton = UIButton.create(Managers.Screen.buttonsToolkit, "leaderboard_btn.png", "leaderboard_btn_highlited.png", 0, 0);
        leaderboardButton.highlightedTouchOffsets = new UIEdgeOffsets(30);
        leaderboardButton.scale = new Vector3(0.75f, 0.75f, 0.75f) * Managers.Screen.scaleToResolution;
        leaderboardButton.pixelsFromBottomLeft(20, secondLeftOffset);
        leaderboardButton.onTouchUp += HandleLeaderboardButtononTouchUp;
        leaderboardText = screenNameTextObj.addTextInstance(Managers.LocalizationText.Get("leaderboard_title_label"), 0, 0, 0.2f * Managers.Screen.scaleToResolution, 1, Color.white, UITextAlignMode.Center, UITextVerticalAlignMode.Middle);
        leaderboardText.pixelsFromBottomLeft(20 + (int)(playButton.height + 20), secondLeftOffset + (int)(leaderboardButton.width * 0.5f - leaderboardText.width * 0.5f));
    }

    private void ClearWindow()
    {
        // Handlers are removed before destroy so a destroyed button cannot call back into this
        // screen.
        playButton.onTouchUp -= HandlePlayButton_onTouchUp;
        shopButton.onTouchUp -= HandleShopButtononTouchUp;
        settingsButton.onTouchUp -= HandleSettingsButtononTouchUp;
        achievementsButton.onTouchUp -= HandleAchievementsButtononTouchUp;
        leaderboardButton.onTouchUp -= HandleLeaderboardButtononTouchUp;

        playButton.destroy();
        shopButton.destroy();
        achievementsButton.destroy();
        settingsButton.destroy();
        leaderboardButton.destroy();

        playText.destroy();
        shopText.destroy();
        achievementsText.destroy();
        settingsText.destroy();
        leaderboardText.destroy();
    }

    void HandleLeaderboardButtononTouchUp(UIButton obj)
    {
        Managers.Audio.PlaySFX(AudioManager.SFX_TYPE.btn_generic);
        Managers.Screen.EnterLeaderboardScreen();
    }

    void HandleAchievementsButtononTouchUp(UIButton obj)
    {
        Managers.Audio.PlaySFX(AudioManager.SFX_TYPE.btn_generic);
        Managers.Screen.EnterAchievementsScreen();
    }

    void HandleSettingsButtononTouchUp(UIButton obj)
    {
        Managers.Audio.PlaySFX(AudioManager.SFX_TYPE.btn_generic);
        Managers.Screen.EnterSettingsScreen();
    }

    void HandleShopButtononTouchUp(UIButton obj)
    {
        Managers.Audio.PlaySFX(AudioManager.SFX_TYPE.btn_generic);
        Managers.Screen.EnterShopScreen();
    }

    void HandlePlayButton_onTouchUp(UIButton obj)
    {
        Managers.Audio.PlaySFX(AudioManager.SFX_TYPE.btn_generic);
        // Play leads to the character selection screen rather than straight into a stage.
        Managers.Screen.EnterCharacterSelectionScreen();
    }
}
