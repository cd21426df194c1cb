/*
 * Builds and removes a settings menu of touch buttons, toggles, a volume slider and text labels,
 * and applies stored settings to the audio, graphics-quality, controls and localization managers.
 * OnActivate finds and shows the menu panel, then DrawWindow creates every element; each control
 * starts from a saved value and gets a handler that applies a change at once and saves it.
 * OnDeactivate hides the panel and ClearWindow destroys everything DrawWindow made.
 * RestoreSettings applies the same stored values without touching any UI field. Each DrawWindow
 * must be followed by ClearWindow before the next one, because the fields only hold the latest
 * elements.
 */
using UnityEngine;

public class SettingsScreen : GenericScreen
{
    /// <summary>
    /// Filled in Awake from the screen manager's skin path plus "ConfigScreen"; it stays null, with
    /// an error logged, when that resource is missing or is not a GUISkin.
    /// </summary>
    public GUISkin mySkin;

    /// <summary>
    /// Looked up once in OnActivate and cached, then shown on activation and hidden on
    /// deactivation.
    /// </summary>
    private GameObject panel;

    private UIButton playButton;
    private UIButton shopButton;
    private UIButton aboutButton;

    private UITextInstance playText;
    private UITextInstance shopText;
    private UITextInstance aboutText;

    private UITextInstance settingsLabelText;
    private UITextInstance audioLabelText;
    private UITextInstance volumeLabelText;
    private UITextInstance graphicsLabelText;
    private UITextInstance qualityLabelText;
    private UITextInstance controlsLabelText;
    private UITextInstance controlNavLabelText;
    private UITextInstance graphicsToggle1LabelText;
    private UITextInstance graphicsToggle2LabelText;

    private UIToggleButton invertControlsToggleButton;
    private UIToggleButton musicToggleButton;
    private UIToggleButton sfxToggleButton;
    private UIToggleButton languageToggleButton;
    /// <summary>
    /// Two entries whose index equals the graphics quality level; ChangeGraphics keeps exactly one
    /// of them selected.
    /// </summary>
    private UIToggleButton[] graphicsToggleButton;

    private UISlider volumeSlider;

    // ------------------------------------------

    public void RestoreSettings()
    {
        // Reads each stored setting and hands it straight to its manager or to Unity, so it can
        // run before DrawWindow has created any control.
        bool isEnabled;

        isEnabled = Managers.Settings.LoadGameSettings_IsMusicEnabled();
        Managers.Audio.SetMusicEnabled(isEnabled);

        isEnabled = Managers.Settings.LoadGameSettings_IsSFXEnabled();
        Managers.Audio.SetSFXEnabled(isEnabled);

        // The volume slider writes this same global listener volume, so both paths leave the
        // listener and the saved value in step.
        AudioListener.volume = Managers.Settings.LoadGameSettings_AudioVolume();

        // The stored quality index also decides which of the two graphics toggles DrawWindow
        // selects, so it is expected to be 0 or 1.
        Utils.SetQualityLevel(Managers.Settings.LoadGameSettings_GraphicsQuality());

        // The stored invert flag is pushed into the controls manager's live state.
        Managers.Controls.SetInvert(Managers.Settings.LoadGameSettings_ControlInvert());

        // The stored language number goes straight to the localization manager; ChangeLanguage
        // only ever saves 0 or 1.
        Managers.LocalizationText.LoadFromSettings(Managers.Settings.LoadLanguage());
    }

    // ------------------------------------------

    public override void OnActivate()
    {
        // Enables the component before the panel lookup, so OnDeactivate is the step that turns it
        // off again.
        enabled = true;
        // The panel is found by the "CAMERA_MENU" tag and its "PANEL_MENU" child only on first
        // activation; if either is absent the chained calls throw here.
        if (panel == null)
        {
            panel = GameObject.FindGameObjectWithTag("CAMERA_MENU").transform.FindChild("PANEL_MENU").gameObject;
        }

        panel.SetActive(true);
        // Creates a fresh set of elements on every activation, which relies on OnDeactivate having
        // destroyed the previous set.
        DrawWindow();
        return;
    }

