/*
 * Runs the shop screen using two UI layers. Sprite buttons and text come from the UIButton and
 * UIText toolkits: DrawWindow builds them when the screen activates and ClearWindow destroys them
 * when it deactivates. An immediate-mode GUI window is redrawn in every OnGUI pass. It shows the
 * category tabs, the gold and pearl balances, and a scrolling list of the items in
 * Managers.Data.ShopItems.shop_items, indexed by the integer value of currentPage. Clicking a row
 * makes a purchase, runs an advertisement action, or opens the out-of-funds modal. Update applies
 * finger drag and inertia to scrollPosition, the same field the scroll view reads, and the More
 * and Shop sprite buttons replace each other to switch between the two tab sets.
 */
using UnityEngine;
using JsonFx.Json;

public class ShopScreen : GenericScreen
{
	/// <summary>
	/// Time in seconds over which the release velocity in DoTouchScroll is interpolated down to
	/// zero.
	/// </summary>
	private const float inertiaDuration = 1.0f;
	
	// skin
	public GUISkin mySkin;
	/// <summary>
	/// The integer values are used directly as indexes into shop_items. They are also compared
	/// numerically: anything below Gold selects the three purchase tabs.
	/// </summary>
	private enum ShoppingPage {
		Consumables = 0,
		Upgrades = 1,
		Unlocks = 2,
		Gold = 3,
		FreeCoins = 4,
		Rewards = 5
	};
	
	private GameObject panel;
	
	// buttons
	private UIButton playButton;
	private UIButton shopButton;
	private UIButton moreButton;
	private UITextInstance playText;
	private UITextInstance shopText;
	private UITextInstance moreText;

	// window title
	private UITextInstance windowTitleLabelText;
	/// <summary>
	/// Chooses both the tab set drawn and the item list read on each GUI pass.
	/// </summary>
	private ShoppingPage currentPage;
	
	private Rect windowRect;
	private Rect scrollWindowRect;
	/// <summary>
	/// Written by BeginScrollView in OnGUI and by DoTouchScroll in Update, so touch scrolling and
	/// GUI scrolling share one position.
	/// </summary>
	public Vector2 scrollPosition = Vector2.zero;
	/// <summary>
	/// Every touch branch that changes it sets it to -1 (no finger, cancelled or moved), and the
	/// ended branch logs only when it is above -1.
	/// </summary>
	private int selected = -1;
	/// <summary>
	/// Pixels per second captured when a finger lifts; zero means no inertial scroll is running.
	/// </summary>
	private float scrollVelocity = 0f;
	/// <summary>
	/// Start time of the inertial decay; it is reset on every release that is not a selection.
	/// </summary>
	private float timeTouchPhaseEnded;

	// rows
	public int numRows;
	public Vector2 rowSize;
	
	// margins
	public Vector2 listMargin = new Vector2(20, 20);
	
	// modal window
	private bool showModalDialog = false;
	private Rect modalWindowRect;

	UIText textType1;
	
	private bool isActive = false;

	void Start()
	{
	}
	
	/// <summary>
	/// Enabling the component lets Update and OnGUI run. Each activation starts on the Consumables
	/// tab.
	/// </summary>
	public override void OnActivate() 
	{
		enabled = true;
		currentPage = ShoppingPage.Consumables;
		
		Managers.Audio.PlayMusic( AudioManager.SCREEN_TYPE.SHOP );
		
		isActive = true;
		
		if( panel == null )
		{
			// Looked up only once and then cached. This needs an object tagged CAMERA_MENU with a
			// child named PANEL_MENU, otherwise the chained calls throw.
			panel = GameObject.FindGameObjectWithTag("CAMERA_MENU").transform.FindChild("PANEL_MENU").gameObject;
		}
		
		panel.SetActive(true);
		
		// The sprite widgets created here are destroyed in ClearWindow when OnDeactivate runs.
		DrawWindow();
	}
	
	public override void OnDeactivate() 
	{
		// Hides the panel and destroys the widgets before disabling the component, so OnGUI and
		// Update stop after teardown.
		isActive = false;
		
		panel.SetActive(false);
		
		ClearWindow();
		
		enabled = false;
	}
	
	public override void OnUpdate() 
	{
	}
	
