/*
 * A settings screen for audio volume, music and sound-effect switches, graphics quality and
 * inverted controls, offered in two forms. OnActivate turns the component on and DrawWindow builds
 * sprite-based labels, toggles and a slider. Their callbacks save each change through
 * Managers.Settings and apply it through Managers.Audio, Utils.SetQualityLevel or
 * Managers.Controls. OnDeactivate calls ClearWindow to destroy those objects. Display instead
 * draws an immediate-mode GUI window with the skin loaded in Awake; it reads the stored settings
 * on every pass and saves only values the user changed.
 */
using UnityEngine;

public class ConfigScreen : GenericScreen
{
	/// <summary>
	/// Loaded in Awake and assigned to GUI.skin by Display, so Awake must run before the first
	/// Display call.
	/// </summary>
	public GUISkin mySkin;

	/// <summary>
	/// The text and control fields below are created by DrawWindow and destroyed by ClearWindow;
	/// they stay null until DrawWindow runs.
	/// </summary>
	UITextInstance settingsLabelText;
	UITextInstance audioLabelText;
	UITextInstance volumeLabelText;

	UITextInstance graphicsLabelText;
	UITextInstance qualityLabelText;

	UITextInstance controlsLabelText;
	UITextInstance controlNavLabelText;
	
	UITextInstance graphicsToggle1LabelText;
	UITextInstance graphicsToggle2LabelText;

	UIToggleButton invertControlsToggleButton;
	UIToggleButton musicToggleButton;
	UIToggleButton sfxToggleButton;
	/// <summary>
	/// Holds two buttons whose index equals the graphics quality level they select; ChangeGraphics
	/// keeps exactly one of them selected.
	/// </summary>
	UIToggleButton[] graphicsToggleButton;
	UISlider volumeSlider;


	public ConfigScreen()
	{
	}
	
	// Use this for initialization
	void Awake () 
	{
		// The skin name is appended directly to the returned path with no separator added, so the
		// path must already end in whatever Resources.Load expects.
		string skinPath = Managers.Screen.GetSkinPath();
		mySkin = Resources.Load(skinPath + "ConfigScreen") as GUISkin;
		// On failure the error is logged and mySkin stays null; nothing else in Awake is skipped,
		// since the return is the last statement.
		if (mySkin == null) {
			Debug.LogError("Unable to load skin!");
			return;
		}
	}
	
	void Start () 
	{
	}
	
	public override void OnActivate ()
	{
		// Set before building the window because OnDeactivate uses this flag to decide whether
		// there is anything to clear.
		enabled = true;
		DrawWindow();
	}

	public override void OnDeactivate ()
	{
		// Makes a second deactivation without an activation in between do nothing, so ClearWindow
		// is not run twice on the same objects.
		if (!enabled)
			return;

		ClearWindow();
		enabled = false;
	}

	public override void OnUpdate ()
	{
	}
	
	/// <summary>
	/// Issues GUI calls, so it only has an effect when invoked during Unity's OnGUI pass.
	/// </summary>
	public void Display()
	{
		GUI.skin = mySkin;
		DisplaySettingsWindow();
	}

	void DisplaySettingsWindow()
	{
		// The window takes 15% and 10% of the screen as its left and top offsets and 71.7% by 80%
		// as its size, for example (150, 80, 717, 640) on a 1000x800 screen.
		Rect windowRect = new Rect(Screen.width * 0.15f, Screen.height * 0.1f, Screen.width * .717f, Screen.height * .8f);
		windowRect = GUI.Window (0, windowRect, DisplaySettingsMenu, Managers.LocalizationText.Get("settings_label"));
	}
	
