/*
 * Runs a shop screen that mixes two UI systems. Toolkit sprite buttons handle play, shop and
 * more-coins, while immediate-mode GUI windows are redrawn on every OnGUI call for the category
 * tabs, balances, scrolling item list and an out-of-funds dialog. One of the OnActivate entry
 * points must run first: it enables the component, picks the panel, builds the toolkit widgets and
 * sets isActive, which lets Update drive a one-finger touch simulator from the mouse. The
 * simulator's phase and the static scroll_flag feed back into drawing: drag deltas and fling
 * inertia move scrollPosition, and a drag in progress blocks item clicks. Purchases go through the
 * Managers data, settings and in-app services, and OnDeactivate reverses the activation.
 */
using UnityEngine;

public class InGameShopScreen : GenericScreen {
    /// <summary>
    /// The member order matters. currentPage is cast to int to index shop_items, and DrawMenuWindow
    /// compares pages with &lt; Gold and &gt; Unlocks. So the first three are the currency-priced
    /// pages and the last three the in-app or reward pages, and reordering or inserting members
    /// changes both.
    /// </summary>
    enum ShoppingPage {
        Consumables,
        Upgrades,
        Unlocks,
        Gold,
        FreeCoins,
        Rewards
    }

    /// <summary>
    /// Loaded in AwakeHelper and assigned to GUI.skin at the start of every OnGUI; every style name
    /// passed to the GUI calls below is looked up in it.
    /// </summary>
    public GUISkin mySkin;
    /// <summary>
    /// Assigned by whichever activation method ran and hidden again by OnDeactivate, so
    /// OnDeactivate needs an earlier activation to have set it.
    /// </summary>
    GameObject panel;

    /// <summary>
    /// Toolkit widgets created by DrawWindow, DrawShopBtn and DrawMoreBtn and destroyed by the
    /// matching Clear methods. The shop and more-coins buttons share the top-right slot, and the
    /// handlers swap them so only one is shown at a time.
    /// </summary>
    private UIButton playButton;
    private UIButton shopButton;
    private UIButton moreButton;
    private UITextInstance playText;
    private UITextInstance shopText;
    private UITextInstance moreText;
    private UITextInstance windowTitleLabelText;

    /// <summary>
    /// Offset of the item list, returned by GUI.BeginScrollView but also moved directly by the drag
    /// and inertia code in DoTouchSimScroll. Every page switch resets it to zero so the new list
    /// starts at its top.
    /// </summary>
    public Vector2 scrollPosition = Vector2.zero;
    /// <summary>
    /// Only ever assigned -1 in this class, so the tests against it in DoTouchSimScroll always take
    /// the no-selection path.
    /// </summary>
    private int selected = -1;
    /// <summary>
    /// Starts as Consumables, the enum's first member, and decides both which tab is highlighted
    /// and which shop_items list is drawn.
    /// </summary>
    private ShoppingPage currentPage;
    /// <summary>
    /// Recomputed each frame in DrawMenu; DrawMenuWindow reads its width and height to lay out
    /// everything inside window 0.
    /// </summary>
    private Rect windowRect;
    private Rect scrollWindowRect;

    // Smart scroll
    private float scrollVelocity = 0f;
    /// <summary>
    /// Start time of the inertia fade. DoTouchSimScroll sets it on release and then moves it 0.02 s
    /// earlier every frame, so the fade ends sooner than inertiaDuration alone would give.
    /// </summary>
    private float timeTouchPhaseEnded = 0f;
    private const float inertiaDuration = 1.0f; // seconds		 	


    // Shop specific properties
    public int numRows;
    /// <summary>
    /// Overwritten on every list draw in DrawMenuWindow from the current page's item count and the
    /// window size, so values set in the Inspector do not persist while the list is shown.
    /// </summary>
    public Vector2 rowSize;
    /// <summary>
    /// Inset in pixels on each side of the scroll area, so the scroll view is 2*x narrower and 2*y
    /// shorter than the space beside the tabs.
    /// </summary>
    public Vector2 listMargin = new Vector2(20, 20);

    /// <summary>
    /// While true, the out-of-funds window is drawn and every tab and item click in window 0 is
    /// ignored. The dialog's two buttons, HandleGetMoreButton_onTouchUp and OnDeactivate clear it.
    /// </summary>
    private bool showModalDialog = false;
    private Rect modalWindowRect;

    /// <summary>
    /// HandlePlayButton_onTouchUp reads this to return either to the game screen or to the main
    /// menu.
    /// </summary>
    bool isInGame = false;	// to know from where it was called

    /// <summary>
    /// Font source created in DrawWindow. DrawShopBtn and DrawMoreBtn add their captions to it, so
    /// they need DrawWindow to have run first.
    /// </summary>
    UIText textType1;
    /// <summary>
    /// Gates Update: the touch simulator and drag scrolling run only between an activation and
    /// OnDeactivate.
    /// </summary>
    private bool isActive;	// To identify if the IGS is active

    private Vector2 pSpeed;
    private Vector3 pLastPos;

    #region touchsim	
    /// <summary>
    /// Static, so it is shared by all instances and ResetTouch can clear it without one. It is set
    /// on the first frame the mouse moves while held and cleared the frame after release; while it
    /// is true, OnGUI ignores item clicks.
    /// </summary>
    static bool scroll_flag = false; // Indicates that we are in scrolling mode !!		
    #endregion

    /// <summary>
    /// Builds the skin path from the screen manager's skin folder plus this screen's name. On
    /// failure it logs an error and leaves mySkin null, and OnGUI still assigns it.
    /// </summary>
    private void AwakeHelper() {
        string path = Managers.Screen.GetSkinPath();
        mySkin = Resources.Load(path + "InGameShopScreen") as GUISkin;
        if (mySkin == null) {
            Debug.LogError("Unable to load skin!");
            return;
        }
    }

    // Use this for initialization
    void Start() {

    }



    /// <summary>
    /// Switches only the page; unlike OpenPage_Money it does not swap the top-right toolkit button
    /// or reset the scroll offset.
    /// </summary>
    public void OpenPage_Unlocks() {
        currentPage = ShoppingPage.Unlocks;
    }

    /// <summary>
    /// Jumps to the free-coins page and swaps the more-coins button for the shop button.
    /// DrawShopBtn uses textType1, so this must run after an activation has called DrawWindow.
    /// </summary>
    public void OpenPage_Money() {
        currentPage = ShoppingPage.FreeCoins;

        ClearMoreBtn();
        DrawShopBtn();
    }

    /// <summary>
    /// Activate the shop from the Main Menu
    /// </summary>
    public void OnActivateFromMainMenu() {

        // Enabling the component lets Unity call Update and OnGUI again; OnDeactivate disables it.
        this.enabled = true;

        Managers.Data.InApps.StoreOpening(); // ios		

        isInGame = false;

        // Finds the panel through the object tagged CAMERA_MENU, so that object and its PANEL_MENU
        // child must exist in the scene, or this line throws before anything is drawn.
        panel = GameObject.FindGameObjectWithTag("CAMERA_MENU").transform.FindChild("PANEL_MENU").gameObject;
        panel.SetActive(true);

        // Builds the toolkit buttons and labels, including textType1, which later calls to
        // DrawShopBtn depend on.
        DrawWindow();

        // Each activation opens on the consumables page, whatever page was open last time.
        currentPage = ShoppingPage.Consumables;

        Managers.Audio.PlayMusic(AudioManager.SCREEN_TYPE.SHOP);

        // Set last, so Update's touch simulation starts only once the widgets exist.
        isActive = true;
    }