	private void DrawWindow()
	{
		// UI.
		textType1 = new UIText( Managers.Screen.textToolkit, "action_font", "action_font.png" );
		
		// play button
		playButton = UIButton.create( Managers.Screen.buttonsToolkit, "play.png", "play_highlighted.png", 0, 0 );
		playButton.highlightedTouchOffsets = new UIEdgeOffsets( 30 );
		playButton.scale = new Vector3(0.75f, 0.75f, 0.75f);	
		playButton.pixelsFromBottomRight( 20, 20 );
		playButton.onTouchUp += HandlePlayButton_onTouchUp;
		
		playText = textType1.addTextInstance( Managers.LocalizationText.Get("play_label"), 0, 0, ( 0.2f ), 1, UnityEngine.Color.white, UITextAlignMode.Center, UITextVerticalAlignMode.Middle );
		// Sits above the button: 20 margin + button height + 20 gap from the bottom. It is centred
		// on the button horizontally; with a 100 px button and 40 px text the offset is 20 + 50 -
		// 20 = 50 px from the right.
		playText.pixelsFromBottomRight( 20 + (int)playButton.height + 20, 20 + (int)(playButton.width * 0.5f - playText.width * 0.5f) + 0 );
		
		// get more btn
		DrawMoreBtn();
		
		// title label
		windowTitleLabelText = textType1.addTextInstance( Managers.LocalizationText.Get("shop_title_label"), 0, 0, ( 0.4f * Managers.Screen.scaleToResolution ), 1, UnityEngine.Color.white, UITextAlignMode.Center, UITextVerticalAlignMode.Middle );
		windowTitleLabelText.pixelsFromTop( 0 + (int)windowTitleLabelText.height, -(int)(UnityEngine.Screen.width * 0.04f) );
	}
	
	private void ClearWindow()
	{
		// remove delegates
		playButton.onTouchUp -= HandlePlayButton_onTouchUp;
		
		// destroy
		playButton.destroy();
		playText.destroy();
		
		windowTitleLabelText.destroy();
		
		// buttons
		ClearShopBtn();
		ClearMoreBtn();
	}
	
	private void DrawShopBtn()
	{
		// shop btn
		shopButton = UIButton.create( Managers.Screen.buttonsToolkit, "shop_btn.png", "shop_btn_highlited.png", 0, 0 );
		shopButton.highlightedTouchOffsets = new UIEdgeOffsets( 30 );
		shopButton.scale = new Vector3(0.75f, 0.75f, 0.75f);	
		// Same top-right slot as the More button; callers clear the other button before drawing
		// this one.
		shopButton.pixelsFromTopRight( 20, 20 );
		shopButton.onTouchUp += HandleShopButton_onTouchUp;
		
		shopText = textType1.addTextInstance( Managers.LocalizationText.Get("shop_title_label"), 0, 0, ( 0.2f ), 1, UnityEngine.Color.white, UITextAlignMode.Center, UITextVerticalAlignMode.Middle );
		shopText.pixelsFromTopRight( 20 + (int)shopButton.height + 20, 20 + (int)(shopButton.width * 0.5f - shopText.width * 0.5f) );
	}
	
	private void DrawMoreBtn()
	{
		// more btn
		moreButton = UIButton.create( Managers.Screen.buttonsToolkit, "more.png", "more_highlighted.png", 0, 0 );
		moreButton.highlightedTouchOffsets = new UIEdgeOffsets( 30 );
		moreButton.scale = new Vector3(0.75f, 0.75f, 0.75f);	
		moreButton.pixelsFromTopRight( 20, 20 );
		moreButton.onTouchUp += HandleGetMoreButton_onTouchUp;
		
		// Unlike the other labels, this text is a literal and is not passed through localization.
		moreText = textType1.addTextInstance( "Get More", 0, 0, ( 0.2f ), 1, UnityEngine.Color.white, UITextAlignMode.Center, UITextVerticalAlignMode.Middle );
		moreText.pixelsFromTopRight( 20 + (int)moreButton.height + 20, 20 + (int)(moreButton.width * 0.5f - moreText.width * 0.5f) );
	}
	
	private void ClearShopBtn()
	{
		// The null check makes clearing harmless when the button is absent, and setting it to null
		// afterwards makes a repeated call do nothing.
		if( shopButton != null )
		{
			shopButton.onTouchUp -= HandleShopButton_onTouchUp;
			shopButton.destroy();
			shopText.destroy();
			shopButton = null;
		}
	}
	
	private void ClearMoreBtn()
	{
		if( moreButton != null )
		{
			moreButton.onTouchUp -= HandleGetMoreButton_onTouchUp;
			moreButton.destroy();
			moreText.destroy();
			moreButton = null;
		}
	}
	
	private void HandlePlayButton_onTouchUp( UIButton obj )
	{
		Managers.Audio.PlaySFX(AudioManager.SFX_TYPE.btn_generic);
		Managers.Screen.EnterMainMenuScreen();
	}

	// handle buttons
	private void HandleShopButton_onTouchUp( UIButton obj )
	{
		Managers.Audio.PlaySFX(AudioManager.SFX_TYPE.btn_generic);
		// Returns to the purchase tab set from the top of the list and swaps the top-right button
		// back to More.
		currentPage = ShoppingPage.Consumables;
		scrollPosition = Vector2.zero;
		
		ClearShopBtn();
		DrawMoreBtn();
	}
	
	private void HandleGetMoreButton_onTouchUp( UIButton obj )
	{
		Managers.Audio.PlaySFX(AudioManager.SFX_TYPE.btn_generic);
		// Closes any open modal and opens the Gold tab set with the list scrolled to the top.
		showModalDialog = false;
		currentPage = ShoppingPage.Gold;
		scrollPosition = Vector2.zero;
		
		ClearMoreBtn();
		DrawShopBtn();
	}
	
