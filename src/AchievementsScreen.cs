/*
 * Shows a scrollable list of achievements with a reset entry, plus buttons to the shop and the
 * main menu. OnActivate builds the toolkit buttons and labels, and OnDeactivate destroys them. On
 * every GUI pass, OnGUI redraws the list window (id 1) from
 * Managers.Data.Achievements.achievementsList; when showModalDialog is set, it also draws a
 * confirmation window (id 2), whose confirm button calls Managers.Settings.ClearSettings.
 * Scrolling is driven by a simulated single touch, fed by the mouse and held in
 * iPhoneInput.touches[0]: Update first lets DoTouchSimScroll apply the phase left by the previous
 * frame to scrollPosition, then UpdateTouchSim advances that phase from the mouse state. The
 * static scroll_flag is set while that touch moves, and the list reads it so that releasing a drag
 * does not press the reset row.
 */
using UnityEngine;

public class AchievementsScreen : GenericScreen {
	
	            // Panel
            private GameObject panel;

            // Buttons
            private UIButton playButton;
            private UIButton shopButton;

            // Labels
            private UITextInstance playText;
            private UITextInstance shopText;
            private UITextInstance windowTitleLabelText;

            public GUISkin skin;

            // Window
            private Rect windowRect;
            private Rect scrollWindowRect;

            // ScrollView variables
            public Vector2 scrollPosition   = Vector2.zero;

            /// <summary>
            /// Set by UpdateTouchSim when the simulated touch moves. Cleared when a new touch
            /// starts, when Ended turns into Canceled, or by ResetTouch. While it is set, the reset
            /// row ignores presses. It is static so that the static ResetTouch can clear it.
            /// </summary>
            private static bool scroll_flag = false;

            /// <summary>
            /// Fling speed, taken from the last drag delta when the touch ends. It is zeroed when a
            /// new touch begins or once the fling has run its course.
            /// </summary>
            private float scrollVelocity = 0.0f;
            /// <summary>
            /// Reference time for the fling. DoTouchSimScroll moves it 0.02 s earlier each frame,
            /// so the fade runs faster than wall-clock time.
            /// </summary>
            private float timeTouchPhaseEnded = 0.0f;
            private int selected = -1;
            /// <summary>
            /// Overwritten with the achievement count on every draw of the list, so values written
            /// from outside do not persist.
            /// </summary>
            public int numRows = 0;
            /// <summary>
            /// Inset in pixels on each side between the list area and the scroll view.
            /// </summary>
            public Vector2 listMargin = new Vector2(20, 20);

            /// <summary>
            /// Lower bound applied by CalcRowHeight.
            /// </summary>
            private const float MINIMUM_ROW_HEIGHT = 50.0f;
            /// <summary>
            /// Recomputed on each draw: width is the list width minus both margins and a 25 px
            /// scrollbar allowance; height is 27% of the list height.
            /// </summary>
            public Vector2 rowSize;
            private const float inertiaDuration = 1.0f; // Duration lasting above inertia effect

            // Upgrade Confirmation Modal
            bool showModalDialog;
            /// <summary>
            /// Kept in a field so that DrawModalDialogWindow can size its contents from the rect
            /// last returned by GUI.Window.
            /// </summary>
            Rect modalWindowRect;
            
            /// <summary>
            /// The panel is found once, by tag and child name, and then cached. Each activation
            /// builds a new set of buttons and labels, and the fields hold only the latest set.
            /// Every OnActivate must therefore be followed by OnDeactivate before the next one.
            /// </summary>
            public override void OnActivate()
            {
                this.enabled = true;
                if (panel == null) {
                    panel = (GameObject.FindGameObjectWithTag("CAMERA_MENU").transform.FindChild("PANEL_MENU")).gameObject;
                }
                panel.SetActive(true);
                DrawWindow();
            }

            /// <summary>
            /// Closes any open confirmation so it does not reappear on the next activation, hides
            /// the panel, then unsubscribes and destroys the toolkit elements. It needs a prior
            /// OnActivate, because panel and the elements are only assigned there.
            /// </summary>
            public override void OnDeactivate()
            {
                showModalDialog = false;
                panel.SetActive(false);
                ClearWindow();
                this.enabled = false;
            }

