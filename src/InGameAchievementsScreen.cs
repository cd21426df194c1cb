/*
 * Shows a full-screen list of achievements with play and shop buttons, and lets the player reset
 * progress after confirming in a dialog. UIToolkit widgets are built in OnActivate and destroyed
 * in OnDeactivate, while OnGUI redraws three immediate-mode windows on every pass: an empty
 * full-screen window, the scrolling list, and the confirmation dialog when it is open. The list
 * scrolls by dragging the mouse, which Update turns into a single simulated iPhone touch that
 * moves through Canceled, Began, Stationary/Moved, Ended and back to Canceled. Releasing a drag
 * leaves a velocity that fades over one second. The static scroll_flag links the touch simulation
 * to the GUI, so a drag that ends over the reset row does not open the dialog.
 */
using UnityEngine;

public class InGameAchievementsScreen : GenericScreen
{
    //Prefab
    private GameObject panel;

    private UIButton playButton;
    private UIButton shopButton;

    private UITextInstance         playText;
    private UITextInstance         shopText;
    private UITextInstance         windowTitleLabelText;

    public GUISkin skin;
    private Rect windowRect;

    // For scroll
    public Vector2 scrollPosition = Vector2.zero;
    private Rect scrollWindowRect;

    /// <summary>
    /// Every assignment here sets this to -1, and DoTouchSimScroll starts inertia on release only
    /// while it is -1 or lower.
    /// </summary>
    private int selected = -1;
    /// <summary>
    /// Inset applied on both sides of the list inside the scroll window, so the visible area is
    /// twice the margin smaller on each axis: 40 px less width and height with the defaults.
    /// </summary>
    public Vector2 listMargin = new Vector2(20, 20);            // Margin size

    /// <summary>
    /// Floor used by CalcRowHeight.
    /// </summary>
    private const float MINIMUM_ROW_HEIGHT = 50;                // Minimum row height

    // these are used for scroll inertia
    const float inertiaDuration = 1.0f;
    /// <summary>
    /// Set on release to 50 times the last vertical drag delta and faded to zero over
    /// inertiaDuration; zero means no inertia is running.
    /// </summary>
    float scrollVelocity;
    /// <summary>
    /// Release time, moved back by 0.02 on each inertia frame so the fade runs faster than real
    /// time.
    /// </summary>
    float timeTouchPhaseEnded;
    
    public int numRows = 0;
    /// <summary>
    /// Both values are rewritten on every GUI pass from the current scroll window size.
    /// </summary>
    public Vector2 rowSize = new Vector2(0, 0);                        // Set in DrawScrollWindow()

    /// <summary>
    /// True while the reset confirmation is open; the reset row sets it, and Cancel, Confirm and
    /// OnDeactivate clear it.
    /// </summary>
    private bool showModalDialog = false;
    private Rect modalWindowRect;

    /// <summary>
    /// Set once a reset is confirmed, which sends the play and shop buttons to the main menu and
    /// shop entry screens instead of in-game navigation.
    /// </summary>
    private bool reset_performed_flag = false;
    /// <summary>
    /// Static so that the static ResetTouch can clear it. It becomes true as soon as the simulated
    /// touch moves, and it stays true through the release frame, which is the frame in which
    /// GUI.Button reports the click.
    /// </summary>
    private static bool scroll_flag = false;

    #region Scroll 

    Vector2 pSpeed;   // The speed of movment of the current point
    Vector3 pLastPos;  // The last position of the current point –relative to the player execution-                

    #endregion

    /// <summary>
    /// Runs before every show and clears an earlier visit's reset mark; the panel is looked up only
    /// once and cached, while the UIToolkit widgets are rebuilt on each activation and destroyed again
    /// in OnDeactivate.
    /// </summary>
    public override void OnActivate()
    {
        // Turns Update and OnGUI back on; OnDeactivate switches them off again.
        enabled = true;
        reset_performed_flag = false;

        if (panel == null)
        {
            panel = transform.FindChild("PANEL_DEFAULT2").gameObject;
        }
        panel.SetActive(true);

        // Builds the widgets that ClearWindow later destroys, so these two calls must stay paired
        // one to one.
        DrawWindow();
    }    
    
    public override void OnDeactivate()
    {
        showModalDialog = false;
        panel.SetActive(false);
        // Destroys the widgets built by DrawWindow in OnActivate.
        ClearWindow();
        enabled = false;
    }       
    