	/// <summary>
	/// Purchases run only while this is false. Because it is static, all instances share it.
	/// </summary>
	private static bool scroll_flag=false;
	// GUI
	public void OnGUI()
    {
        // The skin is set on every pass because GUI.skin applies only to the current OnGUI call.
        GUI.skin = mySkin;
        
        DrawMenu();
		
		// Drawn after the menu window and only while flagged; window id 1 keeps it separate from
		// the menu's id 0.
		if (showModalDialog)
		{
			DrawModalDialog();
		}
    }
	
	private void DrawMenu()
	{
		// Covers the full screen height and the left 85% of the width.
		windowRect = new Rect( (Screen.width * 0.0f), (Screen.height * 0.0f), (Screen.width * 0.85f), ( Screen.height * 1.0f ) );
        windowRect = GUI.Window( 0, windowRect, DrawMenuWindow, string.Empty );
	}
	
	private void DrawMenuWindow( int windowID )
	{
		float h = windowRect.height;
		
		// The top band is 20% of the window width, and the four slots split the remaining height.
		// For an 850x600 window: band 170, slot 107.5.
		float topNavCardHeight = windowRect.width * 0.1f * 2.0f;
		
		float slotHeight = (h - topNavCardHeight) / 4; // 4 btns
		
		// The purchase tabs use Y1, Y3 and Y4 (half a slot apart from the slot grid); the Gold set
		// uses Y0 and Y2. With the numbers above: Y1=223.75, Y3=331.25, Y4=438.75, Y0=277.5,
		// Y2=385.
		float touchAreaY1 = topNavCardHeight + slotHeight * 0.5f;
		
		float touchAreaY0 = topNavCardHeight + slotHeight * 1;
		
		float touchAreaY2 = touchAreaY0 + slotHeight;
        
		float touchAreaY3 = touchAreaY1 + slotHeight;
		
		float touchAreaY4 = touchAreaY3 + slotHeight;
		
        float w = windowRect.width;
		
		float e = w * 0.99f;
		
		// Width of the tab column. With e = 841.5, unit_width is about 138.
		float unit_width = e / 6.1f;
		
		float touchAreaX0 = 0.0f;
		
		float touchAreaX1 = unit_width;

		float bankAreaWidth = e * 0.35f;
		// The balance block is 35% of e wide and ends at 97% of e, on the right of the top band.
		float bankIndicatorPosX = (e * 0.97f) - bankAreaWidth;

        float iconWidth = topNavCardHeight * 0.95f;
		float titleWidth = iconWidth * 2.7f;
		// Centres a label of icon height inside the top band.
		float titleY = (topNavCardHeight - iconWidth) * 0.5f;

		Rect labelRect = new Rect(e * 0.5f - titleWidth * 0.5f, titleY, titleWidth, iconWidth);
		// The outline style is drawn first so the plain text lands on top of it.
		GUI.Label( labelRect, Managers.LocalizationText.Get("shop_title_label"), "ConfigPanelTitleLabel_Outline" );
		GUI.Label( labelRect, Managers.LocalizationText.Get("shop_title_label"), "ConfigPanelTitleLabel" );
		
		// bank status
		int goldAmount = Managers.Settings.LoadBankStatus_Gold();
		// Gold is formatted by Utils.IntToString, while pearls further down are concatenated
		// unformatted.
		string goldAmountTxt = Utils.IntToString( goldAmount );
		int pearlAmount = Managers.Settings.LoadBankStatus_Pearls();
		
		float bankIndicatorCellHeight = bankAreaWidth * 0.07f;
		float bankIndicatorIconSpacing = bankIndicatorCellHeight * 0.65f;
		float bankIndicatorCellSpacing = bankIndicatorCellHeight * 0.3f;
		
		// center items vertically
		
		float totalHeight = (topNavCardHeight - bankIndicatorCellHeight * 2 - bankIndicatorCellSpacing);
		float bankIndicatorRow1Y = totalHeight * 0.5f;
		float bankIndicatorRow2Y = bankIndicatorRow1Y + bankIndicatorCellHeight + bankIndicatorCellSpacing;
		
		// Leaves room on the right of each row for a square icon plus its spacing.
		float bankIndicatorLabelWidth = bankAreaWidth - bankIndicatorCellHeight - bankIndicatorIconSpacing;
		
		GUI.Label(new Rect(bankIndicatorPosX + bankIndicatorLabelWidth + bankIndicatorIconSpacing, bankIndicatorRow1Y, bankIndicatorCellHeight, bankIndicatorCellHeight), string.Empty, "Shopping_GoldIcon" );
		GUI.Label(new Rect(bankIndicatorPosX, bankIndicatorRow1Y, bankIndicatorLabelWidth, bankIndicatorCellHeight), goldAmountTxt, "Shopping_BankStatus_Outline");
		GUI.Label(new Rect(bankIndicatorPosX, bankIndicatorRow1Y, bankIndicatorLabelWidth, bankIndicatorCellHeight), goldAmountTxt, "Shopping_BankStatus");
		
		GUI.Label(new Rect(bankIndicatorPosX + bankIndicatorLabelWidth + bankIndicatorIconSpacing, bankIndicatorRow2Y, bankIndicatorCellHeight, bankIndicatorCellHeight), string.Empty, "Shopping_PearlIcon" );
		GUI.Label(new Rect(bankIndicatorPosX, bankIndicatorRow2Y, bankIndicatorLabelWidth, bankIndicatorCellHeight), string.Empty + pearlAmount, "Shopping_BankStatus_Outline");
		GUI.Label(new Rect(bankIndicatorPosX, bankIndicatorRow2Y, bankIndicatorLabelWidth, bankIndicatorCellHeight), string.Empty + pearlAmount, "Shopping_BankStatus");
		
		float unitHeight = slotHeight;
		float iconOffset = unitHeight * 0.49f;
		
		string style0 = "Shopping_CatTitleLabel";
		string style1 = "Shopping_CatTitleLabel";
		string style2 = "Shopping_CatTitleLabel";
		string style3 = "Shopping_CatTitleLabel";
		
		// Marks the tab of the current page as pressed; each tab set reuses style0 and style1 for
		// its own tabs, and the purchase set also uses style2.
		if( currentPage == ShoppingPage.Consumables || currentPage == ShoppingPage.Gold )
		{
			style0 = "Shopping_CatTitleLabel_pressed";
		}
		else if( currentPage == ShoppingPage.Upgrades || currentPage == ShoppingPage.FreeCoins )
		{
			style1 = "Shopping_CatTitleLabel_pressed";
		}
		else if( currentPage == ShoppingPage.Unlocks || currentPage == ShoppingPage.Rewards )
		{
			style2 = "Shopping_CatTitleLabel_pressed";
		}
		else
		{
			style3 = "Shopping_CatTitleLabel_pressed";
		}
		
		// Consumables, Upgrades and Unlocks show three purchase tabs; Gold, FreeCoins and Rewards
		// show the Gold and Free Coins tabs.
		if( (int)currentPage < (int)ShoppingPage.Gold )
		{
			// An empty-text button takes the click, then the icon and two label layers are drawn
			// over the same rect. Clicks while the modal is open only draw, they change nothing.
			if( GUI.Button( new Rect( touchAreaX0, touchAreaY1, touchAreaX1, unitHeight ), string.Empty, style0 ) )
			{
				if( showModalDialog == false )
				{
					Managers.Audio.PlaySFX(AudioManager.SFX_TYPE.btn_generic);
					currentPage = ShoppingPage.Consumables;
					scrollPosition = Vector2.zero;
				}
			}
			// The icon is right-aligned in the tab: tab right edge minus icon size minus 10% of
			// unit_width.
			GUI.Label(new Rect( touchAreaX0 + touchAreaX1 - iconOffset - unit_width * 0.1f, touchAreaY1 + unit_width * 0.05f, iconOffset, iconOffset), string.Empty, "Shopping_ConsumablesIcon" );
			GUI.Label(new Rect( touchAreaX0, touchAreaY1, touchAreaX1, unitHeight ), Managers.LocalizationText.Get("shopping_consumables_label"), "Shopping_CatTitleLabel_Bg" );
			GUI.Label(new Rect( touchAreaX0, touchAreaY1, touchAreaX1, unitHeight ), Managers.LocalizationText.Get("shopping_consumables_label"), "Shopping_CatTitleLabel_Front" );
			
			if( GUI.Button( new Rect( touchAreaX0, touchAreaY3, touchAreaX1, unitHeight ), string.Empty, style1 ) )
			{
				if( showModalDialog == false )
				{
					Managers.Audio.PlaySFX(AudioManager.SFX_TYPE.btn_generic);
					currentPage = ShoppingPage.Upgrades;
					scrollPosition = Vector2.zero;
				}
			}
			GUI.Label(new Rect( touchAreaX0 + touchAreaX1 - iconOffset - unit_width * 0.1f, touchAreaY3 + unit_width * 0.05f, iconOffset, iconOffset), string.Empty, "Shopping_UpgradesIcon" );
			GUI.Label(new Rect( touchAreaX0, touchAreaY3, touchAreaX1, unitHeight ), Managers.LocalizationText.Get("shopping_upgrades_label"), "Shopping_CatTitleLabel_Bg" );
			GUI.Label(new Rect( touchAreaX0, touchAreaY3, touchAreaX1, unitHeight ), Managers.LocalizationText.Get("shopping_upgrades_label"), "Shopping_CatTitleLabel_Front" );
			
			if( GUI.Button( new Rect( touchAreaX0, touchAreaY4, touchAreaX1, unitHeight ), string.Empty, style2 ) )
			{
				if( showModalDialog == false )
				{
					Managers.Audio.PlaySFX(AudioManager.SFX_TYPE.btn_generic);
					currentPage = ShoppingPage.Unlocks;
					scrollPosition = Vector2.zero;
				}
			}
			GUI.Label(new Rect( touchAreaX0 + touchAreaX1 - iconOffset - unit_width * 0.1f, touchAreaY4 + unit_width * 0.05f, iconOffset, iconOffset ), string.Empty, "Shopping_UnlocksIcon" );
			GUI.Label(new Rect( touchAreaX0, touchAreaY4, touchAreaX1, unitHeight ), Managers.LocalizationText.Get("shopping_unlocks_label"), "Shopping_CatTitleLabel_Bg" );
			GUI.Label(new Rect( touchAreaX0, touchAreaY4, touchAreaX1, unitHeight ), Managers.LocalizationText.Get("shopping_unlocks_label"), "Shopping_CatTitleLabel_Front" );
		}
		else
		{
			if( GUI.Button( new Rect( touchAreaX0, touchAreaY0, touchAreaX1, unitHeight ), string.Empty, style0 ) )
			{
				if( showModalDialog == false )
				{
					Managers.Audio.PlaySFX(AudioManager.SFX_TYPE.btn_generic);
					currentPage = ShoppingPage.Gold;
					scrollPosition = Vector2.zero;
				}
			}
			GUI.Label(new Rect( touchAreaX0 + touchAreaX1 - iconOffset - unit_width * 0.1f, touchAreaY0 + unit_width * 0.05f, iconOffset, iconOffset ), string.Empty, "Shopping_GoldAndPearlsIcon" );
			GUI.Label(new Rect( touchAreaX0, touchAreaY0, touchAreaX1, unitHeight ), Managers.LocalizationText.Get("shopping_gold_pearls_label"), "Shopping_CatTitleLabel_Bg" );
			GUI.Label(new Rect( touchAreaX0, touchAreaY0, touchAreaX1, unitHeight ), Managers.LocalizationText.Get("shopping_gold_pearls_label"), "Shopping_CatTitleLabel_Front" );
			
			if( GUI.Button( new Rect( touchAreaX0, touchAreaY2, touchAreaX1, unitHeight ), string.Empty, style1 ) )
			{
				if( showModalDialog == false )
				{
					Managers.Audio.PlaySFX(AudioManager.SFX_TYPE.btn_generic);
					currentPage = ShoppingPage.FreeCoins;
					scrollPosition = Vector2.zero;
				}
			}
			GUI.Label(new Rect( touchAreaX0 + touchAreaX1 - iconOffset - unit_width * 0.1f, touchAreaY2 + unit_width * 0.05f, iconOffset, iconOffset ), string.Empty, "Shopping_FreeCoinsIcon" );
			GUI.Label(new Rect( touchAreaX0, touchAreaY2, touchAreaX1, unitHeight ), Managers.LocalizationText.Get("shopping_free_coins_label"), "Shopping_CatTitleLabel_Bg" );
			GUI.Label(new Rect( touchAreaX0, touchAreaY2, touchAreaX1, unitHeight ), Managers.LocalizationText.Get("shopping_free_coins_label"), "Shopping_CatTitleLabel_Front" );			
		}
		
		// The list starts 10 px to the right of the tab column and is half a top band shorter than
		// the window.
		float listLeft = unit_width + 10f;
		float listWidth = e - unit_width - 10f;
		float listHeight = h - topNavCardHeight * 0.5f;
		
		// The viewport is inset by listMargin on both sides of each axis.
		Vector2 viewSize = new Vector2( listWidth-2f*listMargin.x, listHeight-2f*listMargin.y );
			
		// shop_items must have an entry at every page index this code can reach.
		numRows = (Managers.Data.ShopItems.shop_items[(int)currentPage]).Count;
		// Rows take 27% of the list height, so about three and a half rows are visible at a time.
		rowSize = new Vector2( listWidth - 2f*listMargin.x - 25f, listHeight * 0.27f );
		
		scrollWindowRect = new Rect(listLeft + listMargin.x, topNavCardHeight, viewSize.x, viewSize.y);
		// Content height is numRows times row height; an empty list gives a zero-height content
		// area.
		Rect scrollFieldRect = new Rect(0f, 0f, rowSize.x, numRows*rowSize.y);

		// Must be paired with the EndScrollView at the end of this method; the returned position
		// replaces the field.
		scrollPosition = GUI.BeginScrollView (scrollWindowRect, scrollPosition, scrollFieldRect, false, false);
		
		// row format stream
		Rect rowFormatStreamRect = new Rect( 15.0f, 5.0f, rowSize.x - 30.0f, rowSize.y - 10.0f );
		
		// loop
		for (int i=0; i<numRows; i++)
		{
			// Culls rows outside the visible band. With 150 px rows, scroll 400 and a 500 px view,
			// row 0 (5..145) is skipped, row 2 (305..445) is drawn, and row 6 (905..1045) is
			// skipped because 905 > 900.
			if ((rowFormatStreamRect.yMax >= scrollPosition.y) && (rowFormatStreamRect.yMin <= (scrollPosition.y + scrollWindowRect.height)))
			{
				bool clicked = false;
				
				// Drawn before the contents so the whole row area reports the click while the
				// labels sit on top.
				clicked = GUI.Button( rowFormatStreamRect, string.Empty, "Shopping_ItemRow" );
				
				// retrieve item data
				string name = (Managers.Data.ShopItems.shop_items[(int)currentPage][i]).name;
				
				string description = (Managers.Data.ShopItems.shop_items[(int)currentPage][i]).description;
				
				string goldCost = (Managers.Data.ShopItems.shop_items[(int)currentPage][i]).gold_cost;
				string pearlCost = (Managers.Data.ShopItems.shop_items[(int)currentPage][i]).pearl_cost;
				string moneyCost = (Managers.Data.ShopItems.shop_items[(int)currentPage][i]).money_cost;
				
				int highlightType = (Managers.Data.ShopItems.shop_items[(int)currentPage][i]).highlight_type;
				
				int elementId = (Managers.Data.ShopItems.shop_items[(int)currentPage][i]).element_id;
				int groupId = (Managers.Data.ShopItems.shop_items[(int)currentPage][i]).group_id;
				
				string img_path = (Managers.Data.ShopItems.shop_items[(int)currentPage][i]).img_path;
				
				ShopItem.ShopItemTypes type = (Managers.Data.ShopItems.shop_items[(int)currentPage][i]).type;
				
				// load image
				Texture2D tex = Resources.Load(img_path) as Texture2D;
				
				// draw image
				float imgXOffset = rowFormatStreamRect.height * 0.15f;
				Rect imgRect = new Rect( rowFormatStreamRect.x + imgXOffset, rowFormatStreamRect.y + imgXOffset, rowFormatStreamRect.height - imgXOffset * 2.0f, rowFormatStreamRect.height - imgXOffset * 2.0f );
				GUI.DrawTexture( imgRect, tex );
				
				// item name
				Rect nameRect = new Rect( imgRect.x + imgRect.width + imgXOffset, rowFormatStreamRect.y + rowFormatStreamRect.height * 0.13f, rowFormatStreamRect.width * 0.5f, rowFormatStreamRect.height * 0.25f );
				GUI.Label( nameRect, name, "Shopping_ItemName" );
				
				// item costs
				float textContentOffsetAmount = imgRect.x + imgRect.width + imgXOffset;
				float costWidth = rowFormatStreamRect.height * 0.25f;
				// Each cost is shown only when its string is non-null and non-empty, so one row
				// can show gold, pearls, money or a mix.
				if( goldCost != null && goldCost != string.Empty ) // gold cost
				{
					GUI.Label( new Rect( imgRect.x + imgRect.width + imgXOffset, rowFormatStreamRect.y + rowFormatStreamRect.height * (0.4f), costWidth, costWidth ), string.Empty, "Shopping_GoldIcon" ); // icon
					GUI.Label( new Rect( imgRect.x + imgRect.width + imgXOffset * 1.5f + costWidth, rowFormatStreamRect.y + rowFormatStreamRect.height * (0.4f), rowFormatStreamRect.width * 0.1f, rowFormatStreamRect.height * 0.25f), goldCost, "Shopping_ItemCost");// cost
					textContentOffsetAmount += imgXOffset * 0.5f + costWidth + rowFormatStreamRect.width * 0.1f;
				}
				
				if( pearlCost != null && pearlCost != string.Empty ) // pearl cost
				{
					GUI.Label( new Rect( textContentOffsetAmount, rowFormatStreamRect.y + rowFormatStreamRect.height * (0.4f), costWidth, costWidth ), string.Empty, "Shopping_PearlIcon" );// icon
					GUI.Label(new Rect(textContentOffsetAmount + imgXOffset * 0.5f + costWidth, rowFormatStreamRect.y + rowFormatStreamRect.height * (0.4f), rowFormatStreamRect.width * 0.1f, rowFormatStreamRect.height * 0.25f), pearlCost, "Shopping_ItemCost");// cost
				}
				
				if( moneyCost != null && moneyCost != string.Empty ) // money
				{
					// Money text starts at the same running x as a pearl cost would.
					GUI.Label( new Rect( textContentOffsetAmount, rowFormatStreamRect.y + rowFormatStreamRect.height * (0.4f), rowFormatStreamRect.width * 0.2f, rowFormatStreamRect.height * 0.25f), moneyCost, "Shopping_ItemCost");// cost
				}

				// item description
				Rect descriptionRect = new Rect( imgRect.x + imgRect.width + imgXOffset, rowFormatStreamRect.y + rowFormatStreamRect.height * (0.65f), rowFormatStreamRect.width * 0.6f, rowFormatStreamRect.height * 0.25f );
				GUI.Label( descriptionRect, description, "Shopping_ItemDescription" );
				
				// diagonal ribbon
				float ribbonHeight = rowFormatStreamRect.height * 0.6f;
                // The ribbon covers the top-right corner of the row; its width is 1.37 times its
                // height.
                float ribbonWidth = ribbonHeight * 1.37f;
                Rect ribbonEmptyRect = new Rect(rowFormatStreamRect.x + rowFormatStreamRect.width - ribbonWidth, rowFormatStreamRect.y, ribbonWidth, ribbonHeight);
                
                // -1 means no ribbon; 0 draws the green ribbon with a text overlay; 1 draws only
                // the unavailable text.
                if( highlightType != -1 )
                {
					if (highlightType == 0) // green ribbon
					{
						Texture2D ribbonEmpty = Resources.Load("UI/ribbons/empty_ribbon_green") as Texture2D;
						GUI.DrawTexture( ribbonEmptyRect, ribbonEmpty );
						
						Texture2D ribbonText = Resources.Load("UI/ribbons/Text_30Free/ribbon_text_30Free_white") as Texture2D;
						GUI.DrawTexture( ribbonEmptyRect, ribbonText );
					}
					else if (highlightType == 1) // unavailable
					{
						Texture2D ribbonText = Resources.Load("UI/ribbons/Text/text_unavailable") as Texture2D;
						GUI.DrawTexture( ribbonEmptyRect, ribbonText );
					}
				}
				
				// stock
				bool drawFeatures = true;
				if( currentPage == ShoppingPage.Consumables || currentPage == ShoppingPage.Upgrades )
				{
					int stock = (Managers.Data.ShopItems.shop_items[(int)currentPage][i]).stock;
					
					// levels/stock
					float stockSectionWidth = imgRect.width * 0.8f;
					float stockSectionHeight = imgRect.height * 0.25f;
					float stockPosX = imgRect.x + (imgRect.width - stockSectionWidth) * 0.5f;
					float stockPosY = imgRect.y + imgRect.height * 0.9f;
					Rect stockZone = new Rect( stockPosX, stockPosY, stockSectionWidth, stockSectionHeight );
					
					if( currentPage == ShoppingPage.Upgrades )
					{
						// On Upgrades the same stock field is shown as a level.
						GUI.Label( stockZone, Managers.LocalizationText.Get("shopping_level_label") + ": " + stock, "Shopping_ItemStock" );
					}
					else
					{
						GUI.Label( stockZone, Managers.LocalizationText.Get("shopping_stock_label") + ": " + stock, "Shopping_ItemStock" );
					}
				}
				else if( currentPage == ShoppingPage.Unlocks )
				{
					// For unlock items the url field must hold an integer character id; int.Parse
					// throws on anything else.
					int characterId = int.Parse( Managers.Data.ShopItems.shop_items[(int)currentPage][i].url );
					bool isLocked = Managers.Settings.IsCharacterLocked(characterId);
					if( isLocked == false ) // unlocked
					{
						drawFeatures = false;
						Texture2D ribbonText = Resources.Load("UI/ribbons/Text/text_unlocked") as Texture2D;
						GUI.DrawTexture( ribbonEmptyRect, ribbonText );
					}
				}
				
				// purchases
				if( drawFeatures == true && clicked == true && showModalDialog == false && scroll_flag == false )
				{
					// Free Coins rows dispatch by item type; types not listed here only play the
					// sound.
					if( currentPage == ShoppingPage.FreeCoins )
					{
						if( type == ShopItem.ShopItemTypes.OfferWall )
						{
							Managers.Screen.Advertisements.ShowOfferWall();
						}
						else if( type == ShopItem.ShopItemTypes.Notification )
						{
							Managers.Screen.Advertisements.ShowNotification();
						}
						else if( type == ShopItem.ShopItemTypes.FeaturedAd )
						{
							Managers.Screen.Advertisements.ShowFeaturedPanel();
						}
						else if( type == ShopItem.ShopItemTypes.MoreGames )
						{
							Managers.Screen.Advertisements.ShowPanel();
						}
						else if( type == ShopItem.ShopItemTypes.Like )
						{
							Application.OpenURL("http://www.facebook.com/plugins/likebox.php?href=https%3A%2F%2Fwww.facebook.com%2Fpages%2FExampleGame%2F000000000000000&width=292&height=290&show_faces=true&colorscheme=light&stream=false&show_border=false&header=true&appId=YOUR_FACEBOOK_APP_ID");
						}
					}
					else if( currentPage == ShoppingPage.Consumables || currentPage == ShoppingPage.Upgrades || currentPage == ShoppingPage.Unlocks )
					{
						// Balances are the values read at the start of this pass; on failure the
						// modal opens instead of the purchase.
						if( HasFundsForPurchase( goldCost, pearlCost, goldAmount, pearlAmount ) == true )
						{
							Managers.Data.ShopItems.MakePurchase( groupId, elementId, Utils.StringToInt(goldCost), Utils.StringToInt(pearlCost) );
						}
						else
						{
							showModalDialog = true;
						}
					}
					
					// Plays for every accepted click, including one that opened the out-of-funds
					// modal.
					Managers.Audio.PlayCoolBtnSound();
				}
			}
			
			// Advances even for culled rows so every row keeps its fixed position in the content.
			rowFormatStreamRect.y += rowSize.y;
		}
		
		GUI.EndScrollView();
	}
	