    /// <summary>
    /// Activate during the game
    /// </summary>
    public void OnActivateFromGame() {

        this.enabled = true;

        Managers.Data.InApps.StoreOpening(); // ios	

        isInGame = true;

        // Unlike the main-menu path, the panel here is a child of this object's own transform.
        panel = transform.FindChild("PANEL_DEFAULT2").gameObject;
        panel.SetActive(true);

        DrawWindow();

        currentPage = ShoppingPage.Consumables;

        Managers.Audio.PlayMusic(AudioManager.SCREEN_TYPE.SHOP);

        isActive = true;
    }


    #region Override Generic Screen methods

    /// <summary>
    /// Activate the In Game Shopping Screen
    /// </summary>
    public override void OnActivate() {
        // The generic-screen entry point always takes the main-menu path, so isInGame becomes
        // false and Play leads back to the main menu.
        OnActivateFromMainMenu();
    }

    /// <summary>
    /// Reverses an activation in this order: it closes the store session, stops Update's touch
    /// handling, dismisses the dialog, hides the panel and destroys the toolkit widgets, then
    /// disables the component.
    /// </summary>
    public override void OnDeactivate() {
        Managers.Data.InApps.StoreClosing(); // ios

        isActive = false;
        showModalDialog = false;

        panel.SetActive(false);

        // ClearWindow removes each touch handler before destroying its widget, so no toolkit
        // callback reaches this screen after it closes.
        ClearWindow();

        this.enabled = false;
    }

    public override void OnUpdate() {

    }

    #endregion

    #region UITK

    /// <summary>
    /// Creates the toolkit controls that live for the whole activation: the bottom-right Play
    /// button with its caption, the top-right more-coins button and the screen title. All sizes
    /// scale with scaleToResolution.
    /// </summary>
    void DrawWindow() {
        textType1 = new UIText(Managers.Screen.textToolkit, "action_font", "action_font.png");

        playButton = UIButton.create(Managers.Screen.buttonsToolkit, "play.png", "play_highlighted.png", 0, 0);
        playButton.highlightedTouchOffsets = new UIEdgeOffsets(30);
        playButton.scale = new Vector3(0.75f, 0.75f, 0.75f) * Managers.Screen.scaleToResolution;
        playButton.pixelsFromBottomRight(20, 20);
        playButton.onTouchUp += HandlePlayButton_onTouchUp;

        playText = textType1.addTextInstance(Managers.LocalizationText.Get("play_label"), 0, 0, 0.2f * Managers.Screen.scaleToResolution, 1, Color.white, UITextAlignMode.Center, UITextVerticalAlignMode.Middle);
        // Puts the caption 20 px above the button and centres it horizontally on the button. For a
        // 100 px wide button and 60 px wide text, the right offset is 20 + (50 - 30) = 40.
        playText.pixelsFromBottomRight(20 + (int)playButton.height + 20, 20 + (int)(playButton.width * 0.5f - playText.width * 0.5f));

        // Each activation starts with the more-coins button in the shared top-right slot, matching
        // the consumables page it opens on.
        DrawMoreBtn();

        windowTitleLabelText = textType1.addTextInstance(Managers.LocalizationText.Get("shop_title_label"), 0, 0, 0.4f * Managers.Screen.scaleToResolution, 1, Color.white, UITextAlignMode.Center, UITextVerticalAlignMode.Middle);
        windowTitleLabelText.pixelsFromTop(0 + (int)windowTitleLabelText.height, -(int)(Screen.width * 0.04f));
    }

    /// <summary>
    /// Clears both top-right buttons through their null-checked methods, since either one may be
    /// showing.
    /// </summary>
    void ClearWindow() {
        playButton.onTouchUp -= HandlePlayButton_onTouchUp;
        playButton.destroy();
        playText.destroy();
        windowTitleLabelText.destroy();
        ClearShopBtn();
        ClearMoreBtn();
    }

    /// <summary>
    /// Uses the same top-right offset as DrawMoreBtn; callers clear the more-coins button first so
    /// the two never overlap.
    /// </summary>
    void DrawShopBtn() {
        shopButton = UIButton.create(Managers.Screen.buttonsToolkit, "shop_btn.png", "shop_btn_highlited.png", 0, 0);
        shopButton.highlightedTouchOffsets = new UIEdgeOffsets(30);
        shopButton.scale = new Vector3(0.75f, 0.75f, 0.75f) * Managers.Screen.scaleToResolution;
        shopButton.pixelsFromTopRight(20, 20);
        shopButton.onTouchUp += HandleShopButton_onTouchUp;

        shopText = textType1.addTextInstance(Managers.LocalizationText.Get("shop_title_label"), 0, 0, 0.2f * Managers.Screen.scaleToResolution, 1, Color.white, UITextAlignMode.Center, UITextVerticalAlignMode.Middle);
        shopText.pixelsFromTopRight(20 + (int)shopButton.height + 20, 20 + (int)(shopButton.width * 0.5f - shopText.width * 0.5f));
    }

    void DrawMoreBtn() {
        moreButton = UIButton.create(Managers.Screen.buttonsToolkit, "more.png", "more_highlighted.png", 0, 0);
        moreButton.highlightedTouchOffsets = new UIEdgeOffsets(30);
        moreButton.scale = new Vector3(0.75f, 0.75f, 0.75f) * Managers.Screen.scaleToResolution;
        moreButton.pixelsFromTopRight(20, 20);
        moreButton.onTouchUp += HandleGetMoreButton_onTouchUp;

        moreText = textType1.addTextInstance(Managers.LocalizationText.Get("shopping_moreCoins_label"), 0, 0, 0.2f * Managers.Screen.scaleToResolution, 1, Color.white, UITextAlignMode.Center, UITextVerticalAlignMode.Middle);
        moreText.pixelsFromTopRight(20 + (int)moreButton.height + 20, 20 + (int)(moreButton.width * 0.5f - moreText.width * 0.5f));
    }

    /// <summary>
    /// Does nothing if the shop button was never created, as on the first activation.
    /// </summary>
    void ClearShopBtn() {
        if (shopButton != null) {
            shopButton.onTouchUp -= HandleShopButton_onTouchUp;
            shopButton.destroy();
            shopText.destroy();
        }
    }

    void ClearMoreBtn() {
        if (moreButton != null) {
            moreButton.onTouchUp -= HandleGetMoreButton_onTouchUp;
            moreButton.destroy();
            moreText.destroy();
        }
    }

    /// <summary>
    /// Leaves the shop towards wherever it was opened from, as recorded in isInGame.
    /// </summary>
    void HandlePlayButton_onTouchUp(UIButton obj) {
        Managers.Audio.PlayBtnSound();
        if (isInGame) {
            Managers.Screen.GameScreen.GoBack();
        } else {
            Managers.Screen.EnterMainMenuScreen();
        }
    }