            public override void OnUpdate()
            {
            }

            /// <summary>
            /// Loads the GUISkin named AchievementsScreen from the screen manager's skin folder
            /// under Resources. On failure it logs an error and leaves skin null, and OnGUI then
            /// keeps whatever GUI.skin is current.
            /// </summary>
            void AwakeHelper()
            {
                // Get the path to the skins from our screen manager
                string path = Managers.Screen.GetSkinPath();

                // Load the achievements skin
                skin = Resources.Load(path + "AchievementsScreen") as GUISkin;

                if (skin == null)
                {
                    Debug.LogError("Unable to load skin!");
                    return;
                }
            }

            /// <summary>
            /// Runs for every GUI event. The list window is drawn first and the confirmation window
            /// after it, and the confirmation is raised to the front so it covers the list.
            /// </summary>
            void OnGUI()
            {
                if (skin != null)
                {
                    GUI.skin = skin;
                }

                DrawScrollDialog();

                if (showModalDialog)
                {
                    DrawModalDialog();
                }     

                GUI.BringWindowToBack(0);
            }

            /// <summary>
            /// Builds the toolkit elements: the play button in the bottom-right corner and the shop
            /// button in the top-right, both at 0.75 times the resolution scale. Each button gets a
            /// localized caption from the action_font atlas, and a larger localized title goes at
            /// the top.
            /// </summary>
            private void DrawWindow() {
                // Create the UIText instance
                UIText action_font = new UIText(Managers.Screen.textToolkit, "action_font", "action_font.png");

                playButton = UIButton.create(Managers.Screen.buttonsToolkit, "play.png", "play_highlighted.png", 0, 0);
                playButton.highlightedTouchOffsets = new UIEdgeOffsets(30);
                playButton.scale = new Vector3(0.75f, 0.75f, 0.75f) * Managers.Screen.scaleToResolution;
                playButton.pixelsFromBottomRight(20, 20);

                playButton.onTouchUp += HandlePlayButton_onTouchUp;

                playText = action_font.addTextInstance(Managers.LocalizationText.Get("play_label"), 0.0f, 0.0f, 0.2f * Managers.Screen.scaleToResolution, 1, Color.white, UITextAlignMode.Center, UITextVerticalAlignMode.Middle);
                // On one axis, the caption offset is the 20 px margin plus the button height plus
                // another 20 px. On the other, it is the margin plus half the button width minus
                // half the text width, which centres the caption on the button. Example: a 100 px
                // wide button and a 60 px wide caption give 20 + 50 − 30 = 40.
                playText.pixelsFromBottomRight( 20 + (int)playButton.height + 20, 20 + (int)((playButton.width * 0.5f) - (playText.width * 0.5f)) );

                shopButton = UIButton.create(Managers.Screen.buttonsToolkit, "shop_btn.png", "shop_btn_highlited.png", 0, 0);
                shopButton.highlightedTouchOffsets = new UIEdgeOffsets(30);
                shopButton.scale = new Vector3(0.75f, 0.75f, 0.75f) * Managers.Screen.scaleToResolution;
                shopButton.pixelsFromTopRight(20, 20);

                shopButton.onTouchUp += HandleShopButtononTouchUp;

                shopText = action_font.addTextInstance(Managers.LocalizationText.Get("shop_title_label"), 0.0f, 0.0f, 0.2f * Managers.Screen.scaleToResolution, 1, Color.white, UITextAlignMode.Center, UITextVerticalAlignMode.Middle);
                // Same placement rule as the play caption, measured from the top-right corner.
                shopText.pixelsFromTopRight(20 + (int)shopButton.height + 20, 20 + (int)((shopButton.width * 0.5f) - (shopText.width * 0.5f)) );

                // Title
                windowTitleLabelText = action_font.addTextInstance(Managers.LocalizationText.Get("achievements_title_label"), 0.0f, 0.0f, 0.4f * Managers.Screen.scaleToResolution, 1, Color.white, UITextAlignMode.Center, UITextVerticalAlignMode.Middle);
                windowTitleLabelText.pixelsFromTop(0 + (int)windowTitleLabelText.height, -(int)(Screen.width * 0.04f));

            }