	private void DrawModalDialog()
	{
		// Centred, covering 75% of the screen on each axis.
		modalWindowRect = new Rect( (Screen.width * 0.125f), (Screen.height * 0.125f), (Screen.width * 0.75f), ( Screen.height * 0.75f ) );
        modalWindowRect = GUI.Window( 1, modalWindowRect, DrawModalDialogWindow, string.Empty, "ModalWindow" );
	}
	
	private void DrawModalDialogWindow( int windowID )
	{
		// rows
		float windowHeight = modalWindowRect.height;
		// The two message lines sit at 20% and 45% of the window height, each a fifth of the
		// height tall.
		float unit_height = windowHeight * 0.2f;
		float windowWidth = modalWindowRect.width;
		
		// warning message
		Rect warningMessageRect = new Rect( 0.0f, windowHeight * 0.2f, windowWidth, unit_height );
		GUI.Label( warningMessageRect, Managers.LocalizationText.Get("shop_out_of_funds_label1"), "Shopping_ModalTextLabel_Bg" );
		GUI.Label( warningMessageRect, Managers.LocalizationText.Get("shop_out_of_funds_label1"), "Shopping_ModalTextLabel_Front" );
		
		Rect warningMessageRect2 = new Rect( 0.0f, windowHeight * 0.45f, windowWidth, unit_height );
		GUI.Label( warningMessageRect2, Managers.LocalizationText.Get("shop_out_of_funds_label2"), "Shopping_ModalTextLabel_Bg" );
		GUI.Label( warningMessageRect2, Managers.LocalizationText.Get("shop_out_of_funds_label2"), "Shopping_ModalTextLabel_Front" );
		
		// show action btns
		ShowCancelButton( windowWidth, windowHeight );
		
		// get more btn
		float button_height = windowHeight * 0.11f;
		float button_width = button_height * 3.1f;
        float button_y = (windowHeight * 0.9f) - button_height;
		// Does the same as the Get More sprite button: swaps the sprite buttons, opens Gold at the
		// top and closes the modal.
		if( GUI.Button( new Rect( windowWidth * 0.7f - button_width * 0.5f, button_y, button_width, button_height), Managers.LocalizationText.Get("shopping_moreCoins_label"), "MoreCoinsBtn" ) )
		{
			Managers.Audio.PlaySFX(AudioManager.SFX_TYPE.btn_generic);
			ClearMoreBtn();
			DrawShopBtn();
			currentPage = ShoppingPage.Gold;
			scrollPosition = Vector2.zero;
			showModalDialog = false;
		}
	}
	