	void DisplaySettingsMenu(int windowID)
	{
		// Layout example on a 1000x800 screen: windowHeight 584, rowHeight 146, rowMiddle 73,
		// padding 70, so rows start at y 70, 216 and 362; each section's title sits at its row
		// start and its entry half a row lower.
		const int numRows = 4;
		float windowHeight = Screen.height * .73f;
		float rowHeight = windowHeight / numRows;
		float rowMiddle = rowHeight / 2;
		
		float padding = Screen.width * 0.07f;
		float row1Position = padding;
		float row2Position = row1Position + rowHeight;
		float row3Position = row2Position + rowHeight;
		float row4Position = row3Position + rowHeight;
		
		float windowWidth = Screen.width * .73f;
		float windowMiddle = windowWidth / 2;
		
		float leftPad = 20f;
		float entryLeftPad = 0 + leftPad;
		// Same example: windowWidth 730, windowMiddle 365, controls start at x 292, and
		// sliderWidth is about 121.7.
		float middlePosition = windowWidth / 2.5f; 
		float labelWidth = 130;
		float labelHeight = 45;
		float sliderWidth = windowMiddle / 3;
		
		GUI.Label(new Rect(entryLeftPad, row1Position, labelWidth, labelHeight), Managers.LocalizationText.Get("audio_label"), "SettingsTypeTitleLabel");
		GUI.Label(new Rect(entryLeftPad, row1Position + rowMiddle, labelWidth, labelHeight), Managers.LocalizationText.Get("volume_label"), "SettingsEntryTitleLabel");

		
		// The stored volume is pushed into AudioListener on every pass before the slider is drawn,
		// so the slider always starts from the saved value, and a new value is saved only when the
		// slider returns something different.
		float initAudioVolume = Managers.Settings.LoadGameSettings_AudioVolume();
		AudioListener.volume = initAudioVolume;
		AudioListener.volume = GUI.HorizontalSlider(new Rect(middlePosition, row1Position + rowMiddle, windowMiddle, labelHeight), AudioListener.volume, 0.0f, 1.0f);
		if (AudioListener.volume !=	initAudioVolume)
			Managers.Settings.SaveGameSettings_AudioVolume(AudioListener.volume);


		bool initMusicEnabled = Managers.Settings.LoadGameSettings_IsMusicEnabled();
		// The toggle's checked state stands for music being off, so the stored flag is negated
		// going in and the result negated coming out; saving, applying and the click sound happen
		// only on an actual change.
		bool newMusicEnabled = !GUI.Toggle(new Rect(middlePosition + sliderWidth * .1f, row1Position + labelHeight * .25f, sliderWidth * .7f, labelHeight * .7f), !initMusicEnabled, string.Empty, "MusicToggle");
		if (newMusicEnabled != initMusicEnabled)
		{
			Managers.Settings.SaveGameSettings_IsMusicEnabled(newMusicEnabled);
			Managers.Audio.SetMusicEnabled(newMusicEnabled);
			Managers.Audio.PlayBtnSound();
		}

		bool initSFXEnabled = Managers.Settings.LoadGameSettings_IsSFXEnabled();
		// Same inverted scheme as the music toggle, placed one sliderWidth further right (offset
		// 1.1 instead of 0.1).
		bool newSFXEnabled = !GUI.Toggle(new Rect(middlePosition + sliderWidth * 1.1f, row1Position + labelHeight * .25f, sliderWidth * .7f, labelHeight * .7f), !initSFXEnabled, string.Empty, "SfxToggle");
		if (newSFXEnabled != initSFXEnabled)
		{
			Managers.Settings.SaveGameSettings_IsSFXEnabled(newSFXEnabled);
			Managers.Audio.SetSFXEnabled(newSFXEnabled);
			Managers.Audio.PlayBtnSound();
		}
		

		GUI.Label(new Rect(entryLeftPad, row2Position, labelWidth, labelHeight), Managers.LocalizationText.Get("graphics_label"), "SettingsTypeTitleLabel");
		GUI.Label(new Rect(entryLeftPad, row2Position + rowMiddle, labelWidth, labelHeight), Managers.LocalizationText.Get("quality_label"), "SettingsEntryTitleLabel");

		float posX1 = middlePosition;
		float posX2 = middlePosition + windowMiddle * 0.5f - sliderWidth * 0.5f;
		float posX3 = middlePosition + windowMiddle - sliderWidth;
		// The saved quality indexes a two-element array, so it must be 0 or 1; the array is
		// rebuilt each pass with only that entry true.
		int initGraphicsQuality = Managers.Settings.LoadGameSettings_GraphicsQuality();
		bool[] newGraphicsQuality = new bool[2];
		newGraphicsQuality[initGraphicsQuality] = true;
		newGraphicsQuality[0] = GUI.Toggle(new Rect(posX1, row2Position + rowMiddle, sliderWidth, labelHeight), newGraphicsQuality[0], Managers.LocalizationText.Get("ToggleQuality1"));
		newGraphicsQuality[1] = GUI.Toggle(new Rect(posX2, row2Position + rowMiddle, sliderWidth, labelHeight), newGraphicsQuality[1], Managers.LocalizationText.Get("ToggleQuality3"));
		
		// The first entry that is now true and is not the saved level becomes the new level.
		// Example: saved 0, user clicks the second toggle, array becomes {true, true}, j = 1
		// matches and 1 is saved. Unchecking the current toggle matches nothing, so the level
		// cannot be cleared.
		for (int j = 0; j < newGraphicsQuality.Length; j++) {
			if (j != initGraphicsQuality && newGraphicsQuality[j]) {
				Managers.Audio.PlayBtnSound();
				Managers.Settings.SaveGameSettings_GraphicsQuality(j);
				Utils.SetQualityLevel(j);
				break;
			}
		}




		
		GUI.Label(new Rect(entryLeftPad, row3Position, labelWidth, labelHeight), Managers.LocalizationText.Get("controls_label"), "SettingsTypeTitleLabel");
		GUI.Label(new Rect(entryLeftPad, row3Position + rowMiddle, labelWidth, labelHeight), Managers.LocalizationText.Get("control_nav_label"), "SettingsEntryTitleLabel");

		int initControl = Managers.Settings.LoadGameSettings_Control();
	}