    /// <summary>
    /// Returns from the free-coins side to consumables and puts the more-coins button back in the
    /// shared slot.
    /// </summary>
    void HandleShopButton_onTouchUp(UIButton obj) {
        Managers.Audio.PlayBtnSound();

        currentPage = ShoppingPage.Consumables;

        scrollPosition = Vector2.zero;

        ClearShopBtn();
        DrawMoreBtn();
    }

    /// <summary>
    /// Also dismisses the out-of-funds dialog, so this button works as a way out of it.
    /// </summary>
    void HandleGetMoreButton_onTouchUp(UIButton obj) {
        Managers.Audio.PlayBtnSound();

        showModalDialog = false;
        currentPage = ShoppingPage.FreeCoins;

        scrollPosition = Vector2.zero;

        ClearMoreBtn();
        DrawShopBtn();
    }

    #endregion

    #region OnGUI
    /// <summary>
    /// Draws window 0 (the shop) and, when requested, window 1 (the dialog) on every GUI event.
    /// Pushing window 0 to the back keeps the dialog on top of it.
    /// </summary>
    public void OnGUI() {

        GUI.skin = mySkin;

        DrawMenu();

        if (showModalDialog) {
            DrawModalDialog();
        }

        GUI.BringWindowToBack(0);
    }

    /// <summary>
    /// Draws the menu.
    /// </summary>
    void DrawMenu() {

        // Covers the full height and the left 92% of the screen; the right 8% is not covered by
        // this window.
        windowRect = new Rect(Screen.width * 0.0f, Screen.height * 0.0f, Screen.width * 0.92f, Screen.height * 1.0f);
        windowRect = GUI.Window(0, windowRect, DrawMenuWindow, string.Empty);

    }


