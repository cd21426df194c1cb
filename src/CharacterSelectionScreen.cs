/*
 * Runs the character selection screen: it builds touch buttons and labels, loads the saved
 * character index, and shows that character's model, name and stat bars. OnActivate must call
 * DrawWindow before LoadSettings, because GetCharData switches the visibility of buttons that
 * DrawWindow creates. The prev and next handlers step _charIndex with wrap-around, then refresh
 * the data and respawn the model under the holder object. OnGUI draws the stats and eases the main
 * camera each call, and the play, back and unlock buttons hand control to other screens through
 * Managers.Screen.
 */
using UnityEngine;
using System.Collections;

public class CharacterSelectionScreen : GenericScreen
{
    #region UI_Constants

    /// <summary>
    /// Lower bound used by CalcRowHeight, so a row never gets shorter than 50 px on small screens.
    /// </summary>
    private const float MINIMUM_ROW_HEIGHT = 50F;

    #endregion UI_Constants

    #region UI Objects

    public GUISkin guiSkin;
    private GameObject panel;

    /// <summary>
    /// Fraction of Screen.width by which the arrows, the locked message, the stats and the name are
    /// shifted left; at 1000 px wide that is 100 px.
    /// </summary>
    private float panel_x_from_center_percent = 0.1f;

    #endregion UI Objects

    #region in-game object
    //  Character Selection
    private int _charIndex;
    /// <summary>
    /// Number of entries in Managers.Data.Characters.items, read on load; ValidateIndex wraps
    /// _charIndex within 0.._charCount-1.
    /// </summary>
    private int _charCount;

    private CharacterData _charData;

    /// <summary>
    /// Assigned from outside this class; while it is null, AdjustCameraPositionToObject leaves the
    /// camera alone.
    /// </summary>
    public GameObject _spawnObject;
    /// <summary>
    /// Reassigned in LoadSettings to the panel's "CharacterHolder" child, which parents the spawned
    /// model.
    /// </summary>
    public GameObject _spawnHolderObject;

    public GameObject nextBtn;
    public GameObject prevBtn;

    #endregion in-game object

    public GUISkin ChangingRoomGuiSkin;

    private UnlockModalWindow modalWindow;

    private UIButton prevButton;
    private UIButton nextButton;
    private UIButton backButton;
    private UIButton playButton;
    private UIButton unlockButton;

    private UITextInstance screenNameText;
    private UITextInstance backButtonText;
    private UITextInstance playButtonText;
    private UITextInstance unlockButtonText;
    private UITextInstance lockedMessageText;

    #region in-game properties

    private GameObject _characterMesh;

    public TextMesh TEXT;

    /// <summary>
    /// Read and cleared once in OnGUI, which then calls ShowChangeCharacterButtons.
    /// </summary>
    bool model_dialog_closing_flag = false;

    private GameObject menu_scenario;

    #endregion in-game properties

    public override void OnActivate()
    {
        // Enabling the component lets Unity call OnGUI again; OnDeactivate disables it to stop the
        // stat drawing and camera easing.
        enabled = true;

        // Must come before LoadSettings, since GetCharData sets hidden on playButton, unlockButton
        // and their texts.
        DrawWindow();

        LoadSettings();

        // panel is only known after LoadSettings has looked it up.
        panel.SetActive(true);

        Managers.Audio.PlayMusic(AudioManager.SCREEN_TYPE.CHAR_MENU);
    }

    public override void OnDeactivate()
    {
        // Buttons and texts are rebuilt on every activation, so they are destroyed here rather
        // than kept.
        ClearWindow();
        ClearModalWindow();

        if (panel != null)
        {
            panel.SetActive(false);
        }

        enabled = false;
    }

    public override void OnUpdate()
    {
    }

    void Awake()
    {
        // The skin path comes from the screen manager and the asset name is appended, so skin
        // assets for each path must sit under Resources.
        string skin_path = Managers.Screen.GetSkinPath();

        guiSkin = Resources.Load(skin_path + "ChangingRoomGuiSkin") as GUISkin;

        if (guiSkin == null)
        {
            Debug.LogError("Unable to load skin!");
            return;
        }
    }

    private void LoadSettings()
    {
        panel = transform.FindChild("PANEL_CHAR_MENU").gameObject;

        if (panel == null)
        {
            Debug.LogWarning("CharacterSelectionScreen - PANEL_CHAR_MENU NOT FOUND");
        }
        
        _spawnHolderObject = panel.transform.FindChild("CharacterHolder").gameObject;

        // The saved id is used directly as a list index; it must lie in 0.._charCount-1, since
        // ValidateIndex is not applied on load.
        _charIndex = Managers.Settings.LoadCharacterModelId();

        // Used by ValidateIndex; a list of 4 gives a valid range of 0 to 3.
        _charCount = Managers.Data.Characters.items.Count;

        GetCharData();

        InstantiateCharacterModel();
    }