            /// <summary>
            /// Undoes DrawWindow. The two touch handlers are removed first, then every element
            /// DrawWindow created is destroyed.
            /// </summary>
            private void ClearWindow() {
                playButton.onTouchUp -= HandlePlayButton_onTouchUp;
                shopButton.onTouchUp -= HandleShopButtononTouchUp;

                playButton.destroy();
                shopButton.destroy();

                playText.destroy();
                shopText.destroy();
                windowTitleLabelText.destroy();
            }



            /// <summary>
            /// The list window spans from 4% to 85% of the screen width and from 15% of the height
            /// down to the bottom edge. The rect returned by GUI.Window is stored because
            /// DrawScrollWindow reads its size.
            /// </summary>
            private void DrawScrollDialog()
            {
                scrollWindowRect = new Rect(Screen.width * 0.04f, Screen.height * 0.15f, Screen.width * 0.81f, Screen.height * 0.85f);
                scrollWindowRect = GUI.Window(1, scrollWindowRect, DrawScrollWindow, string.Empty, "ModalWindow");
            }


            /// <summary>
            /// The top 10% of the window is left free and the remaining 90% is the list, with the
            /// scroll view inset by listMargin on each side. Content height is numRows rows plus
            /// half a row for the reset entry. Example: a 1024x768 screen gives a 829.44 x 652.8
            /// window, a list 587.52 high, rows 158.63 high and a 789.44 x 547.52 view. Ten
            /// achievements then give content about 1665.6 high.
            /// </summary>
            void DrawScrollWindow(int windowID)
            {
                
                float window_width  = scrollWindowRect.width;
                float window_height = scrollWindowRect.height * 0.9f ;

                float scroll_x  = 0.0f; 
                float scroll_y  = scrollWindowRect.height * 0.1f;
                float scroll_width  = window_width;

                float scroll_btn_width  = 25;
                float list_width    = window_width;
                float list_height   = window_height;

                Vector2 viewableWindowSize = new Vector2(list_width - 2*listMargin.x, list_height - 2*listMargin.y);

                numRows = Managers.Data.Achievements.achievementsList.Count;

                rowSize = new Vector2(list_width - 2*(listMargin.x) - scroll_btn_width, list_height * 0.27f );


                Rect viewableWindowRect = new Rect(scroll_x + listMargin.x, scroll_y + listMargin.y, viewableWindowSize.x, viewableWindowSize.y); 

                // Make the scroll view
                Rect scrollWindowContents_rect = new Rect(0, 0, rowSize.x, (numRows * rowSize.y) + (0.5f * rowSize.y));
                // Both scrollbars are hidden. scrollPosition is written both here and by the touch
                // simulation in Update, so drags and GUI scrolling move the same value.
                scrollPosition = GUI.BeginScrollView( viewableWindowRect, scrollPosition, scrollWindowContents_rect, false, false );

                // Initial Rect gets updated for each item
                Rect item_rect  = new Rect(15.0f, 5.0f, rowSize.x - 30, rowSize.y - 10);

                // item_rect starts 15 px in and 5 px down, and is 30 px narrower and 10 px shorter
                // than a row, which leaves gaps between rows. Its y advances by a full row on
                // every pass, whether or not that row is drawn.
                for (int i=0; i<numRows; i++)
                {
                    // Rows that do not overlap the visible band, from scrollPosition.y to
                    // scrollPosition.y plus the view height, are skipped, so only overlapping rows
                    // load icons and draw labels.
                    if (item_rect.yMax >= scrollPosition.y && item_rect.yMin <= scrollPosition.y + viewableWindowRect.height)
                    {
                        // Locked and unlocked rows differ in background style and icon, and only
                        // locked rows go on to show their rewards.
                        bool achievementLocked = Managers.Data.Achievements.achievementsList[i].locked;

                        Texture2D image_icon;
                        if (achievementLocked)
                        {
                            GUI.Label(item_rect, string.Empty, "Achievements_ItemRow");
                            image_icon = Resources.Load ("Achievements/locked_achievement") as Texture2D;
                        }
                        else
                        { 
                            GUI.Label(item_rect, string.Empty, "Achievements_ItemRowUnlocked");
                            image_icon = Resources.Load ("Achievements/unlocked_achievement") as Texture2D;
                        }

                        string achievement_name; 
                        string achievement_description;
                        string achievement_gold;
                        string achievement_pearl;
                        int achievement_element_id;
                        
                        achievement_name            = Managers.Data.Achievements.achievementsList[i].name;
                        achievement_description     = Managers.Data.Achievements.achievementsList[i].description;
                        achievement_gold            = Managers.Data.Achievements.achievementsList[i].gold_reward;
                        achievement_pearl           = Managers.Data.Achievements.achievementsList[i].pearl_reward;
                        achievement_element_id      = Managers.Data.Achievements.achievementsList[i].element_id;

                        // Padding is 15% of the row height. The icon is a square as tall as the
                        // row minus twice that padding. Name and description start one padding
                        // right of the icon, at 13% and 40% of the row height.
                        float spacing_padding_x     = item_rect.height * 0.15f;
                        float spacing_padding_y     = spacing_padding_x;

                        // Element icon
                        Rect image_rect             = new Rect(item_rect.x + spacing_padding_x, item_rect.y + spacing_padding_y, item_rect.height - spacing_padding_x * 2, item_rect.height - spacing_padding_x * 2);
                        GUI.DrawTexture(image_rect, image_icon);

                        // Element name


                        Rect name_rect              = new Rect(image_rect.x + image_rect.width + spacing_padding_x, item_rect.y + item_rect.height * 0.13f, item_rect.width * 0.7f, item_rect.height * 0.25f);
                        GUI.Label(name_rect, achievement_name, "Achievements_ItemName");

                        // Element description
                        Rect description_rect       = new Rect(image_rect.x + image_rect.width + spacing_padding_x, item_rect.y + item_rect.height * 0.4f, item_rect.width * 0.7f, item_rect.height * 0.25f);
                        GUI.Label(description_rect, achievement_description, "Achievements_ItemDescription"); 

                        
                        if (achievementLocked)
                        {
                            // Locked - Show rewards                             
                            float rewards_x_axis = image_rect.x + image_rect.width + spacing_padding_x;
                            // Reward icons are squares a quarter of the row height, on a line at
                            // 65% of the row height.
                            float reward_icons = item_rect.height * 0.25f;

                            // Rewards Label
                            Rect name_rewards_label        = new Rect(image_rect.x + image_rect.width + spacing_padding_x, item_rect.y + item_rect.height * 0.65f, item_rect.width * 0.07f, item_rect.height * 0.25f);
                            GUI.Label(name_rewards_label, Managers.LocalizationText.Get("achievements_rewards_label") + ":", "Achievements_RewardTitleLabel");
                            // Moves the cursor past the rewards label by half a padding, one icon
                            // width and twice the label's 7% width, which is where the first
                            // reward icon goes.
                            rewards_x_axis += spacing_padding_x * 0.5f + reward_icons + item_rect.width * 0.07f * 2;

                            // A reward is shown only when its string is non-null, non-empty and
                            // not exactly "0". Gold is drawn first and pushes the cursor right so
                            // pearl follows it; with no gold, pearl takes gold's place.
                            if (achievement_gold != null && achievement_gold != string.Empty && achievement_gold != "0") {
                                GUI.Label( new Rect( rewards_x_axis, item_rect.y + item_rect.height * 0.65f, reward_icons, reward_icons ) , string.Empty, "Shopping_GoldIcon"); // Coin icon
                                rewards_x_axis += spacing_padding_x * 0.5f + reward_icons; 
                                Rect gold_rect              = new Rect(rewards_x_axis, item_rect.y + item_rect.height * 0.65f, item_rect.width * 0.07f, item_rect.height * 0.25f);
                                GUI.Label(gold_rect, achievement_gold, "Achievements_ItemReward");  
                                // Advances past the gold amount so that a pearl reward starts
                                // after it.
                                rewards_x_axis += spacing_padding_x * 0.5f + reward_icons + item_rect.width * 0.07f;
                            }
                            
                            if (achievement_pearl != null && achievement_pearl != string.Empty && achievement_pearl != "0") {
                                GUI.Label( new Rect( rewards_x_axis, item_rect.y + item_rect.height * 0.65f, reward_icons, reward_icons ), string.Empty, "Shopping_PearlIcon"); // Pearl icon
                                // The pearl amount is placed right of its icon without advancing
                                // the cursor, since nothing is drawn after it.
                                Rect pearl_rect             = new Rect(rewards_x_axis + spacing_padding_x * 0.5f + reward_icons, item_rect.y + item_rect.height * 0.65f, item_rect.width * 0.1f, item_rect.height * 0.25f);
                                GUI.Label(pearl_rect, achievement_pearl, "Achievements_ItemReward");  
                            }
                        }

                        
                    }
                    item_rect.y += rowSize.y;
                }
                // After the loop, item_rect lies just below the last row. The reset entry uses it
                // at half height, matching the half row added to the content height, and is culled
                // by the same test.
                if (item_rect.yMax >= scrollPosition.y && item_rect.yMin <= scrollPosition.y + viewableWindowRect.height)
                {
                    Rect reset_rect = new Rect(item_rect.x, item_rect.y, item_rect.width, item_rect.height * 0.5f);
                    // Button and label share one rect: the button takes the press and the label
                    // draws the localized text over it.
                    bool reset_pressed = GUI.Button(reset_rect, string.Empty, "Achievements_ResetRow");
                    GUI.Label(reset_rect, Managers.LocalizationText.Get("achievements_reset_label"), "Achievements_ResetName");

                    // A press counts only when no dialog is open and no drag is in progress.
                    // Update runs before OnGUI in a frame, so on the frame a drag is released
                    // scroll_flag is still set and that release does not open the dialog.
                    if (reset_pressed && showModalDialog == false && scroll_flag == false)
                    {
                        showModalDialog = true;
                        Managers.Audio.PlayBtnSound();
                    }
                }

                GUI.EndScrollView();
            }