    /// <summary>
    /// Lays out window 0 from its size alone. A header band of height buttonsHeight holds the
    /// balances, a column of category tabs sits on the left, and either the scrolling item list or
    /// the rewards panel fills the space to its right.
    /// </summary>
    void DrawMenuWindow(int windowID) {

        float windowHeight = windowRect.height;

        // The header is 18% of the window width; a 1000x600 screen gives a 920 px wide window and
        // a 165.6 px band.
        float buttonsHeight = windowRect.width * 0.1f * 1.8f; // keep a constant aspect ratio
        // The rest of the height is split into quarters. Continuing the example, (600 - 165.6) / 4
        // = 108.6 px, so y = 219.9, y4 = 274.2, y1 = 328.5 and y5 = 382.8.
        float addSpace = (windowHeight - buttonsHeight) / 4f;
        float y = buttonsHeight + addSpace * 0.5f;

        float unitButtonHeight = addSpace / 2f;
        float y1 = y + addSpace;
        float y2 = y1 + addSpace;
        float y3 = y2 + addSpace;
        float y4 = y + addSpace * 0.5f;
        float y5 = y4 + addSpace;

        float windowWidth = windowRect.width * 0.99f;
        // Width of the tab column; in the example, 920 * 0.99 / 5.1 is about 178.6 px.
        float topBtnWidth = windowWidth / 5.1f;
        float buttonsXLoc = 20f;
        float textRelXPos = 0;

        float unitScrollHeight = addSpace;
        float unitScrollWidth = topBtnWidth;

        float buttonsAreaWidth = windowWidth * 0.35f;
        // The balances sit in a band covering the right 35% of the first 90% of the width. In the
        // example, textAreaWidth = 819.7 - 318.8 = 500.9 px.
        float textAreaWidth = windowWidth * 0.9f - buttonsAreaWidth;

        // --- BANK STATUS ---
        int goldBalance = Managers.Settings.LoadBankStatus_Gold();
        string strGoldBalance = Utils.IntToString(goldBalance);
        int pearlBalance = Managers.Settings.LoadBankStatus_Pearls();

        // Style variables
        float state_elem_size = buttonsAreaWidth * 0.07f;
        float state_balance_h = state_elem_size * 0.65f;
        float state_margin = state_elem_size * 0.3f;
        // Centres the two stacked rows (gold above pearls, separated by state_margin) vertically
        // in the header. With the example sizes (element 22.3 px, margin 6.7 px), the gold row
        // starts at (165.6 - 44.6 - 6.7) / 2 = 57.2.
        float state_icon_y1 = (buttonsHeight - state_elem_size * 2f - state_margin) * 0.5f;
        float state_y1 = state_icon_y1 + state_elem_size + state_margin;
        // Icons go at the right end of the balance band, and each balance text spans from
        // textAreaWidth to just before its icon: here 318.8 - 22.3 - 14.5 = 282 px wide.
        float x_icon_align = (buttonsAreaWidth - state_elem_size - state_balance_h);

        GUI.Label(new Rect(textAreaWidth + x_icon_align + state_balance_h, state_icon_y1, state_elem_size, state_elem_size), string.Empty, "Shopping_GoldIcon");

        Rect goldRect = new Rect(textAreaWidth, state_icon_y1, x_icon_align, state_elem_size);
        // Each balance is drawn twice in the same rect, outline style first, so the fill style
        // paints over it.
        GUI.Label(goldRect, strGoldBalance, "Shopping_BankStatus_Outline");
        GUI.Label(goldRect, strGoldBalance, "Shopping_BankStatus");

        GUI.Label(new Rect(textAreaWidth + x_icon_align + state_balance_h, state_y1, state_elem_size, state_elem_size), string.Empty, "Shopping_PearlIcon");

        Rect pearlRect = new Rect(textAreaWidth, state_y1, x_icon_align, state_elem_size);
        GUI.Label(pearlRect, string.Empty + pearlBalance, "Shopping_BankStatus_Outline");
        GUI.Label(pearlRect, string.Empty + pearlBalance, "Shopping_BankStatus");



        // CATEGORIES		
        float buttonHeight = addSpace;
        float iconSize = buttonHeight * 0.49f;

        string cat1 = "Shopping_CatTitleLabel";
        string cat2 = "Shopping_CatTitleLabel";
        string cat3 = "Shopping_CatTitleLabel";
        string cat4 = "Shopping_CatTitleLabel";

        // Pages are paired for highlighting: the consumables tab also lights up on the gold page,
        // the free-coins style on the upgrades page, and the unlocks style on the rewards page.
        if (currentPage == ShoppingPage.Consumables || currentPage == ShoppingPage.Gold) {
            cat1 = "Shopping_CatTitleLabel_pressed";
        } else if (currentPage == ShoppingPage.Upgrades || currentPage == ShoppingPage.FreeCoins) {
            cat2 = "Shopping_CatTitleLabel_pressed";
        } else if (currentPage == ShoppingPage.Unlocks || currentPage == ShoppingPage.Rewards) {
            cat3 = "Shopping_CatTitleLabel_pressed";
        } else {
            cat4 = "Shopping_CatTitleLabel_pressed";
        }


        // Consumables, Upgrades and Unlocks show the consumables and unlocks tabs at y4 and y5;
        // the other three pages show only the free-coins tab at y1.
        if (currentPage < ShoppingPage.Gold) {
            // GUI.Button still reports clicks while the dialog is open, so the !showModalDialog
            // test is what stops tab changes behind it.
            if (GUI.Button(new Rect(textRelXPos, y4, topBtnWidth, buttonHeight), string.Empty, cat1) && !showModalDialog) {
                Managers.Audio.PlayBtnSound();
                currentPage = ShoppingPage.Consumables;
                scrollPosition = Vector2.zero;
            }
            GUI.Label(new Rect(textRelXPos + topBtnWidth - iconSize - topBtnWidth * 0.1f, y4 + topBtnWidth * 0.05f, iconSize, iconSize), string.Empty, "Shopping_ConsumablesIcon");
            // The caption is drawn over the button as two labels, background style first and front
            // style second, and neither takes input.
            GUI.Label(new Rect(textRelXPos, y4, topBtnWidth, buttonHeight), Managers.LocalizationText.Get("shopping_consumables_label"), "Shopping_CatTitleLabel_Bg");
            GUI.Label(new Rect(textRelXPos, y4, topBtnWidth, buttonHeight), Managers.LocalizationText.Get("shopping_consumables_label"), "Shopping_CatTitleLabel_Front");

            if (GUI.Button(new Rect(textRelXPos, y5, topBtnWidth, buttonHeight), string.Empty, cat3) && !showModalDialog) {
                Managers.Audio.PlayBtnSound();
                currentPage = ShoppingPage.Unlocks;
                scrollPosition = Vector2.zero;
            }
            GUI.Label(new Rect(textRelXPos + topBtnWidth - iconSize - topBtnWidth * 0.1f, y5 + topBtnWidth * 0.05f, iconSize, iconSize), string.Empty, "Shopping_UnlocksIcon");
            GUI.Label(new Rect(textRelXPos, y5, topBtnWidth, buttonHeight), Managers.LocalizationText.Get("shopping_unlocks_label"), "Shopping_CatTitleLabel_Bg");
            GUI.Label(new Rect(textRelXPos, y5, topBtnWidth, buttonHeight), Managers.LocalizationText.Get("shopping_unlocks_label"), "Shopping_CatTitleLabel_Front");
        } else {
            if (GUI.Button(new Rect(textRelXPos, y1, topBtnWidth, buttonHeight), string.Empty, cat2) && !showModalDialog) {
                Managers.Audio.PlayBtnSound();
                currentPage = ShoppingPage.FreeCoins;
                scrollPosition = Vector2.zero;
            }
            GUI.Label(new Rect(textRelXPos + topBtnWidth - iconSize - topBtnWidth * 0.1f, y1 + topBtnWidth * 0.05f, iconSize, iconSize), string.Empty, "Shopping_FreeCoinsIcon");
            GUI.Label(new Rect(textRelXPos, y1, topBtnWidth, buttonHeight), Managers.LocalizationText.Get("shopping_free_coins_label"), "Shopping_CatTitleLabel_Bg");
            GUI.Label(new Rect(textRelXPos, y1, topBtnWidth, buttonHeight), Managers.LocalizationText.Get("shopping_free_coins_label"), "Shopping_CatTitleLabel_Front");
        }


        // ROWS BUTTONS
        float scrollAreaXLoc = topBtnWidth + 10;
        float scrollBarWidth = 25;
        float scrollAreaWidth = windowWidth - topBtnWidth - 10f;
        // Height below the header band that is available for the item list or the rewards panel.
        float shoppingAreaHeight = windowHeight - buttonsHeight;

        // The rewards page has no item list; it shows fixed text, an image, and the restore and
        // no-ads buttons.
        if (currentPage == ShoppingPage.Rewards) {

            // TITLE AD FREE
            string topText = Managers.LocalizationText.Get("shopping_no_ads_msg1");
            string bottomText = Managers.LocalizationText.Get("shopping_no_ads_msg2");

            float textXLoc = scrollAreaXLoc * 0.87f;
            Rect headerTextPos = new Rect(textXLoc, shoppingAreaHeight * 0.3f, scrollAreaWidth, shoppingAreaHeight * 0.2f);
            GUI.Label(headerTextPos, topText, "Shopping_NoAdsTextLabel_Bg");
            GUI.Label(headerTextPos, topText, "Shopping_NoAdsTextLabel_Front");

            // NO ADS IMAGE
            float iconSizeNoAds = shoppingAreaHeight * 0.35f;
            GUI.Label(new Rect(textXLoc + scrollAreaWidth * 0.5f - iconSizeNoAds * 0.5f, shoppingAreaHeight * 0.66f - iconSizeNoAds * 0.5f, iconSizeNoAds, iconSizeNoAds), string.Empty, "NoAds_Img");

            // SMALL TEXT
            Rect bottomTextPos = new Rect(textXLoc, shoppingAreaHeight * 0.85f, scrollAreaWidth, shoppingAreaHeight * 0.2f);
            GUI.Label(bottomTextPos, bottomText, "Shopping_NoAdsTextLabel_Bg");
            GUI.Label(bottomTextPos, bottomText, "Shopping_NoAdsTextLabel_Front");

            // Both helpers receive scrollAreaWidth as their width and as their height, so their
            // button sizes follow the area's width.
            ShowRestorePurchasesButton(textXLoc, scrollAreaWidth, scrollAreaWidth);
            ShowNoAdsButton(scrollAreaXLoc, scrollAreaWidth, scrollAreaWidth);

        } else {

            Vector2 scrollWindowSize = new Vector2(scrollAreaWidth - 2 * listMargin.x, shoppingAreaHeight - 2 * listMargin.y);
            // The item count comes from the list at index (int)currentPage, which ties the order
            // of shop_items to the enum order.
            numRows = Managers.Data.ShopItems.shop_items[(int)currentPage].Count;
            // Rows span the scroll view minus 25 px for a scroll bar, and each row is 32% of the
            // shopping area's height.
            rowSize = new Vector2(scrollAreaWidth - 2 * listMargin.x - scrollBarWidth, shoppingAreaHeight * 0.32f);

            // The scroll area
            Rect scrollArea = new Rect(scrollAreaXLoc + listMargin.x, buttonsHeight, scrollWindowSize.x, scrollWindowSize.y);
            // The scroll window has the same height as n rows
            var scrollWindow = new Rect(0.0f, 0.0f, rowSize.x, numRows * rowSize.y);

            // Here it is where the magic happens (NOTE: object coordinates starting from top-left !!)
            scrollPosition = GUI.BeginScrollView(scrollArea, scrollPosition, scrollWindow, false, false);

            // Rect of row 0 inside the scroll content, inset 15 px on each side and 5 px at top
            // and bottom; the loop moves it down by rowSize.y for each row.
            Rect buttonSelect = new Rect(15, 5, rowSize.x - 30, rowSize.y - 10);

            // Rows that do not overlap the visible band are neither drawn nor clickable. For
            // example, with rowSize.y 100, scroll y 250 and view height 300, row 2 (y 205 to 295)
            // is drawn, while row 6 (starting at y 605) lies past 550 and is skipped.
            for (int i = 0; i < numRows; ++i) {

                // --- SMART SCROLL START ---
                // Object based culling (render/update the view according to current scroll value)
                if (buttonSelect.yMax >= scrollPosition.y && buttonSelect.yMin <= scrollPosition.y + scrollArea.height) {

                    // Selector response
                    bool bIsClick = false;
                    // The row itself is an empty button with its content drawn on top as labels
                    // and textures, so the whole row is the hit area.
                    bIsClick = GUI.Button(buttonSelect, string.Empty, "Shopping_ItemRow");


                    // Retrieve shop items data
                    string shop_item_name = Managers.Data.ShopItems.shop_items[(int)currentPage][i].name;
                    string shop_item_description = Managers.Data.ShopItems.shop_items[(int)currentPage][i].description;
                    string shop_item_gold_cost = Managers.Data.ShopItems.shop_items[(int)currentPage][i].gold_cost;
                    string shop_item_pearl_cost = Managers.Data.ShopItems.shop_items[(int)currentPage][i].pearl_cost;
                    string shop_item_money_cost = Managers.Data.ShopItems.shop_items[(int)currentPage][i].money_cost;
                    int shop_item_required_level = Managers.Data.ShopItems.shop_items[(int)currentPage][i].required_level;
                    bool shop_item_locked = Managers.Data.ShopItems.shop_items[(int)currentPage][i].locked;
                    int shop_item_highlight = Managers.Data.ShopItems.shop_items[(int)currentPage][i].highlight_type;
                    string shop_item_highlight_text = Managers.Data.ShopItems.shop_items[(int)currentPage][i].highlight_text;
                    string shop_item_in_app_code = Managers.Data.ShopItems.shop_items[(int)currentPage][i].in_app_code;
                    string shop_url = Managers.Data.ShopItems.shop_items[(int)currentPage][i].url;
                    int shop_item_element_id = Managers.Data.ShopItems.shop_items[(int)currentPage][i].element_id;
                    int shop_item_group_id = Managers.Data.ShopItems.shop_items[(int)currentPage][i].group_id;
                    string shop_img_path = Managers.Data.ShopItems.shop_items[(int)currentPage][i].img_path;
                    ShopItem.ShopItemTypes shop_item_type = Managers.Data.ShopItems.shop_items[(int)currentPage][i].type;

                    // image
                    Texture2D btnTexture = Resources.Load(shop_img_path) as Texture2D;
                    float img_margin = buttonSelect.height * 0.15f;
                    Rect imageRect = new Rect(buttonSelect.x + img_margin, buttonSelect.y + img_margin, (buttonSelect.height - img_margin * 2), buttonSelect.height - img_margin * 2);
                    GUI.DrawTexture(imageRect, btnTexture);

                    // title						
                    Rect titlePos = new Rect(imageRect.x + imageRect.width + img_margin, buttonSelect.y + buttonSelect.height * 0.13f, buttonSelect.width * 0.5f, buttonSelect.height * 0.25f);
                    GUI.Label(titlePos, shop_item_name, "Shopping_ItemName");

                    // prices
                    float iic_x = imageRect.x + imageRect.width + img_margin;
                    float iic_size = buttonSelect.height * 0.25f;

                    // A non-empty money cost replaces the currency prices, so only that string is
                    // shown and the gold and pearl costs are not drawn.
                    if (shop_item_money_cost != null && shop_item_money_cost != string.Empty) {

                        Rect moneyCostIconPos = new Rect(iic_x, buttonSelect.y + buttonSelect.height * 0.4f, buttonSelect.width * 0.2f, buttonSelect.height * 0.25f);
                        GUI.Label(moneyCostIconPos, shop_item_money_cost, "Shopping_ItemCost");

                    } else {
                        if (shop_item_gold_cost != null && shop_item_gold_cost != string.Empty) {

                            GUI.Label(new Rect(imageRect.x + imageRect.width + img_margin, buttonSelect.y + buttonSelect.height * 0.4f, iic_size, iic_size), string.Empty, "Shopping_GoldIcon");
                            Rect costTextPos = new Rect(imageRect.x + imageRect.width + img_margin * 1.5f + iic_size, buttonSelect.y + buttonSelect.height * 0.4f, buttonSelect.width * 0.1f, buttonSelect.height * 0.25f);
                            GUI.Label(costTextPos, shop_item_gold_cost, "Shopping_ItemCost");

                            // When a gold price is drawn, the pearl price is pushed right past the
                            // gold icon, its text and 30% of the row width, so both fit on one
                            // line. Without gold, the pearl price starts where gold would.
                            iic_x += img_margin * 0.5f + iic_size + buttonSelect.width * 0.3f;
                        }
                        if (shop_item_pearl_cost != null && shop_item_pearl_cost != string.Empty) {

                            GUI.Label(new Rect(iic_x, buttonSelect.y + buttonSelect.height * 0.4f, iic_size, iic_size), string.Empty, "Shopping_PearlIcon");
                            Rect costTextPos = new Rect(iic_x + img_margin * 0.5f + iic_size, buttonSelect.y + buttonSelect.height * 0.4f, buttonSelect.width * 0.1f, buttonSelect.height * 0.25f);
                            GUI.Label(costTextPos, shop_item_pearl_cost, "Shopping_ItemCost");

                        }

                    }

                    // description
                    Rect descriptionPos = new Rect(imageRect.x + imageRect.width + img_margin, buttonSelect.y + buttonSelect.height * 0.65f, buttonSelect.width * 0.6f, buttonSelect.height * 0.25f);
                    GUI.Label(descriptionPos, shop_item_description, "Shopping_ItemDescription");

                    // highlight ribbon
                    float hlRibbonHeight = buttonSelect.height * 0.6f;
                    // The ribbon width keeps a 1.37 ratio to its height, matching the textures'
                    // proportions.
                    float hlRibbonWidth = hlRibbonHeight * 1.37f; // texture dimensions
                    // top right corner
                    Rect highlightPos = new Rect(buttonSelect.x + buttonSelect.width - hlRibbonWidth, buttonSelect.y, hlRibbonWidth, hlRibbonHeight);
                    // A highlight_type of -1 draws no ribbon. A value of 0 draws the blue ribbon
                    // with its text, 2 the red ribbon with its text, and 1 only the unavailable
                    // text, all in the row's top-right corner; any other value draws nothing.
                    if (shop_item_highlight != -1) {
                        if (shop_item_highlight == 0) {

                            Texture2D hlRibbon = Resources.Load("UI/ribbons/empty_ribbon_blue") as Texture2D;
                            GUI.DrawTexture(highlightPos, hlRibbon);

                            Texture2D hlText = Resources.Load("UI/ribbons/Text_30Free/ribbon_text_30Free_white") as Texture2D;
                            GUI.DrawTexture(highlightPos, hlText);

                        } else if (shop_item_highlight == 2) {

                            Texture2D hlRibbon = Resources.Load("UI/ribbons/empty_ribbon_red") as Texture2D;
                            GUI.DrawTexture(highlightPos, hlRibbon);

                            Texture2D hlText = Resources.Load("UI/ribbons/Text_30Free/super_deal") as Texture2D;
                            GUI.DrawTexture(highlightPos, hlText);

                        } else if (shop_item_highlight == 1) {

                            Texture2D hlText = Resources.Load("UI/ribbons/Text/text_unavailable") as Texture2D;
                            GUI.DrawTexture(highlightPos, hlText);
                        }
                    }

                    // right extra text info 

                    bool canSelectItem = true; // false if not open for selection

                    // Only the unlocks page can make a row unselectable. Consumables show the
                    // item's stock, and Upgrades show the same field as a level, in a label just
                    // below the image starting at 90% of its height.
                    if (currentPage == ShoppingPage.Consumables || currentPage == ShoppingPage.Upgrades) {
                        int item_stock_count = Managers.Data.ShopItems.shop_items[(int)currentPage][i].stock;

                        float width = imageRect.width * 0.8f;
                        float height = imageRect.height * 0.25f;


                        float xPos = imageRect.x + (imageRect.width - width) * 0.5f;

                        float yPos = imageRect.y + imageRect.height * 0.9f;
                        Rect stockPos = new Rect(xPos, yPos, width, height);

                        if (currentPage == ShoppingPage.Upgrades) {
                            GUI.Label(stockPos, Managers.LocalizationText.Get("shopping_level_label") + ": " + item_stock_count, "Shopping_ItemStock");
                        } else {
                            GUI.Label(stockPos, Managers.LocalizationText.Get("shopping_stock_label") + ": " + item_stock_count, "Shopping_ItemStock");
                        }


                    } else if (currentPage == ShoppingPage.Unlocks) {// check if it's locked or unlocked

                        // the url holds the character id
                        int character_id = int.Parse(Managers.Data.ShopItems.shop_items[(int)currentPage][i].url);
                        bool isLocked = Managers.Settings.IsCharacterLocked(character_id);
                        if (!isLocked) {
                            Texture2D hlText = Resources.Load("UI/ribbons/Text/text_unlocked") as Texture2D;
                            GUI.DrawTexture(highlightPos, hlText);

                            // sound effect
                            if (bIsClick) {
                                Managers.Audio.PlayItemLockedSound();
                            }
                        }

                        // Only characters that are still locked can be bought. An unlocked one
                        // shows the unlocked ribbon and answers a click with the locked sound
                        // instead.
                        canSelectItem = isLocked;

                    }

                    // Check if it is possible to select an item
                    if (canSelectItem && bIsClick && !showModalDialog && scroll_flag == false) {
                        // A click counts only on a selectable row, with the dialog closed and no
                        // drag in progress. This branch covers pages after Unlocks; the rewards
                        // page never reaches this loop, so here that means Gold and FreeCoins.
                        if (currentPage > ShoppingPage.Unlocks) { // buy real money items

                            if (currentPage == ShoppingPage.Gold) { // Buy Gold
                                // Gold is bought through the in-app store using the item's
                                // in_app_code.
                                Managers.Data.InApps.BuyItem(shop_item_in_app_code);
                            } else {// Post to fb, vote 
                                if (shop_item_type == ShopItem.ShopItemTypes.Like ||
                                    shop_item_type == ShopItem.ShopItemTypes.Review ||
                                    shop_item_type == ShopItem.ShopItemTypes.Like_Company ||
                                    shop_item_type == ShopItem.ShopItemTypes.Share) {
                                    // For the four social item types, CheckAndGiveReward is called
                                    // first with the parsed gold and pearl cost fields, and then
                                    // the matching external page is opened.
                                    Managers.Data.ShopItems.CheckAndGiveReward(shop_item_type, Utils.StringToInt(shop_item_gold_cost), Utils.StringToInt(shop_item_pearl_cost));
                                    if (shop_item_type == ShopItem.ShopItemTypes.Like) {
                                        Utils.OpenURL("http://www.facebook.com/plugins/like.php?href=http%3A%2F%2Fwww.facebook.com%2Fpages%2FSwimmer%2F100000000000001&width&layout=standard&action=like&show_faces=true&share=true&height=80");
                                    } else if (shop_item_type == ShopItem.ShopItemTypes.Review) {
                                        Utils.OpenURL("https://play.google.com/store/apps/developer?id=Example+Studio");
                                    }
                                    if (shop_item_type == ShopItem.ShopItemTypes.Like_Company) {
                                        Utils.OpenURL("http://www.facebook.com/plugins/like.php?href=http%3A%2F%2Fwww.facebook.com%2Fexample.studio&width&layout=standard&action=like&show_faces=true&share=true&height=80");
                                    }
                                    if (shop_item_type == ShopItem.ShopItemTypes.Share) {
                                        Utils.OpenURL("https://www.facebook.com/sharer/sharer.php?u=www.facebook.com%2Fpages%2FSwimmer%2F100000000000001&t=swimmer");
                                    }
                                } else if (shop_item_type == ShopItem.ShopItemTypes.OfferWall) {
                                    Managers.Screen.Advertisements.ShowOfferWall();
                                } else if (shop_item_type == ShopItem.ShopItemTypes.FeaturedAd) {
                                    Managers.Screen.Advertisements.ShowFeaturedPanel();
                                }
                            }
                        } else {
                            // check if we have needed money, check both functions !
                            if (HasFundsForPurchase(shop_item_gold_cost, shop_item_pearl_cost, goldBalance, pearlBalance)) {
                                // Currency purchases go through MakePurchase with the item's group
                                // and element ids and its parsed costs. The funds check uses the
                                // balances loaded at the top of this frame.
                                Managers.Data.ShopItems.MakePurchase(shop_item_group_id, shop_item_element_id, Utils.StringToInt(shop_item_gold_cost), Utils.StringToInt(shop_item_pearl_cost));
                            } else {
                                // Without enough funds the out-of-funds dialog opens, and from
                                // then on clicks in window 0 are ignored until it closes.
                                showModalDialog = true;
                            }
                        }
                        // sound effect
                        Managers.Audio.PlayCoolBtnSound();
                    }
                }

                // Advances for every row, drawn or skipped, so each row keeps a fixed place in the
                // content.
                buttonSelect.y += rowSize.y;

                // --- SMART SCROLL END ---
            }
            GUI.EndScrollView();
        }
    }