    public override void OnUpdate()
    {      
    }  

    private void AwakeHelper()
    {
        string dir = Managers.Screen.GetSkinPath();
        // Resources.Load returns null when nothing is found, and the cast also gives null when the
        // asset is not a GUISkin.
        skin = Resources.Load(dir + "InGameAchievementsScreen") as GUISkin;
        if (skin == null)
        {
            Debug.LogError("Unable to load skin!");
            return;
        }
    } 
    
    private void OnGUI()
    {
        // Assigned at the start of every pass so all three windows drawn below use it; if loading
        // failed, the current skin is left as it is.
        if (skin != null)
            GUI.skin = skin;    

        // Window ids are 0 for the menu, 1 for the list and 2 for the dialog, which is drawn only
        // while showModalDialog is set.
        DrawMenu();
        DrawScrollDialog();
        if (showModalDialog)
        {
            DrawModalDialog();
        }
        // Keeps the full-screen window 0 behind the list window so it cannot cover it.
        GUI.BringWindowToBack(0);
    }
    
    private void DrawWindow()
    {
        // One UIText instance creates all three labels.
        UIText text = new UIText(Managers.Screen.textToolkit, "action_font", "action_font.png");

        // Play
        playButton = UIButton.create(Managers.Screen.buttonsToolkit, "play.png", "play_highlighted.png", 0, 0);
        playButton.highlightedTouchOffsets = new UIEdgeOffsets(30);
        playButton.scale = new Vector3(0.75f, 0.75f, 0.75f) * Managers.Screen.scaleToResolution;
        playButton.pixelsFromBottomRight(20, 20);
        playButton.onTouchUp += HandlePlayButton_onTouchUp;


        playText = text.addTextInstance(Managers.LocalizationText.Get("play_label"),
                                        0, 0,
                                        0.2f * Managers.Screen.scaleToResolution,
                                        1, Color.white, UITextAlignMode.Center);

        // Places the label above the button and centres it on the button's width: with a 100 px
        // button and 60 px text, the right offset is 20 + 50 - 30 = 40.
        playText.pixelsFromBottomRight(20 + (int)playButton.height + 20, 20 + (int)(playButton.width * 0.5f - playText.width * 0.5f));

        // Shop
        shopButton = UIButton.create(Managers.Screen.buttonsToolkit, "shop_btn.png", "shop_btn_highlited.png", 0, 0);
        shopButton.highlightedTouchOffsets = new UIEdgeOffsets(30);
        shopButton.scale = new Vector3(0.75f, 0.75f, 0.75f) * Managers.Screen.scaleToResolution;
        shopButton.pixelsFromTopRight(20, 20);
        shopButton.onTouchUp += HandleShopButtononTouchUp;

        shopText = text.addTextInstance(Managers.LocalizationText.Get("shop_title_label"),
                                        0, 0,
                                        0.2f * Managers.Screen.scaleToResolution,
                                        1, Color.white, UITextAlignMode.Center);

        // Uses the same centring as the play label, but measured down from the top-right corner.
        shopText.pixelsFromTopRight(20 + (int)shopButton.height + 20, 20 + (int)(shopButton.width * 0.5f - shopText.width * 0.5f));


        windowTitleLabelText = text.addTextInstance(Managers.LocalizationText.Get("achievements_title_label"),
                                                    0, 0,
                                                    0.4f * Managers.Screen.scaleToResolution, 1,
                                                    Color.white,
                                                    UITextAlignMode.Center);

        // Puts the title one label height below the top of the screen.
        windowTitleLabelText.pixelsFromTop((int)(0 + windowTitleLabelText.height), -(int)(Screen.width * 0.04f));
    }

    private void ClearWindow()
    {
        // The handlers are removed before the buttons are destroyed.
        playButton.onTouchUp -= HandlePlayButton_onTouchUp;
        shopButton.onTouchUp -= HandleShopButtononTouchUp;

        playButton.destroy();
        shopButton.destroy();

        playText.destroy();
        shopText.destroy();

        windowTitleLabelText.destroy();
    }
    
    private void DrawMenu()
    {
        // Covers the whole screen as window 0 with an empty title.
        windowRect = new Rect(0.0f, 0.0f, Screen.width * 1.0f, Screen.height * 1.0f);
        windowRect = GUI.Window(0, windowRect, DrawMenuWindow, string.Empty, "Empty_Window");
    }
    