    private void DrawWindow()
    {
        // Leftover width value that no later statement reads.
        float left_width = (Screen.width) * 0.55f;

        UIText actionFont = new UIText(Managers.Screen.textToolkit, "action_font", "action_font.png");

        // Back button sits in the top-left corner and its label is placed beneath it.
        backButton = UIButton.create(Managers.Screen.buttonsToolkit, "close.png", "close_highlighted.png", 0, 0);
        backButton.highlightedTouchOffsets = new UIEdgeOffsets(30);
        backButton.scale = new Vector3(0.75f, 0.75f, 0.75f) * Managers.Screen.scaleToResolution;
        backButton.pixelsFromTopLeft(0, 0);
        backButton.onTouchUp += HandleBackButton_onTouchUp;

        backButtonText = actionFont.addTextInstance(Managers.LocalizationText.Get("back_label"), 0, 0, 0.2f * Managers.Screen.scaleToResolution, 1, Color.white, UITextAlignMode.Center, UITextVerticalAlignMode.Middle);
        // Label sits 20 px below the button and is centred on it: with a 100 px button and a 60 px
        // label the left offset is 50 - 30 = 20.
        backButtonText.pixelsFromTopLeft(0 + (int)(backButton.height) + 20, 0 + (int)(backButton.width * 0.5f - backButtonText.width * 0.5f));

        screenNameText = actionFont.addTextInstance(Managers.LocalizationText.Get("select_char_label"), 0, 0, 0.32f * Managers.Screen.scaleToResolution, 1, Color.white, UITextAlignMode.Center, UITextVerticalAlignMode.Middle);
        screenNameText.pixelsFromTopRight((int)(backButton.height * 0.3f), 20);

        playButton = UIButton.create(Managers.Screen.buttonsToolkit, "play.png", "play_highlighted.png", 0, 0);
        playButton.highlightedTouchOffsets = new UIEdgeOffsets(30);
        playButton.scale = new Vector3(0.75f, 0.75f, 0.75f) * Managers.Screen.scaleToResolution;
        // Play and unlock buttons share the same bottom-right spot; GetCharData shows exactly one
        // of them and its label.
        playButton.pixelsFromBottomRight(20, 20);
        playButton.onTouchUp += HandlePlayButton_onTouchUp;

        playButtonText = actionFont.addTextInstance(Managers.LocalizationText.Get("play_label"), 0, 0, 0.2f * Managers.Screen.scaleToResolution, 1, Color.white, UITextAlignMode.Center, UITextVerticalAlignMode.Middle);
        playButtonText.pixelsFromBottomRight(20 + (int)(playButton.height) + 20, 20 + (int)(playButton.width * 0.5f - playButtonText.width * 0.5f));


        unlockButton = UIButton.create(Managers.Screen.buttonsToolkit, "shop_btn.png", "shop_btn_highlited.png", 0, 0);
        unlockButton.highlightedTouchOffsets = new UIEdgeOffsets(30);
        unlockButton.scale = new Vector3(0.75f, 0.75f, 0.75f) * Managers.Screen.scaleToResolution;
        unlockButton.pixelsFromBottomRight(20, 20);
        unlockButton.onTouchUp += HandleUnlockButton_onTouchUp;

        unlockButtonText = actionFont.addTextInstance(Managers.LocalizationText.Get("shop_title_label"), 0, 0, 0.2f * Managers.Screen.scaleToResolution, 1, Color.white, UITextAlignMode.Center, UITextVerticalAlignMode.Middle);
        unlockButtonText.pixelsFromBottomRight(20 + (int)(unlockButton.height) + 20, 20 + (int)(unlockButton.width * 0.5f - unlockButtonText.width * 0.5f));

        lockedMessageText = actionFont.addTextInstance(Managers.LocalizationText.Get("char_locked_msg_label"), 0,0, 0.13f * Managers.Screen.scaleToResolution, 1, Color.white, UITextAlignMode.Center, UITextVerticalAlignMode.Middle);
        // Message is placed with a horizontal shift of -(0.1 + 0.018) of the screen width plus 20
        // px, following the left-shifted panel.
        lockedMessageText.pixelsFromCenter((int)(Screen.height * 0.26f), 20 + (int)(-(panel_x_from_center_percent + 0.018f) * Screen.width));

        prevButton = UIButton.create(Managers.Screen.buttonsToolkit, "arrow_white_red_left.png", "arrow_white_red_left_highlighted.png", 0, 0);
        prevButton.highlightedTouchOffsets = new UIEdgeOffsets(30);
        prevButton.scale = new Vector3(0.85f, 0.85f, 0.85f) * Managers.Screen.scaleToResolution;
        // Horizontal offset is (-0.33 - 0.1) of the screen width, so at 1000 px wide the left
        // arrow sits 430 px left of centre.
        prevButton.pixelsFromCenter((int)(0.09f * Screen.height), (int)((-0.33f - panel_x_from_center_percent) * Screen.width));
        prevButton.onTouchUp += HandlePrevButton_onTouchUp;

        nextButton = UIButton.create(Managers.Screen.buttonsToolkit, "arrow_white_red_right.png", "arrow_white_red_right_highlighted.png", 0, 0);
        nextButton.highlightedTouchOffsets = new UIEdgeOffsets(30);
        nextButton.scale = new Vector3(0.85f, 0.85f, 0.85f) * Managers.Screen.scaleToResolution;
        // Horizontal offset is (0.32 - 0.1) of the screen width, 220 px right of centre at 1000 px
        // wide, keeping both arrows around the shifted panel.
        nextButton.pixelsFromCenter((int)(0.09f * Screen.height), (int)((0.32f - panel_x_from_center_percent) * Screen.width));
        nextButton.onTouchUp += HandleNextButton_onTouchUp;
    }