            /// <summary>
            /// The dialog spans from 7.5% to 85.5% of the screen width and from 14.5% to 94.5% of
            /// the height. It is raised to the front on every pass so it stays above the list
            /// window.
            /// </summary>
            private void DrawModalDialog()
            {
                modalWindowRect = new Rect(Screen.width * 0.075f, Screen.height * 0.145f, Screen.width * 0.78f, Screen.height * 0.8f);
                modalWindowRect = GUI.Window(2, modalWindowRect, DrawModalDialogWindow, string.Empty, "ModalWindow");

                GUI.BringWindowToFront(2);
            }


            /// <summary>
            /// Each message is drawn twice on the same rect, first in a Bg style and then in a
            /// Front style on top of it.
            /// </summary>
            void DrawModalDialogWindow(int windowID)
            {
                float window_width  = modalWindowRect.width;
                float window_height = modalWindowRect.height;

                // Confirmation Message
                Rect label1_rect = new Rect(0, window_height * 0.2f, window_width, window_height * 0.2f);
                GUI.Label(label1_rect, Managers.LocalizationText.Get("achievements_confirm_msg_label1"), "Shopping_ModalTextLabel_Bg");
                GUI.Label(label1_rect, Managers.LocalizationText.Get("achievements_confirm_msg_label1"), "Shopping_ModalTextLabel_Front");
                
                Rect label2_rect = new Rect(0, window_height * 0.45f, window_width, window_height * 0.2f);
                GUI.Label(label2_rect, Managers.LocalizationText.Get("achievements_confirm_msg_label2"), "Shopping_ModalTextLabel_Bg");
                GUI.Label(label2_rect, Managers.LocalizationText.Get("achievements_confirm_msg_label2"), "Shopping_ModalTextLabel_Front");

                ShowCancelButton(window_width, window_height);

                // Both buttons are 11% of the window height tall and 2.7 times as wide as they are
                // tall, with their bottoms at 90% of the height; confirm is centred at 70% of the
                // width. Example: a 614.4 px high window gives buttons about 67.6 by 182.5 at y ≈
                // 485.4.
                float btn_height    = window_height * 0.11f;   
                float btn_width     = btn_height * 2.7f;     
                float btn_y_pos     = window_height * 0.9f - btn_height;
            
                Rect btn_rect       = new Rect(window_width * 0.7f - btn_width * 0.5f, btn_y_pos, btn_width, btn_height);

                // Confirming clears the stored settings, returns the list to the top and closes
                // the dialog. The list itself is read again from the data manager on the next
                // draw.
                if (GUI.Button(btn_rect, Managers.LocalizationText.Get("achievements_confirm_btn_label1"), "ConfirmBtn"))
                {
                    Managers.Audio.PlayBtnAdvanceLevelSound();
                    Managers.Settings.ClearSettings();
                    scrollPosition.x = scrollPosition.y = 0;

                    showModalDialog = false;
                }
            }