    private void DrawMenuWindow(int windowID)
    {
        float Screen_height = Screen.height * 1.0f;
        float tbarHeight = Screen.width * 0.07f;
        float y_tbar_distance = tbarHeight;
        float scrollheight = (Screen_height - y_tbar_distance) / 4.0f;
        float initialOffset = scrollheight / 2.0f;

        float y1 = (y_tbar_distance + scrollheight);
        float y2 = y1 + scrollheight;
        float y3 = y2 + scrollheight;

        float Screen_width = Screen.width * 1.0f;
        float windowWidth = Screen_width / 4.1f;

        float sidePadding = 20;
        float bottomPadding = 0;
        
        float x = windowWidth;
        
        float height = tbarHeight * 0.95f;
        float yPos = (tbarHeight - height) * 0.5f;
    }

    private void DrawScrollDialog()
    {
        // Setting the total screen limits
        scrollWindowRect = new Rect(Screen.width * 0.07f, Screen.height * 0.15f,
                                    Screen.width * 0.81f, Screen.height * 0.85f);


        // The rect returned by GUI.Window is stored so that DrawScrollWindow sizes its contents
        // from it.
        scrollWindowRect = GUI.Window(1, scrollWindowRect, DrawScrollWindow, string.Empty, "EmptyWindow");
    }