    // ------------------------------------------

    public override void OnDeactivate()
    {
        // Assumes OnActivate ran first; otherwise panel is still null and this line throws before
        // ClearWindow runs.
        panel.SetActive(false);
        ClearWindow();
        enabled = false;
    }

    // ------------------------------------------

    public override void OnUpdate()
    {
    }

    // ------------------------------------------

    void Awake()
    {
        // The skin name is appended directly to the returned path, so the path must already end
        // with its separator.
        string skinPath = Managers.Screen.GetSkinPath();
        mySkin = Resources.Load(skinPath + "ConfigScreen") as GUISkin;

        if (mySkin == null)
        {
            Debug.LogError("Unable to load skin!");
            return;
        }
        
    }

    // ------------------------------------------

    private void DrawWindow()
    {
        // One font source serves every label on this screen; each label's size is multiplied by
        // scaleToResolution, as the button scales are.
        UIText actionFont = new UIText(Managers.Screen.textToolkit, "action_font", "action_font.png");

        aboutButton = UIButton.create(Managers.Screen.buttonsToolkit, "about.png", "about_highlighted.png", 0, 0);
        // Enlarges the area in which the button shows its highlighted state by 30 on each edge.
        aboutButton.highlightedTouchOffsets = new UIEdgeOffsets(30);
        aboutButton.scale = new Vector3(0.75f, 0.75f, 0.75f) * Managers.Screen.scaleToResolution;
        aboutButton.pixelsFromTopLeft(20, 20);
        aboutButton.onTouchUp += HandleAboutCreditsButtononTouchUp;

        aboutText = actionFont.addTextInstance(Managers.LocalizationText.Get("about_credits_window_title"), 0f, 0f, 0.2f * Managers.Screen.scaleToResolution, 1, Color.white, UITextAlignMode.Center, UITextVerticalAlignMode.Middle);
        // Puts the label under the button and centres it: the first offset is 20 + button height +
        // 20, and the second is 20 + half the button width − half the text width. With a button
        // 100 wide and text 60 wide, the label starts 20 + 50 − 30 = 40 from the left.
        aboutText.pixelsFromTopLeft((int)(20f + (int)(aboutButton.height + 20f)), 20 + (int)((aboutButton.width * 0.5f) - (aboutText.width * 0.5f)));

        playButton = UIButton.create(Managers.Screen.buttonsToolkit, "play.png", "play_highlighted.png", 0, 0);
        playButton.highlightedTouchOffsets = new UIEdgeOffsets(30);
        playButton.scale = new Vector3(0.75f, 0.75f, 0.75f) * Managers.Screen.scaleToResolution;
        // Bottom-right corner; its label is placed above it with the same centring formula
        // measured from the bottom and the right.
        playButton.pixelsFromBottomRight(20, 20);
        playButton.onTouchUp += HandlePlayButton_onTouchUp;

        playText = actionFont.addTextInstance(Managers.LocalizationText.Get("play_label"), 0f, 0f, 0.2f * Managers.Screen.scaleToResolution, 1, Color.white, UITextAlignMode.Center, UITextVerticalAlignMode.Middle);
        playText.pixelsFromBottomRight((int)(20f + (int)(playButton.height + 20f)), 20 + (int)((playButton.width * 0.5f) - (playText.width * 0.5f)));

        shopButton = UIButton.create(Managers.Screen.buttonsToolkit, "shop_btn.png", "shop_btn_highlited.png", 0, 0);
        shopButton.highlightedTouchOffsets = new UIEdgeOffsets(30);
        shopButton.scale = new Vector3(0.75f, 0.75f, 0.75f) * Managers.Screen.scaleToResolution;
        // Top-right corner, mirroring the about button, with its label below it.
        shopButton.pixelsFromTopRight (20, 20);
        shopButton.onTouchUp += HandleShopButtononTouchUp;

        shopText = actionFont.addTextInstance(Managers.LocalizationText.Get("shop_title_label"), 0f, 0f, 0.2f * Managers.Screen.scaleToResolution, 1, Color.white, UITextAlignMode.Center, UITextVerticalAlignMode.Middle);
        shopText.pixelsFromTopRight((int)(20f + (int)(shopButton.height + 20f)), 20 + (int)((shopButton.width * 0.5f) - (shopText.width * 0.5f)));

        
        

        settingsLabelText = actionFont.addTextInstance(Managers.LocalizationText.Get("settings_window_title"), 0f, 0f, 0.4f * Managers.Screen.scaleToResolution, 1, Color.white, UITextAlignMode.Center, UITextVerticalAlignMode.Middle);
        // The title is offset from the top by its own height and moved sideways by 4% of the
        // screen width through the negative second argument.
        settingsLabelText.pixelsFromTop(0 + (int)(settingsLabelText.height ), -(int)(Screen.width * 0.04f));

        // Rows are set by buttonNumber: each bottom offset is a base (20 for labels, 35 or 45 for
        // controls) plus (space + 20) × buttonNumber, and every row first subtracts 0.4.
        float buttonNumber = 4.7F;

        buttonNumber -= 0.4F;
        // space is one thirteenth of 90% of the screen height, times 0.9 and the resolution scale.
        // At height 1000 and scale 1 it is about 62.3, so the audio row (4.3) sits 20 + 82.3 × 4.3
        // ≈ 373 pixels from the bottom.
        float space = (((Screen.height * 0.9f) / 13f) * 0.9f) * Managers.Screen.scaleToResolution;

        audioLabelText = actionFont.addTextInstance(Managers.LocalizationText.Get("audio_label"), 0f, 0f, 0.25f * Managers.Screen.scaleToResolution, 1, Color.white, UITextAlignMode.Center, UITextVerticalAlignMode.Middle);
        audioLabelText.pixelsFromBottomLeft((int)(20 + ((space + 20f) * buttonNumber)), (int)(Screen.width * 0.10f));

        bool isEnabled;
        isEnabled = Managers.Settings.LoadGameSettings_IsMusicEnabled();
        musicToggleButton = UIToggleButton.create(Managers.Screen.tutorialToolkit, "music_off.png", "music_on.png", "music_on.png", 0, 0);
        musicToggleButton.scale = Vector3.one * 0.5F * Managers.Screen.scaleToResolution;
        musicToggleButton.pixelsFromBottomLeft((int)(35 + ((space + 20f) * buttonNumber)), (int)(Screen.width * 0.38f));
        // Saves the new flag, applies it to the audio manager and plays the click sound.
        musicToggleButton.onToggle += delegate(UIToggleButton sender, bool newValue)
            {
                Managers.Settings.SaveGameSettings_IsMusicEnabled(newValue);
                Managers.Audio.SetMusicEnabled(newValue);
                Managers.Audio.PlayBtnSound();
            };
        // The saved state is applied only after the handler has been attached.
        musicToggleButton.selected = isEnabled;

        isEnabled = Managers.Settings.LoadGameSettings_IsSFXEnabled();
        sfxToggleButton = UIToggleButton.create(Managers.Screen.tutorialToolkit, "sfx_off.png", "sfx_on.png", "sfx_on.png", 0, 0);
        sfxToggleButton.scale = Vector3.one * 0.5F * Managers.Screen.scaleToResolution;
        // Sits right of the music toggle: 38% of the screen width plus the music toggle's width
        // plus 60 pixels.
        sfxToggleButton.pixelsFromBottomLeft((int)(35 + ((space + 20f) * buttonNumber)), (int)(Screen.width * 0.38f + musicToggleButton.width + 60f));
        sfxToggleButton.onToggle += delegate(UIToggleButton sender, bool newValue)
            {
                Managers.Settings.SaveGameSettings_IsSFXEnabled(newValue);
                Managers.Audio.SetSFXEnabled(newValue);
                Managers.Audio.PlayBtnSound();
            };
        sfxToggleButton.selected = isEnabled;
        
        buttonNumber = 4.2F;
        buttonNumber -= 0.4F;

        volumeLabelText = actionFont.addTextInstance(Managers.LocalizationText.Get("volume_label"), 0f, 0f, 0.2f * Managers.Screen.scaleToResolution, 1, Color.white, UITextAlignMode.Center, UITextVerticalAlignMode.Middle);
        volumeLabelText.pixelsFromBottomLeft((int)(20 + ((space + 20f) * buttonNumber)), (int)(Screen.width * 0.10f));

        float volume = Managers.Settings.LoadGameSettings_AudioVolume();
        volumeSlider = UISlider.create("scrollerHandle.png", "scrollerBar.png", 0, 0, UISliderLayout.Horizontal, 2, true);
        volumeSlider.scale = new Vector3(1.0f, 1.0f, 1.0f) * 0.6f * Managers.Screen.scaleToResolution;
        volumeSlider.pixelsFromBottomLeft((int)(35 + ((space + 20f) * buttonNumber)), (int)(Screen.width * 0.35f));
        volumeSlider.highlightedTouchOffsets = new UIEdgeOffsets(90, 60, 90, 60);
        // The slider value goes to the listener first, and the value read back from the listener
        // is what gets saved.
        volumeSlider.onChange += delegate(UISlider sender, float val)
            {
                AudioListener.volume = val;
                Managers.Settings.SaveGameSettings_AudioVolume(AudioListener.volume);
            };
        // The slider starts at the saved volume.
        volumeSlider.value = volume;

        buttonNumber = 2.7F;
        buttonNumber -= 0.4F;

        graphicsLabelText = actionFont.addTextInstance(Managers.LocalizationText.Get("graphics_label"), 0f, 0f, 0.25f * Managers.Screen.scaleToResolution, 1, Color.white, UITextAlignMode.Center, UITextVerticalAlignMode.Middle);
        graphicsLabelText.pixelsFromBottomLeft((int)(20 + ((space + 20f) * buttonNumber)), (int)(Screen.width * 0.10f));

        buttonNumber = 2.2F;
        buttonNumber -= 0.4F;

        qualityLabelText = actionFont.addTextInstance(Managers.LocalizationText.Get("quality_label"), 0f, 0f, 0.2f * Managers.Screen.scaleToResolution, 1, Color.white, UITextAlignMode.Center, UITextVerticalAlignMode.Middle);
        qualityLabelText.pixelsFromBottomLeft((int)(20 + ((space + 20f) * buttonNumber)), (int)(Screen.width * 0.10f));

        int quality = Managers.Settings.LoadGameSettings_GraphicsQuality();
        bool[] graphicsChecks = new bool[2];
        // A stored quality other than 0 or 1 throws an index exception here, before either
        // graphics toggle is created.
        graphicsChecks[quality] = true;
        graphicsToggleButton = new UIToggleButton[2];

        // Both quality toggles use the same empty-box art; only their position and label tell them
        // apart.
        graphicsToggleButton[0] = UIToggleButton.create(Managers.Screen.buttonsToolkit, "emptyUp.png", "emptyDown.png", "emptyUp.png", 0, 0);
        graphicsToggleButton[0].scale = new Vector3(1.0F, 1.2F, 1.0F) * 0.4F * Managers.Screen.scaleToResolution;
        graphicsToggleButton[0].pixelsFromBottomLeft((int)(45 + ((space + 20f) * buttonNumber)), (int)(Screen.width * 0.35f));
        // The handler ignores newValue and always calls ChangeGraphics with the button's index, so
        // tapping a selected button leaves it selected.
        graphicsToggleButton[0].onToggle += delegate(UIToggleButton sender, bool newValue)
            {
                ChangeGraphics(0);
            };

        graphicsToggleButton[1] = UIToggleButton.create(Managers.Screen.buttonsToolkit, "emptyUp.png" , "emptyDown.png", "emptyUp.png", 0, 0);
        graphicsToggleButton[1].scale = new Vector3(1.0F, 1.2F, 1.0F) * 0.4F * Managers.Screen.scaleToResolution;
        // The second toggle starts 1 pixel past the first toggle's right edge.
        graphicsToggleButton[1].pixelsFromBottomLeft((int)(45 + ((space + 20f) * buttonNumber)), (int)(Screen.width * 0.35f + graphicsToggleButton[0].width + 1f));
        graphicsToggleButton[1].onToggle += delegate(UIToggleButton sender, bool newValue)
            {
                ChangeGraphics(1);
            };
        // Only the button for the saved quality starts selected.
        graphicsToggleButton[quality].selected = true;

        graphicsToggle1LabelText = actionFont.addTextInstance(Managers.LocalizationText.Get("ToggleQuality1"), 0f, 0f, 0.2f * Managers.Screen.scaleToResolution, 1, Color.white, UITextAlignMode.Center, UITextVerticalAlignMode.Middle);
        // Each quality label is lowered by a quarter of its own height and moved right by 0.6 of
        // its own width from its toggle's left edge, so a longer label moves further right.
        graphicsToggle1LabelText.pixelsFromBottomLeft(
            (int)(-graphicsToggle1LabelText.height *0.25f + (45 + (int)((space + 20f) * buttonNumber))),
            (int)((graphicsToggle1LabelText.width * 0.6f) + (Screen.width * 0.35f)));

        // Uses the "ToggleQuality3" text for the second toggle, which stands for quality index 1.
        graphicsToggle2LabelText = actionFont.addTextInstance(Managers.LocalizationText.Get("ToggleQuality3"), 0f, 0f, 0.2f * Managers.Screen.scaleToResolution, 1, Color.white, UITextAlignMode.Center, UITextVerticalAlignMode.Middle);
        graphicsToggle2LabelText.pixelsFromBottomLeft((int)(-graphicsToggle2LabelText.height * 0.25f + (45 + (int)((space + 20f) * buttonNumber))), (int)((graphicsToggle2LabelText.width * 0.6f) + (Screen.width * 0.35f + graphicsToggleButton[0].width + 1f)));

        buttonNumber = 1f;
        buttonNumber -= 0.4F;

        controlsLabelText = actionFont.addTextInstance(Managers.LocalizationText.Get("controls_label"), 0f, 0f, 0.25f * Managers.Screen.scaleToResolution, 1, Color.white, UITextAlignMode.Center, UITextVerticalAlignMode.Middle);
        controlsLabelText.pixelsFromBottomLeft((int)(20 + ((space + 20f) * buttonNumber)), (int)(Screen.width * 0.10f));

        buttonNumber = 0.5F;
        buttonNumber -= 0.4F;

        controlNavLabelText = actionFont.addTextInstance(Managers.LocalizationText.Get("control_nav_label"), 0f, 0f, 0.2f * Managers.Screen.scaleToResolution, 1, Color.white, UITextAlignMode.Center, UITextVerticalAlignMode.Middle);
        controlNavLabelText.pixelsFromBottomLeft((int)(20 + ((space + 20f) * buttonNumber)), (int)(Screen.width * 0.10f));

        bool invert;
        // The start state comes from the controls manager's live flag, not from settings, so it
        // depends on RestoreSettings or an earlier SetInvert having run.
        invert = Managers.Controls.IsInvert();
        invertControlsToggleButton = UIToggleButton.create(Managers.Screen.buttonsToolkit, "invert_disabled.png", "invert_enabled.png", "invert_enabled.png", 0, 0);
        invertControlsToggleButton.scale = Vector3.one * 0.5F * Managers.Screen.scaleToResolution;
        invertControlsToggleButton.pixelsFromBottomLeft((int)(45 + ((space + 20f) * buttonNumber)), (int)(Screen.width * 0.35f));
        // Plays the click, applies the new flag, then saves it.
        invertControlsToggleButton.onToggle += delegate(UIToggleButton sender, bool newValue)
            {
                Managers.Audio.PlayBtnSound();
                Managers.Controls.SetInvert(newValue);
                Managers.Settings.SaveGameSettings_ControlInvert(newValue);
            };
        invertControlsToggleButton.selected = invert;

        buttonNumber = 6.8F;
        buttonNumber -= 0.4F;
        // 6.8 − 0.4 − 1 = 5.4, which puts the language toggle above the audio rows.
        buttonNumber -= 1;

        bool isPortuguese;
        // Only a stored value of 1 shows the toggle selected; 0 or any other number shows it
        // unselected.
        isPortuguese = Managers.Settings.LoadLanguage() == 1;
        languageToggleButton = UIToggleButton.create(Managers.Screen.buttonsToolkit, "language_en.png", "language_pt.png", "language_pt.png", 0, 0);
        languageToggleButton.scale = Vector3.one * 0.5F * Managers.Screen.scaleToResolution;
        languageToggleButton.pixelsFromBottomLeft((int)(45 + ((space + 20f) * buttonNumber)), (int)(Screen.width * 0.44f));
        languageToggleButton.onToggle += delegate(UIToggleButton sender, bool newValue)
        {
            Managers.Audio.PlayBtnSound();
            ChangeLanguage(newValue);
        };
        languageToggleButton.selected = isPortuguese;
    }