    /// <summary>
    /// Draws the restore button centred 30% of the way across and ending at 90% of window_height.
    /// Its height is 8.8% of window_height and its width 2.9 times that.
    /// </summary>
    void ShowRestorePurchasesButton(float x1, float window_width, float window_height) {
        // x,y starting top left of the parent window
        string text = Managers.LocalizationText.Get("restore_purchases_btn");

        float buttonHeight = window_height * 0.11f * 0.8f;
        float buttonWidth = buttonHeight * 2.9f;

        float y1 = window_height * 0.9f - buttonHeight;

        if (GUI.Button(new Rect(x1 + window_width * 0.3f - buttonWidth * 0.5f, y1, buttonWidth, buttonHeight), text, "CancelBtn")) {
            Managers.Audio.PlayBtnSound();

            Managers.Data.InApps.RestoreTransactions();
        }
    }

    /// <summary>
    /// Hidden once ads are blocked in settings; otherwise drawn centred 70% of the way across,
    /// mirroring the restore button at 30%.
    /// </summary>
    void ShowNoAdsButton(float x1, float window_width, float window_height) {
        // x,y starting top left of the parent window

        // Don't show if user has already paid for the unnads
        if (Managers.Settings.isAdsBlocked()) {
            return;
        }

        string text = Managers.LocalizationText.Get("purchase_no_ads_btn");

        float buttonHeight = window_height * 0.11f * 0.8f;
        float buttonWidth = buttonHeight * 3.1f;

        float y1 = window_height * 0.9f - buttonHeight;

        if (GUI.Button(new Rect(x1 + window_width * 0.7f - buttonWidth * 0.5f, y1, buttonWidth, buttonHeight), text, "MoreCoinsBtn")) {
            Managers.Audio.PlayBtnAdvanceLevelSound();

            Managers.Data.InApps.BuyNoAdsItem();
        }
    }