    private void DrawScrollWindow(int windowID)
    {
        // Sizes come from the window rect: on a 600 px tall screen the window is 510 px tall, each
        // row is 27% of that (137.7 px), and 10 achievements give a content height of 10 × 137.7 +
        // 68.85 = 1445.85. The extra half row holds the reset button drawn after the loop.
        float height = scrollWindowRect.height;
        float width = scrollWindowRect.width;
        float startRectY = 0;
        float startRectX = 0;
        
        float listwidth = width;
        // Subtracted from the row width, together with both margins, to leave room beside the
        // rows.
        float scrollBarWidth = 25;
        
        float scrollWidth = width;
        float scrollheight = height;

        // This rectangle is has the limits for the whole scroll area
        Vector2 scrollArea = new Vector2((scrollWidth - 2f * listMargin.x), (scrollheight - 2f * listMargin.y));

        //************** Setting the rectangle parameters for the first row

        numRows = Managers.Data.Achievements.achievementsList.Count;

        // Each row of this scroll list is going to have 27% of the height of the scroll area
        rowSize = new Vector2((scrollWidth - 2f * listMargin.x - scrollBarWidth), (scrollheight * 0.27f));

        // Setting the dimensions of the of the scroll area (it is also limited by the screen area)
        Rect scrollLayout = new Rect(startRectX + listMargin.x, startRectY + listMargin.y, scrollArea.x, scrollArea.y);

        // Setting the dimensions for scroll itself, to know how many items we can show 
        // at once before needing scroll (x and y can be different)
        Rect scrollRect = new Rect(0, 0, rowSize.x, numRows * rowSize.y + 0.5f * rowSize.y);

        // Parameters:::::::
        // A rect that shows how wide the viewable area is (x and y) and where it appears on the screen, (x and y)
        // This is a Rect Scroll layout that shows were the GUI scroll starts and how big It is
        // Scroll position itself, (x and y are defined)
        // Rect scrollRect that shows how much must be scrolled through, (x and y).
        scrollPosition = GUI.BeginScrollView(scrollLayout, scrollPosition, scrollRect, false, false);

        // Now this rectangle variable is going to be applied to each element with the same size and starting point in the Y axis

        Rect currentScrollRect = new Rect(15, 5, rowSize.x - 30, rowSize.y - 10);

        // Inside the scroll, this variable is the vertical offset between each element in the scroll
        for (int loop = 0; loop < numRows; ++loop)
        {
            // This line draws all the elements that have a position inside the scroll screen area
            if (currentScrollRect.yMax >= scrollPosition.y && currentScrollRect.yMin <= scrollPosition.y + scrollLayout.height)
            {
                // This block runs only for rows that overlap the visible band from
                // scrollPosition.y to scrollPosition.y plus the view height. Rows outside that
                // band are skipped, but the row rectangle still moves down by one row for each of
                // them.
                Texture2D BtnImage;
            
                // The locked state picks both the row background style and the icon texture.
                bool achievement_locked = Managers.Data.Achievements.achievementsList[loop].locked;

                // Each element of the scroll list have a background texture
                if (achievement_locked)
                {
                    GUI.Label(currentScrollRect, string.Empty, "Achievements_ItemRow");

                    BtnImage = Resources.Load("Achievements/locked_achievement") as Texture2D;
                }
                else
                {
                    GUI.Label(currentScrollRect, string.Empty, "Achievements_ItemRowUnlocked");

                    BtnImage = Resources.Load("Achievements/unlocked_achievement") as Texture2D;
                }

                string name_label = Managers.Data.Achievements.achievementsList[loop].name;
                string description_label = Managers.Data.Achievements.achievementsList[loop].description;
                string gold_reward_label = Managers.Data.Achievements.achievementsList[loop].gold_reward;
                string pearl_reward_label = Managers.Data.Achievements.achievementsList[loop].pearl_reward;

                int element_id = Managers.Data.Achievements.achievementsList[loop].element_id;

                #region ITEM IMAGE (LOCKED/UNLOCKED)

                // The row rect is inset by 15 px on the sides and 5 px vertically, so a 137.7 px
                // row draws at 127.7 px. That gives an offset of 19.16 and a square icon 0.7 ×
                // 127.7 = 89.39 px wide.
                float defaultOffset = currentScrollRect.height * 0.15f;
                Rect imageRect = new Rect(currentScrollRect.x + defaultOffset,
                                          currentScrollRect.y + defaultOffset,
                                          currentScrollRect.height - defaultOffset * 2,
                                          currentScrollRect.height - defaultOffset * 2);

                GUI.DrawTexture(imageRect, BtnImage);

                #endregion

                #region ITEM NAME and DESCRIPTION LABELS

                // Name and description share the x just right of the icon, at 13% and 40% of the
                // row height, each 70% of the row wide.
                Rect nameLabelRect = new Rect(imageRect.x + imageRect.width + defaultOffset,
                                              currentScrollRect.y + currentScrollRect.height * 0.13f,
                                              currentScrollRect.width * 0.7f,
                                              currentScrollRect.height * 0.25f);

                GUI.Label(nameLabelRect, name_label, "Achievements_ItemName");

                Rect descriptionLabelRect = new Rect(imageRect.x + imageRect.width + defaultOffset,
                                                     currentScrollRect.y + currentScrollRect.height * 0.4f,
                                                     currentScrollRect.width * 0.7f,
                                                     currentScrollRect.height * 0.25f);

                GUI.Label(descriptionLabelRect, description_label, "Achievements_ItemDescription");

                #endregion

                #region ITEM REWARD OFFSETS

                // No offset set yet for the reward sub-panel
                float curRewardOffsetX = imageRect.x + imageRect.width + defaultOffset;

                #endregion

                // Reward info is shown only for the locked achievements
                if (!achievement_locked)
                {   
                    // No reward info
                }
                else
                {
                    // Icons are square, a quarter of the row height, and sit on a line at 65% of
                    // the row height.
                    float defaultSize = currentScrollRect.height * 0.25f;
                    Rect rewardLabelRect = new Rect(imageRect.x + imageRect.width + defaultOffset,
                                                    currentScrollRect.y + currentScrollRect.height * 0.65f,
                                                    currentScrollRect.width * 0.07f,
                                                    currentScrollRect.height * 0.25f);

                    // Rewards Title Label
                    GUI.Label(rewardLabelRect, Managers.LocalizationText.Get("achievements_rewards_label") + ":", "Achievements_RewardTitleLabel");

                    // Continue the offset for the next items
                    curRewardOffsetX += (defaultOffset*0.5f + defaultSize + currentScrollRect.width * 0.07f*2.0f);

                    // Gold REWARD *********************************************************

                    if (gold_reward_label != null && gold_reward_label != string.Empty && gold_reward_label != "0")
                    {
                        // Curency icon
                        GUI.Label(new Rect(curRewardOffsetX,
                                           currentScrollRect.y + currentScrollRect.height * 0.65f,
                                           defaultSize, defaultSize), string.Empty, "Shopping_GoldIcon");

                        // Continue the offset for the next item
                        curRewardOffsetX += (defaultOffset*0.5f + defaultSize);

	                    // The gold amount goes right after the gold icon; the offset then moves
	                    // past it so the pearl icon follows.
	                    Rect rewardValueLabelRect = new Rect(curRewardOffsetX,
	                                                         currentScrollRect.y + currentScrollRect.height * 0.65f,
	                                                         currentScrollRect.width * 0.07f,
	                                                         currentScrollRect.height * 0.25f);

	                    GUI.Label(rewardValueLabelRect, gold_reward_label, "Achievements_ItemReward");

	                    // Continue the offset for the next item
	                    curRewardOffsetX += (defaultOffset*0.5f + defaultSize + currentScrollRect.width * 0.07f);
                    }

                    // Pearl REWARD *********************************************************

                    if (pearl_reward_label != null && pearl_reward_label != string.Empty && pearl_reward_label != "0")
                    {

                        // If there is no gold reward, the pearl icon takes the position right
                        // after the rewards title.
                        GUI.Label(new Rect(curRewardOffsetX,
                                           currentScrollRect.y + currentScrollRect.height * 0.65f,
                                           defaultSize, defaultSize), string.Empty, "Shopping_PearlIcon");

                        // The pearl amount is placed by adding one icon width and a half offset to
                        // the icon's x, without moving curRewardOffsetX.
                        Rect rewardValueLabelRect = new Rect(curRewardOffsetX + defaultOffset*0.5f + defaultSize,
                                                             currentScrollRect.y + currentScrollRect.height * 0.65f,
                                                             currentScrollRect.width * 0.1f,
                                                             currentScrollRect.height * 0.25f);

						GUI.Label(rewardValueLabelRect, pearl_reward_label, "Achievements_ItemReward");
                    }
                }
            }

            // Shift each item (or alternatively the whole ScrollList_new) would speed up this process and would help to find items 
            // that aren't under screen position, to keep careful letting this

            currentScrollRect.y += rowSize.y;
        }

        // After the loop the rectangle sits one row below the last achievement. The reset button
        // uses only half of that row, which matches the half row added to the content height, and
        // it is culled the same way as the rows.
        if (currentScrollRect.yMax >= scrollPosition.y && currentScrollRect.yMin <= scrollPosition.y + scrollLayout.height)
        {
            Rect buttonRect = new Rect(currentScrollRect.x,
                                       currentScrollRect.y,
                                       currentScrollRect.width, currentScrollRect.height*0.5f);


            // GUI.Button returns true during the pass in which the mouse is released over it.
            bool pressedButton = GUI.Button(buttonRect, string.Empty, "Achievements_ResetRow");

            GUI.Label(buttonRect, Managers.LocalizationText.Get("achievements_reset_label"), "Achievements_ResetName");
                
            // The dialog opens only on a plain click: a drag sets scroll_flag, so releasing a drag
            // over the row does nothing.
            if (pressedButton && !showModalDialog && !scroll_flag)
            {
                showModalDialog = true;
            }          
        }

        // Closes the BeginScrollView call above; the two must pair within the same pass.
        GUI.EndScrollView();
    }      
    