            /// <summary>
            /// Uses the same size and height rules as the confirm button but is centred at 30% of
            /// the width. It only plays the exit sound and closes the dialog, leaving the settings
            /// untouched.
            /// </summary>
            private void ShowCancelButton(float window_width, float window_height)
            {
                float btn_height    = window_height * 0.11f;   
                float btn_width     = btn_height * 2.7f;     
                float btn_y_pos     = window_height * 0.9f - btn_height;
                
                Rect btn_rect       = new Rect(window_width * 0.3f - btn_width * 0.5f , btn_y_pos, btn_width, btn_height);        

                if (GUI.Button (btn_rect, Managers.LocalizationText.Get("achievements_cancel_label"), "CancelBtn"))
                {
                    Managers.Audio.PlayExitMenuSound();
                    showModalDialog = false;
                }
            }


            /// <summary>
            /// Returns 10% of the screen height, raised to MINIMUM_ROW_HEIGHT when smaller. A 400
            /// px screen gives 40, which is returned as 50; a 768 px screen gives 76.8.
            /// </summary>
            float CalcRowHeight()
            {
                float height;

                height = Screen.height * 0.1f;

                if( height < MINIMUM_ROW_HEIGHT )
                {
                    height = MINIMUM_ROW_HEIGHT;
                }

                return height;
            }