	void DrawWindow()
	{
		// All labels below share this one UIText, built from the text toolkit with the action
		// font.
		UIText text = new UIText(Managers.Screen.textToolkit, "action_font", "action_font.png");

		// Vertical positions follow 20 + (spacing + 20) * offset; on an 800-pixel-high screen
		// spacing is about 44.3, so the title at offset 5.5 lands at 20 + (int)(64.3 * 5.5) = 373
		// pixels from the bottom. Every offset has 0.4 subtracted.
		float spacing = Screen.height * 0.9f / 13 * 0.8f;
		float offsetFromBottom = 5.9f;
		offsetFromBottom -= .4f;
		settingsLabelText = text.addTextInstance(Managers.LocalizationText.Get("settings_window_title"), 0f, 0, .4f * Managers.Screen.scaleToResolution, 1, Color.white, UITextAlignMode.Center, UITextVerticalAlignMode.Middle);
		settingsLabelText.pixelsFromBottom(20 + (int)((spacing + 20) * offsetFromBottom), -(int) (Screen.width * .001f));

		offsetFromBottom = 4.7f;
		offsetFromBottom -= .4f;
		audioLabelText = text.addTextInstance(Managers.LocalizationText.Get("audio_label"), 0f, 0, .25f * Managers.Screen.scaleToResolution, 1, Color.white, UITextAlignMode.Center, UITextVerticalAlignMode.Middle);
		audioLabelText.pixelsFromBottomLeft(20+(int)((spacing + 20)*offsetFromBottom), (int)(Screen.width*.1f));

		bool musicEnabled = Managers.Settings.LoadGameSettings_IsMusicEnabled();
		musicToggleButton = UIToggleButton.create(Managers.Screen.tutorialToolkit, "music_off.png", "music_on.png", "music_on.png", 0, 0);
		musicToggleButton.scale = Vector3.one * .5f * Managers.Screen.scaleToResolution;
		// Controls use a base of 35 or 45 instead of the labels' 20, placing them slightly higher
		// than a label with the same offset.
		musicToggleButton.pixelsFromBottomLeft(35+(int)((spacing + 20)*offsetFromBottom), (int)(Screen.width * .38f));
		// Saves the new flag, applies it to the audio manager and plays the click sound.
		musicToggleButton.onToggle += delegate(UIToggleButton sender, bool newValue) {
			Managers.Settings.SaveGameSettings_IsMusicEnabled(newValue);
			Managers.Audio.SetMusicEnabled(newValue);
			Managers.Audio.PlayBtnSound();
		}; 
		musicToggleButton.selected = musicEnabled;

		bool sfxEnabled = Managers.Settings.LoadGameSettings_IsSFXEnabled();
		sfxToggleButton = UIToggleButton.create(Managers.Screen.tutorialToolkit, "sfx_off.png", "sfx_on.png", "sfx_on.png", 0, 0);
		sfxToggleButton.scale = Vector3.one * .5f * Managers.Screen.scaleToResolution;
		// Placed to the right of the music button by that button's width plus 60 pixels, so the
		// music button must be created and scaled first.
		sfxToggleButton.pixelsFromBottomLeft(35+(int)((spacing + 20)*offsetFromBottom), (int)(Screen.width * .38f + musicToggleButton.width + 60));
		sfxToggleButton.onToggle += delegate(UIToggleButton sender, bool newValue) {
			Managers.Settings.SaveGameSettings_IsSFXEnabled(newValue);
			Managers.Audio.SetSFXEnabled(newValue);
			Managers.Audio.PlayBtnSound();
		}; 
		sfxToggleButton.selected = sfxEnabled;


		offsetFromBottom = 4.2f;
		offsetFromBottom -= .4f;
		volumeLabelText = text.addTextInstance(Managers.LocalizationText.Get("volume_label"), 0f, 0, .2f * Managers.Screen.scaleToResolution, 1, Color.white, UITextAlignMode.Center, UITextVerticalAlignMode.Middle);
		volumeLabelText.pixelsFromBottomLeft(20+(int)((spacing + 20)*offsetFromBottom), (int)(Screen.width*.1f));

		float initAudioVolume = Managers.Settings.LoadGameSettings_AudioVolume();
		volumeSlider = UISlider.create("scrollerHandle.png", "scrollerBar.png", 0, 0, UISliderLayout.Horizontal, 2, true);
		volumeSlider.scale = new Vector3(1,1,1) * .6f * Managers.Screen.scaleToResolution;
		volumeSlider.pixelsFromBottomLeft(35+(int)((spacing + 20)*offsetFromBottom), (int)(Screen.width * .35f));
		volumeSlider.highlightedTouchOffsets = new UIEdgeOffsets(90, 60, 90, 60);
		// The listener volume is set before saving, and the saved value is read back from
		// AudioListener.
		volumeSlider.onChange += delegate(UISlider sender, float val) {
			AudioListener.volume = val;
			Managers.Settings.SaveGameSettings_AudioVolume(AudioListener.volume);
		};
		volumeSlider.value = initAudioVolume;




		offsetFromBottom = 2.7f;
		offsetFromBottom -= .4f;
		graphicsLabelText = text.addTextInstance(Managers.LocalizationText.Get("graphics_label"), 0f, 0, .25f * Managers.Screen.scaleToResolution, 1, Color.white, UITextAlignMode.Center, UITextVerticalAlignMode.Middle);
		graphicsLabelText.pixelsFromBottomLeft(20+(int)((spacing + 20)*offsetFromBottom), (int)(Screen.width*.1f));

		offsetFromBottom = 2.2f;
		offsetFromBottom -= .4f;
		qualityLabelText = text.addTextInstance(Managers.LocalizationText.Get("quality_label"), 0f, 0, .2f * Managers.Screen.scaleToResolution, 1, Color.white, UITextAlignMode.Center, UITextVerticalAlignMode.Middle);
		qualityLabelText.pixelsFromBottomLeft(20+(int)((spacing + 20)*offsetFromBottom), (int)(Screen.width*.1f));

		// As in the immediate-mode menu, the saved level must be 0 or 1 because it indexes the
		// two-element button array.
		int initGraphicsQuality = Managers.Settings.LoadGameSettings_GraphicsQuality();
		bool[] newGraphicsQuality = new bool[2];
		newGraphicsQuality[initGraphicsQuality] = true;

		graphicsToggleButton = new UIToggleButton[2];

		graphicsToggleButton[0] = UIToggleButton.create(Managers.Screen.buttonsToolkit, "emptyUp.png", "emptyDown.png", "emptyUp.png", 0, 0);
		graphicsToggleButton[0].scale = new Vector3(1,1.2f,1) * .4f * Managers.Screen.scaleToResolution;
		graphicsToggleButton[0].pixelsFromBottomLeft(45+(int)((spacing + 20)*offsetFromBottom), (int)(Screen.width * .35f));
		// Both buttons ignore newValue and call ChangeGraphics with their own index, so clicking
		// the selected button keeps it selected and the pair acts as radio buttons.
		graphicsToggleButton[0].onToggle += delegate(UIToggleButton sender, bool newValue) {
			ChangeGraphics(0);
		}; 

		graphicsToggleButton[1] = UIToggleButton.create(Managers.Screen.buttonsToolkit, "emptyUp.png", "emptyDown.png", "emptyUp.png", 0, 0);
		graphicsToggleButton[1].scale = new Vector3(1,1.2f,1) * .4f * Managers.Screen.scaleToResolution;
		// Offset from the first button by its width plus one pixel, which requires the first
		// button to be scaled beforehand.
		graphicsToggleButton[1].pixelsFromBottomLeft(45+(int)((spacing + 20)*offsetFromBottom), (int)(Screen.width * .35f + graphicsToggleButton[0].width + 1));
		graphicsToggleButton[1].onToggle += delegate(UIToggleButton sender, bool newValue) {
			ChangeGraphics(1);
		}; 

		graphicsToggleButton[initGraphicsQuality].selected = true;

		graphicsToggle1LabelText = text.addTextInstance(Managers.LocalizationText.Get("ToggleQuality1"), 0f, 0, .2f * Managers.Screen.scaleToResolution, 1, Color.white, UITextAlignMode.Center, UITextVerticalAlignMode.Middle);
		// The label is lowered by a quarter of its own height from the button's row and moved
		// right by 0.6 of its own width from the button's left edge.
		graphicsToggle1LabelText.pixelsFromBottomLeft((int)(-graphicsToggle1LabelText.height * .25f + (45+(int)((spacing + 20)*offsetFromBottom))), (int)(graphicsToggle1LabelText.width * .6f + Screen.width * .35f));

		graphicsToggle2LabelText = text.addTextInstance(Managers.LocalizationText.Get("ToggleQuality3"), 0f, 0, .2f * Managers.Screen.scaleToResolution, 1, Color.white, UITextAlignMode.Center, UITextVerticalAlignMode.Middle);
		graphicsToggle2LabelText.pixelsFromBottomLeft((int)(-graphicsToggle2LabelText.height * .25f + (45+(int)((spacing + 20)*offsetFromBottom))), (int)(graphicsToggle2LabelText.width * .6f + Screen.width * .35f + graphicsToggleButton[0].width + 1));




		offsetFromBottom = 1;
		offsetFromBottom -= .4f;
		controlsLabelText = text.addTextInstance(Managers.LocalizationText.Get("controls_label"), 0f, 0, .25f * Managers.Screen.scaleToResolution, 1, Color.white, UITextAlignMode.Center, UITextVerticalAlignMode.Middle);
		controlsLabelText.pixelsFromBottomLeft(20+(int)((spacing + 20)*offsetFromBottom), (int)(Screen.width*.1f));
		
		offsetFromBottom = .5f;
		offsetFromBottom -= .4f;
		controlNavLabelText = text.addTextInstance(Managers.LocalizationText.Get("control_nav_label"), 0f, 0, .2f * Managers.Screen.scaleToResolution, 1, Color.white, UITextAlignMode.Center, UITextVerticalAlignMode.Middle);
		controlNavLabelText.pixelsFromBottomLeft(20+(int)((spacing + 20)*offsetFromBottom), (int)(Screen.width*.1f));

		// The initial state comes from Managers.Controls, while a change is written both to
		// Managers.Controls and to saved settings.
		bool invertControls = Managers.Controls.IsInvert();
		invertControlsToggleButton = UIToggleButton.create(Managers.Screen.buttonsToolkit, "invert_disabled.png", "invert_enabled.png", "invert_enabled.png", 0, 0);
		invertControlsToggleButton.scale = Vector3.one * .5f * Managers.Screen.scaleToResolution;
		invertControlsToggleButton.pixelsFromBottomLeft(45+(int)((spacing + 20)*offsetFromBottom), (int)(Screen.width * .35f));
		invertControlsToggleButton.onToggle += delegate(UIToggleButton sender, bool newValue) {
			Managers.Audio.PlayBtnSound();
			Managers.Controls.SetInvert(newValue);
			Managers.Settings.SaveGameSettings_ControlInvert(newValue);
		}; 
		invertControlsToggleButton.selected = invertControls;
	}