    private void DrawModalDialog()
    {
        modalWindowRect = new Rect(Screen.width * 0.125f, Screen.height * 0.185f,
                                    Screen.width * 0.7f, Screen.height * 0.75f);


        modalWindowRect = GUI.Window(2, modalWindowRect, DrawModalDialogWindow, string.Empty, "ModalWindow");
        // Keeps the dialog above the list window while it is open.
        GUI.BringWindowToFront(2);
    }                                   
    
    private void DrawModalDialogWindow(int windowID)
    {
        float window_height = modalWindowRect.height;
        float window_width = modalWindowRect.width;

        #region Message Text

        Rect messageRect = new Rect(0, window_height * 0.2f, window_width, window_height * 0.2f);
        // The same text is drawn twice in the same rect, first with the background style and then
        // with the front style, so the two layer on top of each other.
        GUI.Label(messageRect, Managers.LocalizationText.Get("achievements_confirm_msg_label1"), "Shopping_ModalTextLabel_Bg");
        GUI.Label(messageRect, Managers.LocalizationText.Get("achievements_confirm_msg_label1"), "Shopping_ModalTextLabel_Front");

        Rect messageRect2 = new Rect(0, window_height * 0.45f, window_width, window_height * 0.2f);
        GUI.Label(messageRect2, Managers.LocalizationText.Get("achievements_confirm_msg_label2"), "Shopping_ModalTextLabel_Bg");
        GUI.Label(messageRect2, Managers.LocalizationText.Get("achievements_confirm_msg_label2"), "Shopping_ModalTextLabel_Front");

        #endregion

        // Both buttons are 11% of the dialog height tall and end at 90% of its height; Cancel is
        // centred at 30% of the width and Confirm at 70%.
        ShowCancelButton(window_width, window_height);

        float btn_height = window_height * 0.11f;
        // Confirm is 3.1 heights wide and Cancel 2.7, so at a 450 px dialog height they measure
        // 153.45 and 133.65 px.
        float btn_width = btn_height * 3.1f;
        float btn_offset = window_height * 0.9f - btn_height;

        if (GUI.Button(new Rect(window_width*0.7f  - btn_width*0.5f , btn_offset, btn_width, btn_height), Managers.LocalizationText.Get("achievements_confirm_btn_label1"), "ConfirmBtn"))                     
        {
            // After ClearSettings, the list returns to the top, the dialog closes, and the play
            // and shop buttons switch to their post-reset destinations.
            Managers.Settings.ClearSettings();
            scrollPosition = Vector2.zero;
            showModalDialog = false;
            reset_performed_flag = true;
        }
    }