            void HandleShopButtononTouchUp(UIButton obj)
            {
                Managers.Audio.PlayBtnSound();
                Managers.Screen.EnterShopScreen();
            }

            /// <summary>
            /// Despite the button's play label, this handler plays the button sound and then
            /// switches to the main menu screen.
            /// </summary>
            void HandlePlayButton_onTouchUp(UIButton obj)
            {
                Managers.Audio.PlayBtnSound();
                Managers.Screen.EnterMainMenuScreen();
            }


            #region Scroll Helpers
            /// <summary>
            /// Accepts a touch start only inside a horizontal band. With Screen.width 1000, the
            /// band runs from 800 / 6.1 + 10 ≈ 141.1 to 800 × 0.87 = 696, and x must lie strictly
            /// between those values. The y coordinate does not affect the result.
            /// </summary>
            bool IsValidScrollInitialMousePosition(float curMousePosX, float curMousePosY)
            {                
                float max_width = (Screen.width * 0.8f * 0.87f) - ((Screen.width * 0.8f / 6.1f) + 10);
                float begin_scroll_width = (Screen.width * 0.8f / 6.1f) + 10;
                float end_scroll_width = begin_scroll_width + max_width;

                // The following code is a bit hacky but we use it to 
                // limit the user to use swipe only on the shop 
                // items and not on the scroll container
                // This works quite ok on the iPhoneS but not quite good
                // on the iPhone 5. We check if the initial touch is on the
                // shop items container and not on the scroolbar.
                if (curMousePosX > begin_scroll_width && curMousePosX < end_scroll_width)
                {
                    return true;
                }
                return false;
            }


            /// <summary>
            /// Forces the simulated touch back to Canceled with no active touches and clears
            /// scroll_flag, so the next mouse press starts a fresh touch. Because it is static, it
            /// acts on the shared iPhoneInput state without needing an instance of this screen.
            /// </summary>
            public static void ResetTouch() {
                iPhoneInput.touches[0].timeDelta = Time.time;
                iPhoneInput.touches[0].phase = iPhoneTouchPhase.Canceled;
                iPhoneInput.touchCount = 0;
                scroll_flag = false;
            }

            #endregion

            #region MonoBehaviour Methods