    /// <summary>
    /// Window 1 is placed by screen proportions and uses the ModalWindow style; OnGUI calls this
    /// only while showModalDialog is set.
    /// </summary>
    void DrawModalDialog() {
        modalWindowRect = new Rect(Screen.width * 0.16f, Screen.height * 0.245f, Screen.width * 0.695f, Screen.height * 0.7f);
        modalWindowRect = GUI.Window(1, modalWindowRect, DrawModalDialogWindow, string.Empty, "ModalWindow");
    }


    /// <summary>
    /// Lays out the dialog relative to its own size: two message lines at 20% and 45% of the
    /// height, a cancel button centred at 30% of the width and a more-coins button at 70%, both
    /// ending at 90% of the height.
    /// </summary>
    void DrawModalDialogWindow(int windowID) {
        float windowHeight = modalWindowRect.height;
        float windowWidth = modalWindowRect.width;

        Rect warningL1 = new Rect(0, windowHeight * 0.2f, windowWidth, windowHeight * 0.2f);
        GUI.Label(warningL1, Managers.LocalizationText.Get("shop_out_of_funds_label1"), "Shopping_ModalTextLabel_Bg");
        GUI.Label(warningL1, Managers.LocalizationText.Get("shop_out_of_funds_label1"), "Shopping_ModalTextLabel_Front");

        Rect warningL2 = new Rect(0, windowHeight * 0.45f, windowWidth, windowHeight * 0.2f);
        GUI.Label(warningL2, Managers.LocalizationText.Get("shop_out_of_funds_label2"), "Shopping_ModalTextLabel_Bg");
        GUI.Label(warningL2, Managers.LocalizationText.Get("shop_out_of_funds_label2"), "Shopping_ModalTextLabel_Front");

        ShowCancelButton(windowWidth, windowHeight);

        // more coins button
        float buttonHeight = windowHeight * 0.11f;
        float buttonWidth = buttonHeight * 3.1f;

        float y1 = windowHeight * 0.9f - buttonHeight;

        // Takes the player to the free-coins page, swapping the top-right toolkit button as
        // HandleGetMoreButton_onTouchUp does, and closes the dialog.
        if (GUI.Button(new Rect(windowWidth * 0.7f - buttonWidth * 0.5f, y1, buttonWidth, buttonHeight), Managers.LocalizationText.Get("shopping_moreCoins_label"), "MoreCoinsBtn")) {
            Managers.Audio.PlayBtnAdvanceLevelSound();
            ClearMoreBtn();
            DrawShopBtn();
            currentPage = ShoppingPage.FreeCoins;
            scrollPosition = Vector2.zero;
            showModalDialog = false;
        }
    }