    private void ShowCancelButton(float window_width, float window_height)
    {
        float btn_height = window_height*0.11f;
        float btn_width = btn_height * 2.7f;
        float btn_offset = window_height * 0.9f - btn_height;

        if (GUI.Button(new Rect(window_width * 0.3f - btn_width*0.5f, btn_offset, btn_width, btn_height), Managers.LocalizationText.Get("achievements_cancel_label"), "CancelBtn"))
        {
            showModalDialog = false;
        }
    }

    private float CalcRowHeight()
    {
        // Each row is 10% of the screen height, but no smaller than MINIMUM_ROW_HEIGHT

        float rowHeight = Screen.height * 0.1f;
        // On a 400 px screen the 10% height is 40, which is raised to 50; on a 1080 px screen it
        // is 108.
        if (rowHeight < MINIMUM_ROW_HEIGHT) rowHeight = MINIMUM_ROW_HEIGHT;

        return rowHeight;
    }

    private void HandleShopButtononTouchUp(UIButton obj)
    {
        // After a reset, the shop entry screen is used in place of in-game screen navigation.
        if (reset_performed_flag)
            Managers.Screen.EnterShopScreen();
        else
			Managers.Screen.GameScreen.SetGameScreen(GameScreenManager.GameScreens.Shop);
    }

    private void HandlePlayButton_onTouchUp(UIButton obj)
    {
        // After a reset, play leads to the main menu instead of going back in the game screen
        // stack.
        if (reset_performed_flag)
            Managers.Screen.EnterMainMenuScreen();
        else
			Managers.Screen.GameScreen.GoBack();
    }


    private bool IsValidScrollInitialMousePosition(float curMousePosX, float curMousePosY)
    {
        // Only the horizontal position is checked. On a 1000 px wide screen, left = 800 / 6.1 + 10
        // = 141.15 and the width is 696 - 131.15 - 10 = 554.85, so right = 696 (0.8 × 0.87 of the
        // width).
        float scrollWidth = Screen.width * 0.8f * 0.87f - Screen.width * 0.8f / 6.1f - 10;

        // Setting the horizontal boundary for the scroll list
        float leftCoord = (Screen.width * 0.8f) / 6.1f + 10;
        float rightCoord = leftCoord + scrollWidth;

        // The comparisons are strict, so a press exactly on either edge does not start a touch.
        bool valid_mouse_down = (curMousePosX > leftCoord && curMousePosX < rightCoord);

        if (!valid_mouse_down)
            return false;

        return true; 

    }

    public static void ResetTouch()
    {
        // Puts the simulated touch back into its idle Canceled state with no active touches,
        // whatever phase it was in.
        iPhoneInput.touches[0].timeDelta = Time.time;
        iPhoneInput.touches[0].phase = iPhoneTouchPhase.Canceled;
        iPhoneInput.touchCount = 0;

        scroll_flag = false;

    }