    // ------------------------------------------

    void ChangeGraphics(int index)
    {
        // Makes the pair behave as radio buttons. For index 1, button 0 is cleared and button 1 is
        // selected, then 1 is saved and applied as the quality level.
        if (index != 0)
        {
            graphicsToggleButton[0].selected = false;
        }
        if (index != 1)
        {
            graphicsToggleButton[1].selected = false;
        }

        graphicsToggleButton[index].selected = true;

        Managers.Audio.PlayBtnSound();

        Managers.Settings.SaveGameSettings_GraphicsQuality(index);
        Utils.SetQualityLevel(index);
    }

    // ------------------------------------------

    void ChangeLanguage(bool isSelected)
    {
        // Maps the toggle state to a language number (unselected is 0, selected is 1), saves it
        // and reloads the text before the screen refresh.
        if(isSelected == false)
        {
            Managers.Settings.SaveLanguage(0);
            Managers.LocalizationText.LoadFromSettings (0);
        }
        else
        {
            Managers.Settings.SaveLanguage(1);
            Managers.LocalizationText.LoadFromSettings (1);
        }

        // Asks the screen manager to refresh the current screen after the new text is loaded.
        Managers.Screen.RefreshCurrentScreen();
    }

    // ------------------------------------------

    private void ClearWindow()
    {
        // Removes only the three named touch handlers; the anonymous toggle and slider handlers
        // are never detached and go away with their destroyed elements. Every field here must have
        // been set by DrawWindow, or the calls throw.
        playButton.onTouchUp -= HandlePlayButton_onTouchUp;
        shopButton.onTouchUp -= HandleShopButtononTouchUp;
        aboutButton.onTouchUp -= HandleAboutCreditsButtononTouchUp;

        aboutButton.destroy();
        playButton.destroy();
        shopButton.destroy();

        aboutText.destroy();
        playText.destroy();
        shopText.destroy();

        settingsLabelText.destroy();
        audioLabelText.destroy();
        volumeLabelText.destroy();
        graphicsLabelText.destroy();
        qualityLabelText.destroy();
        controlsLabelText.destroy();
        controlNavLabelText.destroy();

        languageToggleButton.destroy();
        invertControlsToggleButton.destroy();
        volumeSlider.destroy();
        musicToggleButton.destroy();
        sfxToggleButton.destroy();

        graphicsToggleButton[0].destroy();
        graphicsToggleButton[1].destroy();

        graphicsToggle1LabelText.destroy();
        graphicsToggle2LabelText.destroy();
    }


    // ------------------------------------------
    // Event Handlers
    // ------------------------------------------

    void HandleAboutCreditsButtononTouchUp(UIButton obj)
    {
        // Each navigation handler plays the click sound before asking the screen manager to change
        // screens.
        Managers.Audio.PlayBtnSound();
        Managers.Screen.EnterAboutCreditsScreen();
    }

    // ------------------------------------------

    void HandleShopButtononTouchUp(UIButton obj)
    {
        // Leaves for the shop screen.
        Managers.Audio.PlayBtnSound();
        Managers.Screen.EnterShopScreen();
    }

    // ------------------------------------------

    void HandlePlayButton_onTouchUp(UIButton obj)
    {
        // Goes back to the main menu screen.
        Managers.Audio.PlayBtnSound();
        Managers.Screen.EnterMainMenuScreen();
    }
}