    private void ClearWindow()
    {
        // Each handler is unsubscribed before its button is destroyed, so a stale button cannot
        // call back into this screen.
        backButton.onTouchUp -= HandleBackButton_onTouchUp;
        backButton.destroy();
        backButtonText.destroy();

        prevButton.onTouchUp -= HandlePrevButton_onTouchUp;
        prevButton.destroy();
        
        nextButton.onTouchUp -= HandleNextButton_onTouchUp;
        nextButton.destroy();
    
        playButton.onTouchUp -= HandlePlayButton_onTouchUp;
        playButton.destroy();
        playButtonText.destroy();

        unlockButton.onTouchUp -= HandleUnlockButton_onTouchUp;
        unlockButton.destroy();

        unlockButtonText.destroy();
        lockedMessageText.destroy();

        screenNameText.destroy();
    }

    private void ClearModalWindow()
    {
        // DestroyWindow is skipped when no modal is open, and the field is nulled either way so
        // the next clear does nothing.
        if (modalWindow != null)
        {
            modalWindow.DestroyWindow();
        }
        modalWindow = null;
    }

	private void HideChangeCharacterButtons()
	{
	}
	
	private void ShowChangeCharacterButtons()
	{
	}
    
    private void HandlePrevButton_onTouchUp(UIButton obj)
    {
        Managers.Audio.PlayBtnSound();

        // Decrement first, then ValidateIndex wraps -1 to the last index, for example 3 when there
        // are 4 characters.
        _charIndex -= 1;   
        ValidateIndex();
        GetCharData();
        InstantiateCharacterModel();

        // Prevents animation issues with changing the scale
        StartCoroutine("DelayChangeCharacterActions"); 
    }

    private void HandleNextButton_onTouchUp(UIButton obj)
    {
        Managers.Audio.PlayBtnSound();

        // Stepping past the last index wraps to 0 through ValidateIndex, so with 4 characters 3
        // goes to 0.
        _charIndex += 1;
        ValidateIndex();
        GetCharData();
        InstantiateCharacterModel();

        // Prevents animation issues with changing the scale
        StartCoroutine("DelayChangeCharacterActions");
    }

    private void HandleBackButton_onTouchUp(UIButton obj)
    {
        Managers.Audio.PlayExitMenuSound();

        GoBackAction();
    }

    private void HandlePlayButton_onTouchUp(UIButton obj)
    {
        Managers.Audio.PlayBtnSound();

        ProceedAction();
    }

    private void HandleUnlockButton_onTouchUp(UIButton obj)
    {
        Managers.Audio.PlayBtnSound();

        UnlockAction();
    }