    private void Awake()
    {
        // For simulation scroll
        iPhoneInput.touches = new iPhoneTouch[1];
        // Every method reads touches[0], so this single-element array must exist before Update
        // first runs.
        iPhoneInput.touches[0] = new iPhoneTouch();
        iPhoneInput.touches[0].fingerId = 0;
        iPhoneInput.touches[0].position = Input.mousePosition;
        iPhoneInput.touches[0].positionDelta = new Vector2(0, 0);
        iPhoneInput.touches[0].timeDelta = Time.time;
        iPhoneInput.touches[0].tapCount = 0;
        // Canceled is the idle state, from which UpdateTouchSim waits for a mouse press.
        iPhoneInput.touches[0].phase = iPhoneTouchPhase.Canceled;
        iPhoneInput.touchCount = 0;

        // Only one simulated finger is used.
        iPhoneInput.multiTouchEnabled = false;
        iPhoneInput.orientation = iPhoneOrientation.LandscapeLeft;

        // Loads the GUI skin once for the object's lifetime.
        AwakeHelper();
    } 

    private void Update()
    {
        if (!enabled) return;
        // Scrolling runs before the state update, so it acts on the phase set in the previous
        // frame. A release is therefore seen as Ended one frame later, and inertia starts the
        // frame after that.
        DoTouchSimScroll();
        UpdateTouchSim();
    }


    private void UpdateTouchSim()
    {
        Vector2 currentMousePos = Input.mousePosition;
        
        // Each frame moves the touch at most one step: Canceled to Began on press, Began to
        // Stationary, Stationary and Moved switching on mouse motion, either of them to Ended on
        // release, and Ended back to Canceled.
        if (iPhoneInput.touches[0].phase == iPhoneTouchPhase.Canceled)
        {
            // A press starts a touch only if it lands inside the list's horizontal band.
            if (Input.GetMouseButtonDown(0) && IsValidScrollInitialMousePosition(currentMousePos.x, currentMousePos.y))
            {
                // Simulate a touch down
                Debug.Log("Set Began " + currentMousePos.x + " " + currentMousePos.y);
                iPhoneInput.touches[0].fingerId = 0;
                iPhoneInput.touches[0].position = currentMousePos;
                iPhoneInput.touches[0].positionDelta = new Vector2(0, 0);
                iPhoneInput.touches[0].timeDelta = Time.time;
                iPhoneInput.touches[0].tapCount = 0;
                iPhoneInput.touches[0].phase = iPhoneTouchPhase.Began;
                iPhoneInput.touchCount = 1;

                // Each new press starts out as a potential click.
                scroll_flag = false;
            }
        }
        else if (iPhoneInput.touches[0].phase == iPhoneTouchPhase.Began)
        {
            // Simulate a touch stay
            iPhoneInput.touches[0].timeDelta = Time.time;
            // Began lasts for exactly one frame.
            iPhoneInput.touches[0].phase = iPhoneTouchPhase.Stationary;
            // A quick click is released in this frame already.
            if (Input.GetMouseButtonUp(0))
            {
                // A click released in the frame after the press ends with a zero delta, so it
                // produces no inertia.
                iPhoneInput.touches[0].phase = iPhoneTouchPhase.Ended;
            }
        }
        else if (iPhoneInput.touches[0].phase == iPhoneTouchPhase.Stationary)
        {
            // Check to see if mouse moved
            if (iPhoneInput.touches[0].position != currentMousePos)
            {
                // Simulate a touch mover
                iPhoneInput.touches[0].positionDelta.x = currentMousePos.x - iPhoneInput.touches[0].position.x;
                iPhoneInput.touches[0].positionDelta.y = currentMousePos.y - iPhoneInput.touches[0].position.y;
                // The delta is measured against the previous stored position, which is then
                // replaced.
                iPhoneInput.touches[0].position = currentMousePos;
                iPhoneInput.touches[0].timeDelta = Time.time;
                iPhoneInput.touches[0].phase = iPhoneTouchPhase.Moved;

                // Any motion marks the press as a drag, which blocks the reset row click until the
                // touch returns to Canceled.
                scroll_flag = true;
            }

            if (Input.GetMouseButtonUp(0))
            {
                // Simulate a touch up
                iPhoneInput.touches[0].timeDelta = Time.time;
                // Ended keeps the last positionDelta, and the scroll turns that into inertia on
                // the next frame. scroll_flag stays set through the release; Ended clears it then.
                iPhoneInput.touches[0].phase = iPhoneTouchPhase.Ended;
            }

        }
        else if (iPhoneInput.touches[0].phase == iPhoneTouchPhase.Moved)
        {
            // Check to see if mouse moved
            if (iPhoneInput.touches[0].position != currentMousePos)
            {
                // Simulate a touch mover
                iPhoneInput.touches[0].positionDelta.x = currentMousePos.x - iPhoneInput.touches[0].position.x;
                iPhoneInput.touches[0].positionDelta.y = currentMousePos.y - iPhoneInput.touches[0].position.y;
                iPhoneInput.touches[0].position = currentMousePos;
                iPhoneInput.touches[0].timeDelta = Time.time;
                // The drag stays marked while the mouse keeps moving.
                scroll_flag = true;
            }
            else
            {
                // We are in moved and not positions have changed
                // Switch back to stationary
                iPhoneInput.touches[0].positionDelta = new Vector2(0, 0);
                // A drag that pauses for a frame before release clears its delta, so that release
                // starts no inertia.
                iPhoneInput.touches[0].timeDelta = Time.time;
                iPhoneInput.touches[0].phase = iPhoneTouchPhase.Stationary;
            }

            if (Input.GetMouseButtonUp(0))
            {
                // Simulate a touch up
                iPhoneInput.touches[0].timeDelta = Time.time;
                iPhoneInput.touches[0].phase = iPhoneTouchPhase.Ended;
            }
        }
        else if (iPhoneInput.touches[0].phase == iPhoneTouchPhase.Ended)
        {
            // Simulate a touch reset
            iPhoneInput.touches[0].timeDelta = Time.time;
            // Returns to idle one frame after Ended, which sets touchCount to 0 and lets the
            // inertia branch in DoTouchSimScroll run.
            iPhoneInput.touches[0].phase = iPhoneTouchPhase.Canceled;
            iPhoneInput.touchCount = 0;

            // Clearing the flag here, one frame after release, lets the release frame's button
            // press still see the drag.
            scroll_flag = false;
        }

    }