    /// <summary>
    /// Closes the dialog without changing the page or the scroll offset.
    /// </summary>
    void ShowCancelButton(float window_width, float window_height) {

        float buttonHeight = window_height * 0.11f;
        float buttonWidth = buttonHeight * 2.7f;

        float y1 = window_height * 0.9f - buttonHeight;

        if (GUI.Button(new Rect(window_width * 0.3f - buttonWidth * 0.5f, y1, buttonWidth, buttonHeight), Managers.LocalizationText.Get("shopping_cancel_label"), "CancelBtn")) {
            Managers.Audio.PlayExitMenuSound();
            showModalDialog = false;
        }
    }

    #endregion

    #region Utils
    /// <summary>
    /// Wether we have found funds for a purchase.
    /// </summary>
    /// <returns><c>true</c>, if you have sufficient funds for purchase, <c>false</c> otherwise.</returns>
    /// <param name="s1">cost[0].</param>
    /// <param name="s2">cost[1].</param>
    /// <param name="b1">current balance[0]</param>
    /// <param name="b2">current balance[1]</param>
    bool HasFundsForPurchase(string s1, string s2, int b1, int b2) {
        // Parses both cost strings and requires each one to be within its own balance, with no
        // trade between gold and pearls. For example, costs 50 and 0 against balances 40 and 5
        // fail on gold.
        int v1 = Utils.StringToInt(s1);
        int v2 = Utils.StringToInt(s2);

        if (v1 <= b1 && v2 <= b2) {
            return true;
        }
        return false;
    }


    /// <summary>
    /// Accepts a press by its x coordinate only, with y not tested, using its own proportions of
    /// the screen width. On a 1000 px wide screen the accepted band runs from about 141.1 px to 696
    /// px.
    /// </summary>
    bool IsValidScrollInitialMousePosition(float curMousePosX, float curMousePosY) {
        float windowWidth = Screen.width * 0.8f * 0.87f;
        float topBtnWidth = Screen.width * 0.8f / 6.1f;
        float buttonsXLoc = 10f;

        float xPos = windowWidth - topBtnWidth - 10f;
        float minPos = topBtnWidth + buttonsXLoc;
        float maxPos = minPos + xPos;

        if (curMousePosX > minPos && curMousePosX < maxPos) {
            return true;
        }

        return false;
    }

    #endregion

    #region iPhone Touch Simulator

    /// <summary>
    /// Static so other code can drop a press when the window changes. It returns the simulator to
    /// Canceled and clears scroll_flag, so the next frame waits for a fresh press.
    /// </summary>
    static public void ResetTouch() { // when an event changes the window to manually clear the touch state
        iPhoneInput.touches[0].timeDelta = Time.time;
        iPhoneInput.touches[0].phase = iPhoneTouchPhase.Canceled;
        iPhoneInput.touchCount = 0;
        scroll_flag = false;

    }


    /// <summary>
    /// Sets up the simulator with one touch slot in the Canceled phase, single-finger input and
    /// landscape orientation, then loads the skin.
    /// </summary>
    void Awake() { // initialize

        iPhoneInput.touches = new iPhoneTouch[1];
        iPhoneInput.touches[0] = new iPhoneTouch();
        iPhoneInput.touches[0].fingerId = 0;
        iPhoneInput.touches[0].position = Input.mousePosition;
        iPhoneInput.touches[0].positionDelta = new Vector2(0, 0);
        iPhoneInput.touches[0].timeDelta = Time.time;
        iPhoneInput.touches[0].tapCount = 0;
        iPhoneInput.touches[0].phase = iPhoneTouchPhase.Canceled;
        iPhoneInput.touchCount = 0;
        iPhoneInput.multiTouchEnabled = false;
        iPhoneInput.orientation = iPhoneOrientation.LandscapeLeft;
        AwakeHelper();

    }

    /// <summary>
    /// Scrolling runs before the state update, so DoTouchSimScroll always acts on the phase set in
    /// the previous frame. For example, a release sets Ended in UpdateTouchSim and the fling starts
    /// in the next Update.
    /// </summary>
    void Update() {

        if (!isActive) {
            return;
        }

        DoTouchSimScroll();
        UpdateTouchSim();
    }