    /// <summary>
    /// Replaces the displayed model with the one for _charData, keeping the current facing so
    /// swapping characters does not snap the rotation back.
    /// </summary>
    private void InstantiateCharacterModel()
    {
        if (_spawnHolderObject == null)
        {
            return;
        }

        Quaternion rotation;
        // The first spawn takes the holder's rotation; later spawns copy the rotation of the model
        // being replaced.
        if (_characterMesh == null)
        {
            rotation = _spawnHolderObject.transform.rotation;
        }
        else 
        {
            rotation = _characterMesh.transform.rotation;
        }

        // All existing children of the holder are removed before the new model is added, so only
        // one model stays under it.
        if (_spawnHolderObject.transform.childCount > 0)
        {
            for (int i = 0; i < _spawnHolderObject.transform.childCount; i++)
            {
                Destroy(_spawnHolderObject.transform.GetChild(i).gameObject);
            }
        }


        // The model is loaded from Resources by the path in clean_model, spawned at the holder's
        // position, then parented and rotated.
        _characterMesh = (GameObject)Instantiate(Resources.Load(_charData.clean_model), _spawnHolderObject.transform.position, Quaternion.identity);
        _characterMesh.transform.parent = _spawnHolderObject.transform;
        _characterMesh.transform.rotation = rotation;
    }

    private void GetCharData()
    {
        // Indexes the list directly, so _charIndex must already be in range; the prev and next
        // handlers call ValidateIndex before this.
        _charData = Managers.Data.Characters.items[_charIndex];

        // A character counts as locked only when both its data flag and the saved settings say so;
        // then play is swapped for unlock and the locked message appears.
        if (_charData.locked == true && Managers.Settings.IsCharacterLocked(_charIndex) == true)
        {
            playButton.hidden = true;
            playButtonText.hidden = true;

            unlockButton.hidden = false;
            unlockButtonText.hidden = false;
            lockedMessageText.hidden = false;
        }
        else
        {
            playButton.hidden = false;
            playButtonText.hidden = false;

            unlockButton.hidden = true;
            unlockButtonText.hidden = true;
            lockedMessageText.hidden = true;
        }
    }

    /// <summary>
    /// Called by Unity only while the component is enabled, so the camera easing and stat drawing
    /// run only while the screen is active.
    /// </summary>
    public void OnGUI()
    {
        GUI.skin = guiSkin;

        if (model_dialog_closing_flag == true)
        {
            model_dialog_closing_flag = false;
            ShowChangeCharacterButtons();
        }

        // Both camera adjustments move only a fraction of the way per call, so the camera glides
        // toward its target over several frames.
        AdjustCameraPositionToObject();
        AdjustCameraPositionToCharacterSize();

        DisplayCharacterStats();
    }

    private void DisplayBgPanel()
    {
        // Panel spans the screen width less 80 px, leaving 40 px on each side, and sits between a
        // top and a bottom row of CalcRowHeight each.
        float width = (Screen.width - 80) / 1f;
        float left_offset = ((Screen.width - width )/ 2);
        float row_height = CalcRowHeight();
        float height = (Screen.height - (row_height * 2));
        float top_offset = row_height * 1.05f;

        GUI.BeginGroup(new Rect(left_offset, top_offset, width, height), string.Empty, "ChangingRoom_BgPanel");
        {
        }
        GUI.EndGroup();
    }

    private IEnumerator DelayChangeCharacterActions()
    {
        HideChangeCharacterButtons();
        // Waits 0.15 s between the hide call and the show call.
        yield return new WaitForSeconds(0.15f);
		ShowChangeCharacterButtons();
    }

    private float CalcRowHeight()
    {
        // Row is 10% of the screen height, clamped up to MINIMUM_ROW_HEIGHT: a 400 px screen gives
        // 40, raised to 50.
        float row_height = (Screen.height * 0.100f);

        if (row_height < MINIMUM_ROW_HEIGHT)
        {
            row_height = MINIMUM_ROW_HEIGHT;
        }
        return row_height;
    }

    private void AdjustCameraPositionToObject()
    {
        if (_spawnObject == null)
        {
            return;
        }

        // Camera is found by tag on each call; the target is the "CameraPosition" child of
        // _spawnObject.
        GameObject main_camera = GameObject.FindGameObjectWithTag("MainCamera");
        Vector3 target = _spawnObject.transform.FindChild("CameraPosition").position;
        // A Lerp factor of 2 x deltaTime moves the camera a share of the remaining distance: at
        // 0.016 s it covers 3.2% per call.
        Vector3 position = Vector3.Lerp(main_camera.transform.position, target, 2.0f * Time.deltaTime);
            
        main_camera.transform.position = position;
        
        // Camera turns toward _spawnObject from the new position, at half the rate of the
        // movement.
        Quaternion camera_rotation = Quaternion.LookRotation(_spawnObject.transform.position - position);
        main_camera.transform.rotation = Quaternion.Lerp(main_camera.transform.rotation, camera_rotation, 1.0f * Time.deltaTime);


    }