    private void DoTouchSimScroll()
    {
        iPhoneTouch currentTouch = iPhoneInput.touches[0];
        if (currentTouch.phase == iPhoneTouchPhase.Began)
        {
            // A new press stops any inertia still running.
            scrollVelocity = 0;
        }
        else if (currentTouch.phase == iPhoneTouchPhase.Canceled)
        {
            selected = -1;
        }
        else if (currentTouch.phase == iPhoneTouchPhase.Moved)
        {
            selected = -1;
            // The vertical mouse delta is added directly to the scroll offset, so moving the mouse
            // up by 5 px scrolls the content 5 px further down the list.
            scrollPosition.y += currentTouch.positionDelta.y;
        }
        else if (currentTouch.phase == iPhoneTouchPhase.Ended) 
        {
            if (selected <= -1)
            {
                // The delta is truncated to an int before scaling: 3.7 px gives 3 × 50 = 150, and
                // anything under 1 px in either direction gives 0.
                scrollVelocity = (int)currentTouch.positionDelta.y * 50;   // adjust scroll speed here!
                // The fade is measured from this time.
                timeTouchPhaseEnded = Time.time;
            }
        }
        
        // no active touch: apply the scroll inertia
        if (iPhoneInput.touchCount != 1)
        {
            selected = -1;
            if (scrollVelocity != 0)
            {
                // Each frame adds 0.02 on top of real time. At 60 fps t grows by about 0.0367 per
                // frame: with a velocity of 150 the first step is 150 × (1 - 0.0367) × 0.02 ≈ 2.89
                // px, and the fade finishes after about 27 frames.
                timeTouchPhaseEnded -= 0.02f;
                float timeSinceTouchPhaseEnded = Time.time - timeTouchPhaseEnded;
                float t = timeSinceTouchPhaseEnded / InGameAchievementsScreen.inertiaDuration;

                float newY = Mathf.Lerp(scrollVelocity, 0, t);
                scrollPosition.y += newY * 0.02f;

                // Lerp clamps t, so newY is already 0 at this point, and zeroing the velocity
                // stops further inertia frames.
                if (t >= 1.0f)
                {
                    scrollVelocity = 0;
                }
            }
            // The inertia branch runs only when there is no active touch.
            return;
        }
    }
}