    /// <summary>
    /// A single-touch state machine fed by the mouse. A press inside the list band moves Canceled
    /// to Began, and Began moves to Stationary. Stationary and Moved switch depending on whether
    /// the mouse moved, a release moves any of them to Ended, and Ended returns to Canceled one
    /// frame later.
    /// </summary>
    void UpdateTouchSim() {
        Vector2 mousePosition = Input.mousePosition;
        switch (iPhoneInput.touches[0].phase) { // touch

            case iPhoneTouchPhase.Canceled:

                // lets create the scroll effect
                if (Input.GetMouseButtonDown(0) && IsValidScrollInitialMousePosition(mousePosition.x, mousePosition.y)) {
                    Debug.Log("Set Began " + mousePosition.x + " " + mousePosition.y);

                    iPhoneInput.touches[0].fingerId = 0;
                    iPhoneInput.touches[0].position = mousePosition;
                    iPhoneInput.touches[0].positionDelta = new Vector2(0, 0);
                    iPhoneInput.touches[0].timeDelta = Time.time;
                    iPhoneInput.touches[0].tapCount = 0;
                    iPhoneInput.touches[0].phase = iPhoneTouchPhase.Began;
                    // touchCount stays 1 for the whole press, which keeps the inertia in
                    // DoTouchSimScroll off until the release cycle sets it back to 0.
                    iPhoneInput.touchCount = 1;
                    scroll_flag = false;

                }

                break;
            case iPhoneTouchPhase.Began:

                // A press lasts at least one Began frame. If the button is released in the next
                // frame, the touch goes straight to Ended without setting scroll_flag, so OnGUI
                // still treats it as a click.
                iPhoneInput.touches[0].timeDelta = Time.time;
                iPhoneInput.touches[0].phase = iPhoneTouchPhase.Stationary;
                // A quick click is released in this frame already.
                if (Input.GetMouseButtonUp(0)) {
                    iPhoneInput.touches[0].phase = iPhoneTouchPhase.Ended;
                }

                break;
            case iPhoneTouchPhase.Stationary:
                // The touch is being held in place a bit
                // could end up being a Move with a 0 deltaPosition or a select and hold
                // how do you determine the difference?
                if (iPhoneInput.touches[0].position != mousePosition) {

                    // The delta is measured against the position stored in the last frame, in
                    // screen pixels with y pointing up, and then the stored position is replaced.
                    iPhoneInput.touches[0].positionDelta.x = mousePosition.x - iPhoneInput.touches[0].position.x;
                    iPhoneInput.touches[0].positionDelta.y = mousePosition.y - iPhoneInput.touches[0].position.y;
                    iPhoneInput.touches[0].position = mousePosition;
                    iPhoneInput.touches[0].timeDelta = Time.time;
                    iPhoneInput.touches[0].phase = iPhoneTouchPhase.Moved;
                    // Any movement marks the press as a drag, so releasing it will not select an
                    // item.
                    scroll_flag = true;

                }

                // scroll_flag stays set through the release, so OnGUI doesn't take the end of a
                // drag for a click; Ended clears it on the next frame.
                if (Input.GetMouseButtonUp(0)) {

                    iPhoneInput.touches[0].timeDelta = Time.time;
                    iPhoneInput.touches[0].phase = iPhoneTouchPhase.Ended;
                }

                break;
            case iPhoneTouchPhase.Moved:

                if (iPhoneInput.touches[0].position != mousePosition) {

                    iPhoneInput.touches[0].positionDelta.x = mousePosition.x - iPhoneInput.touches[0].position.x;
                    iPhoneInput.touches[0].positionDelta.y = mousePosition.y - iPhoneInput.touches[0].position.y;
                    iPhoneInput.touches[0].position = mousePosition;
                    iPhoneInput.touches[0].timeDelta = Time.time;

                    scroll_flag = true;
                } else {
                    // A held but motionless mouse drops back to Stationary with a zero delta, so a
                    // pause mid-drag stops the scroll without ending the touch.
                    iPhoneInput.touches[0].positionDelta = new Vector2(0, 0);
                    iPhoneInput.touches[0].timeDelta = Time.time;
                    iPhoneInput.touches[0].phase = iPhoneTouchPhase.Stationary;
                }
                if (Input.GetMouseButtonUp(0)) {

                    iPhoneInput.touches[0].timeDelta = Time.time;
                    iPhoneInput.touches[0].phase = iPhoneTouchPhase.Ended;
                }

                break;
            case iPhoneTouchPhase.Ended:

                // One frame after release the slot is free again and scroll_flag is cleared, so
                // clicks work again on the following press.
                iPhoneInput.touches[0].timeDelta = Time.time;
                iPhoneInput.touches[0].phase = iPhoneTouchPhase.Canceled;
                iPhoneInput.touchCount = 0;

                scroll_flag = false;
                break;
        }
    }


    /// <summary>
    /// Applies the simulated touch to scrollPosition. While the touch is Moved, the list follows
    /// the mouse's y delta one to one; after release, the last delta becomes a fling that fades
    /// out.
    /// </summary>
    void DoTouchSimScroll() {
        var touch = iPhoneInput.touches[0];
        if (touch.phase == iPhoneTouchPhase.Began) {
            scrollVelocity = 0.0f;
        } else if (touch.phase == iPhoneTouchPhase.Canceled) {
            selected = -1;
        } else if (touch.phase == iPhoneTouchPhase.Moved) {
            selected = -1;
            // Update scroll position
            scrollPosition.y += touch.positionDelta.y;
        } else if (touch.phase == iPhoneTouchPhase.Ended) {
            if (selected <= -1) {
                // The fling velocity is the stored delta truncated to an int, times 50: a 3.7 px
                // final delta gives 150. A release with no motion in its last frame gives 0, so
                // there is no inertia.
                scrollVelocity = (int)touch.positionDelta.y * 50;
                timeTouchPhaseEnded = Time.time;
            }
        }

        /** Inertia - only on one finger! */
        if (iPhoneInput.touchCount != 1) {
            // Inertia only runs while no press is held, that is while touchCount is 0. A new press
            // reaches Began, which zeroes the velocity and stops the fling.
            selected = -1; // Disable button detection with multiple fingers

            /** Inertia behaviour */
            if (scrollVelocity != 0.0f) {
                // slow down every frame/Update
                timeTouchPhaseEnded = timeTouchPhaseEnded - 0.02f;
                // Moving the start back 0.02 s per frame, on top of the real elapsed time, speeds
                // up the fade. At 60 frames per second t grows by about 0.0367 per frame, so the
                // fling stops after roughly 27 frames, and each frame moves the list by 2% of the
                // current interpolated velocity.
                var t = (Time.time - timeTouchPhaseEnded) / inertiaDuration;
                var frameVelocity = Mathf.Lerp(scrollVelocity, 0f, t);
                scrollPosition.y += frameVelocity * 0.02f;

                // Once t reaches 1 the interpolation has reached zero, so the velocity is cleared
                // and inertia ends until the next release.
                if (t >= 1.0f) {
                    scrollVelocity = 0f;
                }
            }
        }
    }


    #endregion

}