    private void AdjustCameraPositionToCharacterSize()
    {
        if (_characterMesh == null)
        {
            return;
        }

        // Capsule height sets how far back the camera sits, so taller models get more room.
        CapsuleCollider capsule_collider = _characterMesh.GetComponentInChildren<CapsuleCollider>();
        
        // We know that capsule collider exist in all char models
        if (capsule_collider != null)
        {
            // Target z is -0.4 x height; a capsule 2 units tall gives a target of -0.8, eased
            // toward by 1 x deltaTime per call.
            float capsule_collider_z_offset = -0.4f * capsule_collider.height;
            float z = Mathf.Lerp(Camera.main.transform.position.z, capsule_collider_z_offset, 1.0f * Time.deltaTime);
            Camera.main.transform.position = new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y, z);
        }
    }

    private void ValidateIndex()
    {
        // Wraps in both directions rather than clamping, so browsing loops through the list.
        if (_charIndex >= _charCount)
        {
            _charIndex = 0;
        }
        else if (_charIndex < 0)
        {
            _charIndex = _charCount - 1;
        }
    }
    
    private void DisplayCharacterStats()
    {
        // Block is 33% of the screen width, centred and then shifted left by
        // panel_x_from_center_percent; at 1000 x 600 that gives width 330, left 235, bars from
        // 400, rows 33 px tall every 39 px, starting at y 463.5.
        float right_width = (Screen.width * 0.30f) * 1.10f;
        float right_left_offset = ((Screen.width * 0.5f) - (right_width * 0.5f)) - panel_x_from_center_percent * Screen.width;
        float stat_bar_left_offset = right_left_offset + (right_width * 0.5f);
        float stat_height = (right_width * 0.10f);
        float row_height = stat_height + (Screen.height * 0.01f);
        float right_top_offset = Screen.height - (row_height * 3.5f);

        float agility_top_offset = right_top_offset;
        GUI.Label(new Rect(right_left_offset, agility_top_offset, right_width, stat_height), Managers.LocalizationText.Get("agility_stats_label"), "ChangingRoom_StatLabel");
        // Bar width is half the block width times value/100: an agility of 100 fills 165 px and 50
        // fills 82.5 px.
        GUI.Label(new Rect(stat_bar_left_offset, agility_top_offset + (stat_height * 0.075f), (right_width * 0.5f) * _charData.agility * 0.01f, stat_height * 0.85f), string.Empty, "ChangingRoom_StatValue");

        float speed_top_offset = right_top_offset + row_height * 1.0f;
        GUI.Label(new Rect(right_left_offset, speed_top_offset, right_width, stat_height), Managers.LocalizationText.Get("speed_stats_label"), "ChangingRoom_StatLabel");
        // This row shows the localized speed label with a bar sized from the stamina value.
        GUI.Label(new Rect(stat_bar_left_offset, speed_top_offset + (stat_height * 0.075f), (right_width * 0.5f) * _charData.stamina * 0.01f, stat_height * 0.85f), string.Empty, "ChangingRoom_StatValue");

        float health_top_offset = right_top_offset + row_height * 2.0f;
        GUI.Label(new Rect(right_left_offset, health_top_offset, right_width, stat_height), Managers.LocalizationText.Get("health_stats_label"), "ChangingRoom_StatLabel");
        GUI.Label(new Rect(stat_bar_left_offset, health_top_offset + (stat_height * 0.075f), (right_width * 0.5f) * _charData.health * 0.01f, stat_height * 0.85f), string.Empty, "ChangingRoom_StatValue");

        GUI.Label(
            new Rect(                
                Screen.width * 0.5f - Screen.height * 0.15f - panel_x_from_center_percent * Screen.width,
                Screen.height * 0.23f,
                Screen.height * 0.3f,
                Screen.height * 0.3f),
            _charData.name, 
            "ChangingRoom_CharacterName"
        );
    }

    #region UI Button Actions

    private void UnlockAction()
    {
        Managers.Screen.EnterShopScreenPage_Unlocks();
    }

    private void ProceedAction()
    {
        // Stores the chosen index; LoadSettings reads it back the next time this screen is
        // activated.
        Managers.Settings.SaveCharacterModelId(_charIndex);

        // Stops the pending delayed button change before leaving the screen.
        StopCoroutine("DelayChangeCharacterActions");
        Managers.Screen.EnterStageSelectionScreen();
    }

    private void GoBackAction()
    {
        StopCoroutine("DelayChangeCharacterActions");
        Managers.Screen.EnterMainMenuScreen();
    }
    #endregion UI Button Actions
}