            /// <summary>
            /// Creates the single simulated touch in the Canceled phase with touchCount 0, which is
            /// the state in which UpdateTouchSim waits for a press. The skin is loaded afterwards.
            /// </summary>
            void Awake()
            {
                iPhoneInput.touches  = new iPhoneTouch[1];

                iPhoneInput.touches[0] = new iPhoneTouch();

                iPhoneInput.touches[0].fingerId      = 0;
                iPhoneInput.touches[0].position      = Input.mousePosition;
                iPhoneInput.touches[0].positionDelta = new Vector2(0.0f, 0.0f);
                iPhoneInput.touches[0].timeDelta     = Time.time;
                iPhoneInput.touches[0].tapCount      = 0;
                iPhoneInput.touches[0].phase         = iPhoneTouchPhase.Canceled;

                iPhoneInput.touchCount              = 0;

                iPhoneInput.multiTouchEnabled       = false;
                iPhoneInput.orientation             = iPhoneOrientation.LandscapeLeft;

                AwakeHelper();            
            }
 
            /// <summary>
            /// Scroll handling runs before the touch update, so DoTouchSimScroll sees the phase and
            /// delta that UpdateTouchSim set in the previous frame. As a result, a drag moves the
            /// list one frame after the mouse moves.
            /// </summary>
            void Update()
            {
                if(!this.enabled) {
                    return;
                }
                

                DoTouchSimScroll();
                UpdateTouchSim();
            }

            /// <summary>
            /// Advances the single touch from Canceled to Began, then Stationary or Moved, then
            /// Ended and back to Canceled, one step per frame, using the left mouse button and the
            /// mouse position. The touch is read into a local, changed according to its phase, and
            /// stored back into touches[0] at the end.
            /// </summary>
            private void UpdateTouchSim() 
            {
                Vector2 curMousePos = Input.mousePosition;

                iPhoneTouch iPhoneTouch = iPhoneInput.touches[0];

                switch (iPhoneTouch.phase) 
                {
                    case iPhoneTouchPhase.Canceled:
                        // A press starts a touch only inside the band checked by
                        // IsValidScrollInitialMousePosition. Presses elsewhere leave the phase at
                        // Canceled, so they never scroll the list.
                        if(Input.GetMouseButtonDown(0) && IsValidScrollInitialMousePosition(curMousePos.x, curMousePos.y))
                        {
                                Debug.Log("Set Began " + curMousePos.x + " " + curMousePos.y);
                                iPhoneTouch.fingerId      = 0;
                                iPhoneTouch.position      = curMousePos;
                                iPhoneTouch.positionDelta = new Vector2(0.0f, 0.0f);
                                iPhoneTouch.timeDelta     = Time.time;
                                iPhoneTouch.tapCount      = 0;
                                iPhoneTouch.phase         = iPhoneTouchPhase.Began;

                                iPhoneInput.touchCount    = 1;

                                scroll_flag = false;
                        }
                        break;
                        
                    case iPhoneTouchPhase.Began:
                        // finish initializing touch
                        iPhoneTouch.timeDelta = Time.time;
                        iPhoneTouch.phase     = iPhoneTouchPhase.Stationary;
                        // A quick click is released in this frame already.
                        if (Input.GetMouseButtonUp(0)) {
                            iPhoneTouch.phase     = iPhoneTouchPhase.Ended;
                        }
                        break;

                    case iPhoneTouchPhase.Stationary:            
                        // Any change in mouse position turns the touch into Moved and stores the
                        // change since the last recorded position as the drag delta.
                        if (iPhoneInput.touches[0].position != curMousePos) {
                            iPhoneTouch.positionDelta.x = curMousePos.x - iPhoneInput.touches[0].position.x;
                            iPhoneTouch.positionDelta.y = curMousePos.y - iPhoneInput.touches[0].position.y;
                            iPhoneTouch.position        = curMousePos;
                            iPhoneTouch.timeDelta       = Time.time;
                            iPhoneTouch.phase           = iPhoneTouchPhase.Moved;

                            scroll_flag = true;
                        }

                        // Release is checked after the move test, so a frame that both moves and
                        // releases ends the touch with that frame's delta kept for the fling.
                        // scroll_flag stays set through the release; Ended clears it next frame.
                        if (Input.GetMouseButtonUp(0)) {
                            iPhoneTouch.timeDelta = Time.time;
                            iPhoneTouch.phase     = iPhoneTouchPhase.Ended;
                        }
                        break;
                        
                    case iPhoneTouchPhase.Moved:
                        if (iPhoneInput.touches[0].position != curMousePos) {
                            iPhoneTouch.positionDelta.x = curMousePos.x - iPhoneInput.touches[0].position.x;
                            iPhoneTouch.positionDelta.y = curMousePos.y - iPhoneInput.touches[0].position.y;
                            iPhoneTouch.position        = curMousePos;
                            iPhoneTouch.timeDelta       = Time.time;

                            scroll_flag = true;
                        } else {
                            // A frame without motion zeroes the delta and drops back to
                            // Stationary, so pausing before release leaves no fling speed.
                            iPhoneTouch.positionDelta = new Vector2(0.0f, 0.0f);
                            iPhoneTouch.timeDelta     = Time.time;
                            iPhoneTouch.phase         = iPhoneTouchPhase.Stationary;
                        }

                        if (Input.GetMouseButtonUp(0)) {
                            iPhoneTouch.timeDelta = Time.time;
                            iPhoneTouch.phase     = iPhoneTouchPhase.Ended;
                        }
                        break;

                    case iPhoneTouchPhase.Ended:
                            // Ended lasts exactly one frame, long enough for DoTouchSimScroll to
                            // read the final delta. The touch then returns to Canceled and
                            // touchCount to 0.
                            iPhoneTouch.timeDelta = Time.time;
                            iPhoneTouch.phase     = iPhoneTouchPhase.Canceled;

                            iPhoneInput.touchCount    = 0; 
                            scroll_flag = false;

                        break;
                }

                iPhoneInput.touches[0] = iPhoneTouch;
            }