	private void ShowCancelButton( float window_width, float window_height )
	{
		// cancel btn
		float maxHeight = window_height * 0.11f;
		// Cancel is 2.7 times its height wide, slightly narrower than the 3.1 ratio of the
		// more-coins button.
		float maxWidth = maxHeight * 2.7f;
        float button_y = (window_height * 0.9f) - maxHeight;
		if( GUI.Button( new Rect( window_width * 0.3f - maxWidth * 0.5f, button_y, maxWidth, maxHeight), Managers.LocalizationText.Get("shopping_cancel_label"), "CancelBtn" ) )
		{
			Managers.Audio.PlaySFX(AudioManager.SFX_TYPE.btn_generic);
			showModalDialog = false;
		}
	}
	
	// utils
	private bool HasFundsForPurchase( string s1, string s2, int b1, int b2 )
	{
		int c1 = Utils.StringToInt(s1);
		int c2 = Utils.StringToInt(s2);

		if( c1 <= b1 && c2 <= b2 )
		{
			return true;
		}
	
		return false;
	}
	
	private void Update()
	{
		// Runs every frame while the component is enabled, independently of the OnGUI passes.
		DoTouchScroll();
	}
	
	private void DoTouchScroll()
	{
		// With zero fingers or more than one, only inertia applies.
		if (Input.touchCount != 1) { // no single finger touching
			selected = -1;
			if (scrollVelocity != 0.0f) {
				// slow down over time
				float t = (Time.time - timeTouchPhaseEnded) / inertiaDuration;
				float frameVelocity = Mathf.Lerp (scrollVelocity, 0, t);
				scrollPosition.y += frameVelocity * Time.deltaTime;
				
				if (t >= 1.0f) {
					scrollVelocity = 0.0f;
				}
			} 
			return;
		}
		
		// Safe to take the first touch because exactly one is active here.
		Touch touch = Input.touches[0]; // assume touch 0 !!!
		
		if (touch.phase == TouchPhase.Began) {
			// start touch
		} else if (touch.phase == TouchPhase.Canceled) {
			selected = -1;
		} else if (touch.phase == TouchPhase.Moved) {
			selected = -1; // reset selection
			// Finger movement is added directly; in Unity screen coordinates y grows upward, so
			// dragging up increases the scroll offset.
			scrollPosition.y += touch.deltaPosition.y;
		} else if (touch.phase == TouchPhase.Ended) {
			if (selected > -1) { 
				// do touch selection logic on ended phase
				Debug.Log ("Player selected row " + selected);
			} else {
				// Inertia starts only if the last frame moved at least 10 px. Example: 20 px over
				// 0.02 s gives 1000, truncated to an integer.
				if (Mathf.Abs(touch.deltaPosition.y) >= 10.0f) {
					scrollVelocity = (int)(touch.deltaPosition.y/touch.deltaTime);
				}
				// Updated even when no new velocity was set, so a decay already running restarts
				// from its original velocity.
				timeTouchPhaseEnded = Time.time; // set time for inertial scroll
			}
		} // end touch started categorization
	} 
}