	/// <summary>
	/// Deselects the other button, selects the chosen one, plays the click sound, then saves and
	/// applies the level; index must be 0 or 1.
	/// </summary>
	void ChangeGraphics(int index)
	{
		Debug.Log("ChangeGraphics");
		if (index != 0)
			graphicsToggleButton[0].selected = false;
		if (index != 1)
			graphicsToggleButton[1].selected = false;
		graphicsToggleButton[index].selected = true;
		Managers.Audio.PlayBtnSound();
		Managers.Settings.SaveGameSettings_GraphicsQuality(index);
		Utils.SetQualityLevel(index);
	}

	/// <summary>
	/// Each element is null-checked, but the graphicsToggleButton array itself is indexed directly,
	/// so DrawWindow must have created it before this runs.
	/// </summary>
	void ClearWindow()
	{
		if (settingsLabelText != null)
			settingsLabelText.destroy();

		if (audioLabelText != null)
			audioLabelText.destroy();

		if (volumeLabelText != null)
			volumeLabelText.destroy();



		if (graphicsLabelText != null)
			graphicsLabelText.destroy();

		if (qualityLabelText != null)
			qualityLabelText.destroy();



		if (controlsLabelText != null)
			controlsLabelText.destroy();

		if (controlNavLabelText != null)
			controlNavLabelText.destroy();




		if (invertControlsToggleButton != null)
			invertControlsToggleButton.destroy();

		if (volumeSlider != null)
			volumeSlider.destroy();

		if (musicToggleButton != null)
			musicToggleButton.destroy();

		if (sfxToggleButton != null)
			sfxToggleButton.destroy();

		if (graphicsToggleButton[0] != null)
			graphicsToggleButton[0].destroy();

		if (graphicsToggleButton[1] != null)
			graphicsToggleButton[1].destroy();




		if (graphicsToggle1LabelText != null)
			graphicsToggle1LabelText.destroy();

		if (graphicsToggle2LabelText != null)
			graphicsToggle2LabelText.destroy();
	}

}