            Vector2 pSpeed = Vector2.zero;
            Vector3 pLastPos = Vector3.zero;

            /// <summary>
            /// Applies the touch phase to the scroll position: Moved adds the drag delta, Began
            /// stops any fling, and Ended turns the last delta into a fling speed. Mouse y grows
            /// upward while scroll y grows downward through the content, so dragging up scrolls
            /// toward later rows.
            /// </summary>
            void DoTouchSimScroll() 
            {
                iPhoneTouch iPhoneTouch = iPhoneInput.touches[0];

                switch (iPhoneTouch.phase) 
                {
                    case iPhoneTouchPhase.Began:
                        scrollVelocity = 0.0f;
                        break;
                    case iPhoneTouchPhase.Canceled:
                        selected = -1;
                        break;
                    case iPhoneTouchPhase.Moved: 
                        selected = -1;
                        scrollPosition.y  += iPhoneTouch.positionDelta.y;
                        break;
                    case iPhoneTouchPhase.Ended: 
                        if (selected > -1) {
                        } else {
                            // The delta is truncated to whole pixels before scaling, so a final
                            // delta under 1 px gives no fling. Example: a delta of 3.7 gives 3 ×
                            // 50 = 150.
                            scrollVelocity = ((int)iPhoneTouch.positionDelta.y) * 50;
                            timeTouchPhaseEnded = Time.time;
                        }
                        break;
                }



                // On the frame that reads Ended, touchCount is still 1, so the fling starts on the
                // frame after. It runs only while no touch is held.
                if (iPhoneInput.touchCount != 1) {
                    selected = -1;

                    if (scrollVelocity != 0.0f) {
                        // slow down over time
                        timeTouchPhaseEnded = timeTouchPhaseEnded - 0.02f;
                        // Each frame, t grows by the frame time plus the extra 0.02, and the step
                        // fades linearly from scrollVelocity × 0.02 down to zero. At 60 frames per
                        // second t gains about 0.037 per frame, so a fling of 150 starts at about
                        // 3 px per frame and stops after about 27 frames.
                        float t = (Time.time - timeTouchPhaseEnded) / inertiaDuration;
                        float frameVelocity = Mathf.Lerp(scrollVelocity, 0.0f, t);
                        scrollPosition.y    += frameVelocity * 0.02f;

                        // after N seconds, we have considered the fling enough to stop
                        if (t >= inertiaDuration ) {
                            scrollVelocity = 0.0f;
                        }
                    }
                }


            }
            #endregion

}
