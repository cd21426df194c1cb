/*
 * Shows an out-of-coins dialog with play, shop and treasure buttons, a pulsing background window,
 * localized title and message texts, and the player's gold and pearl totals. Activation picks a
 * panel, shows it, and builds the toolkit elements in DrawWindow, which also caches the bank
 * totals as strings. OnGUI then draws those totals each frame inside a borderless GUI.Window.
 * OnDeactivate hides the panel and tears down what DrawWindow built through ClearWindow, so it
 * assumes an activation ran first.
 */
using System.Collections;
using UnityEngine;

public class OutOfCoinsScreen : GenericScreen  
{
	public GUISkin skin;
	private Rect windowRect;
	private Rect modalWindowRect;
	private GameObject panel;
	private UIButton playButton;
	private UIButton shopButton;
	private UIButton treasureButton;
	private UITextInstance playText;
	private UITextInstance shopButtonText;
	private UITextInstance windowTitleLabelText;
	private UITextInstance windowMsgLabelText;
	private UITextInstance treasureButtonText;
	private UISprite bgWindow;
	private UIAnimation bgWindowAnim;
	private UIAnimation shopButtonAnim;
	
	private bool isInGame = false;
	
	private string bankStatus_gold = string.Empty;
	private string bankStatus_pearl = string.Empty;
	
	public void OnActivateFromMainMenu()
	{
		enabled = true;
		
		isInGame = false;
		
		// Uses the panel under the tagged menu camera, whereas the in-game path uses a child of
		// this object.
		panel = GameObject.FindGameObjectWithTag("CAMERA_MENU").transform.FindChild("PANEL_MENU").gameObject;
		panel.SetActive(true);	
		
		DrawWindow();
	}
	
	public void OnActivateFromGame()
	{
		enabled = true;
		
		isInGame = true;
		
		panel = this.transform.FindChild("PANEL_DEFAULT2").gameObject;
		panel.SetActive(true);	
		
		DrawWindow();
	}
	
	/// <summary>
	/// The generic activation always takes the main-menu path.
	/// </summary>
	public override void OnActivate()
	{
		OnActivateFromMainMenu();
	}

	public override void OnDeactivate()
	{
		// panel and the toolkit elements are only assigned during activation, so calling this
		// first would hit null references.
		panel.SetActive(false);
		ClearWindow();
		enabled = false;
	}

	public override void OnUpdate()
	{
	}
	
	void Awake()
    {
        string SKIN_PATH = Managers.Screen.GetSkinPath();
		
		skin = Resources.Load(SKIN_PATH + "InGameNewAchievementsScreen") as GUISkin;
		// On failure the skin stays null and OnGUI keeps whatever GUI.skin is already set.
		if (skin == null) 
		{
			Debug.LogError("Unable to load skin!");
			return;
		}
    }
	
	void OnGUI()
	{
		if(skin != null)
        {
			GUI.skin = skin;
		}
        
        // Populate the window rect with data
		modalWindowRect = new Rect(Screen.width * 0.04f, Screen.height * 0.194f,
					 		  Screen.width * 0.8f,  Screen.height * 0.76f);
					 
		modalWindowRect = GUI.Window(2, modalWindowRect,
							   	DrawModalDialogWindow,
							  	string.Empty,
							  	"Empty_Window");
	}
	
	/// <summary>
	/// Coordinates here are relative to the modal window. The gold block ends half of
	/// bankIconOffsetX left of the 57% width line and the pearl block starts half of it to the
	/// right. For a 600 px tall window, bankWidth is 81, bankHeight 36.45, the block width 81 +
	/// 18.225 + 121.5 = 220.725, and messageY 396 + 18 + 72 = 486.
	/// </summary>
	void DrawModalDialogWindow(int windowID)
	{
		// Every layout figure below is scaled from windowHeight or windowWidth as named.
		float windowHeight = modalWindowRect.height;
		float windowWidth = modalWindowRect.width;
		
		float bankWidth = windowHeight * 0.135f;
		float bankHeight = bankWidth * 0.45f;
		
		float bankBtnUpY = windowHeight * 0.66f;
		
		float messageOffsetY = windowHeight * 0.03f;
		
		float messageY = bankBtnUpY + messageOffsetY + windowHeight * 0.12f;
		
		float bankIconOffsetX = windowWidth * 0.12f;
		float bankStatusTotalWidth = bankWidth + bankHeight * 0.5f + bankWidth * 1.5f;
		float bankPartition;
		
		// Show Gold Status
		bankPartition = windowWidth * 0.57f - bankStatusTotalWidth - bankIconOffsetX * 0.5f;
		GUI.Label(new Rect(bankPartition, messageY, bankWidth, bankWidth), 
		          string.Empty, "Shopping_GoldIcon");
		// The amount label starts one icon width plus half of bankHeight past the icon, so icon
		// and label together span exactly bankStatusTotalWidth.
		Rect bankStatusGoldRect = new Rect(bankPartition + bankHeight * 0.5f + bankWidth, messageY, bankWidth * 1.5f, bankWidth);
		GUI.Label(bankStatusGoldRect, bankStatus_gold, "Promotion_BankStatus");
		
		// Show Pearl Status
		bankPartition = windowWidth * 0.57f + bankIconOffsetX * 0.5f;
		GUI.Label(new Rect(bankPartition, messageY, bankWidth, bankWidth),
				  string.Empty, "Shopping_PearlIcon");
		Rect bankStatusPearlRect = new Rect(bankPartition + bankHeight * 0.5f + bankWidth, messageY, bankWidth * 1.5f, bankWidth);
		GUI.Label(bankStatusPearlRect, bankStatus_pearl, "Promotion_BankStatus");
	}
	
	void DrawWindow()
	{
		// Read once per activation, so totals changed while the dialog is open are not shown until
		// it is rebuilt.
		bankStatus_gold = Utils.IntToString(Managers.Settings.LoadBankStatus_Gold());
		bankStatus_pearl = Utils.IntToString(Managers.Settings.LoadBankStatus_Pearls());
		
		UIText actionFont = new UIText(Managers.Screen.textToolkit, "action_font", "action_font.png");
		
		// Create play button
		playButton = UIButton.create( Managers.Screen.buttonsToolkit, "play.png", "play_highlighted.png" );
		playButton.highlightedTouchOffsets = new UIEdgeOffsets(30);
		playButton.scale = new Vector3(0.75f, 0.75f, 0.75f) * Managers.Screen.scaleToResolution;
		playButton.pixelsFromBottomRight((int)(20f), (int)(20f));
		playButton.onTouchUp += HandlePlayButton_onTouchUp;
		
		playText = actionFont.addTextInstance( Managers.LocalizationText.Get("play_label"),
			0f, 0f, 0.200f * Managers.Screen.scaleToResolution, 1, Color.white,
			UITextAlignMode.Center, UITextVerticalAlignMode.Middle);
		// The right offset is the button's 20 px margin plus half the width difference, which
		// centres the text over the button; the bottom offset lifts it 20 px above the button.
		playText.pixelsFromBottomRight(20 + (int)playButton.height + 20, 20 + (int)(playButton.width*0.5f - playText.width*0.5f));
		
		
		// Create shop button
		shopButton = UIButton.create(Managers.Screen.buttonsToolkit, "shop_btn.png", "shop_btn_highlited.png");
		shopButton.highlightedTouchOffsets = new UIEdgeOffsets(30);
		shopButton.scale = new Vector3(0.75f, 0.75f, 0.75f) * Managers.Screen.scaleToResolution;
		// Each offset is half the screen minus half the button minus 10 px, which pushes the
		// button into a corner 10 px from both edges.
		shopButton.pixelsFromCenter(-(int)((Screen.height * 0.5f - shopButton.height*0.5f) - 10f), (int)((Screen.width * 0.5f - shopButton.width*0.5f) - 10f) );
		shopButton.onTouchUp += HandleShopButtononTouchUp;
		
		shopButtonText = actionFont.addTextInstance(Managers.LocalizationText.Get("shop_title_label"),
			0f, 0f, 0.200f * Managers.Screen.scaleToResolution, 1, Color.white, 
			UITextAlignMode.Center, UITextVerticalAlignMode.Middle);
		shopButtonText.pixelsFromTopRight(20 + (int)shopButton.height + 20, 20 + (int)(shopButton.width*0.5f - shopButtonText.width*0.5f));
		
		StartCoroutine(AnimateShopButton());
		
		
		// Draw the Window
		windowTitleLabelText = actionFont.addTextInstance( Managers.LocalizationText.Get("out_of_coins_window_title"),
			0f, 0f, 0.364f * Managers.Screen.scaleToResolution, 1, Color.white, 
			UITextAlignMode.Center, UITextVerticalAlignMode.Middle );
		windowTitleLabelText.pixelsFromTop((int)(0f + windowTitleLabelText.height), -(int)(Screen.width * 0.04f));
		
		bgWindow = Managers.Screen.buttonsToolkit.addSprite("scroller2.png", 0, 0, 1);
		bgWindow.pixelsFromCenter(-(int)(Screen.height * 0.02f), -(int)(Screen.width * 0.04f));
		
		Vector3 bgWindowScaleFrom = new Vector3(1.65f, 1.20f, 1f) * Managers.Screen.scaleToResolution * 0.73f;
		Vector3 bgWindowScaleTo = bgWindowScaleFrom * 1.1f;
		
		// A single 0.25 s pulse to 110% and back as the window opens.
		bgWindowAnim = bgWindow.scaleFromTo(0.25f, bgWindowScaleFrom, bgWindowScaleTo, Easing.Sinusoidal.easeOut);
		bgWindowAnim.autoreverse = true;
		
		windowMsgLabelText = actionFont.addTextInstance( Managers.LocalizationText.Get("out_of_coins_window_message"),
			0f, 0f, 0.1364f * Managers.Screen.scaleToResolution, 0, Color.grey, 
			UITextAlignMode.Center, UITextVerticalAlignMode.Middle );
		windowMsgLabelText.pixelsFromBottom((int)(Screen.height * 0.32f), -(int)(Screen.width * 0.04f));
		
		float rightPlaneWidth = Screen.width * 0.46f;
		
		treasureButton = UIButton.create(Managers.Screen.tutorialToolkit, "treasure.png", "treasure.png" );
		treasureButton.highlightedTouchOffsets = new UIEdgeOffsets(30);
		treasureButton.scale = new Vector3(0.55f, 0.55f, 0.55f) * Managers.Screen.scaleToResolution;
		treasureButton.pixelsFromBottom((int)(Screen.height * 0.40f), -(int)(Screen.width*0.5f - rightPlaneWidth));
		// The treasure button shares the shop handler.
		treasureButton.onTouchUp += HandleShopButtononTouchUp;
	}
	
	void ClearWindow()
	{
		playButton.onTouchUp -= HandlePlayButton_onTouchUp;
		shopButton.onTouchUp -= HandleShopButtononTouchUp;
		
		// Stopping the coroutine first prevents the loop from starting a new tween on the shop
		// button after it is destroyed.
		StopAllCoroutines();
		
		if(shopButtonAnim != null)
		{
			shopButtonAnim.stop();
		}
		
		playButton.destroy();
		shopButton.destroy();
		playText.destroy();
		shopButtonText.destroy();
		windowTitleLabelText.destroy();
		windowMsgLabelText.destroy();
		
		if(bgWindowAnim != null)
		{
			bgWindowAnim.stop();
		}
		
		bgWindow.destroy();
		
		treasureButton.onTouchUp -= HandleShopButtononTouchUp;
		treasureButton.destroy();
		
		// Nothing in the shown code assigns treasureButtonText, hence the null check.
		if(treasureButtonText != null)
		{
			treasureButtonText.destroy();
		}
	}
	
	/// <summary>
	/// Loops until StopAllCoroutines in ClearWindow. Every 0.95 s it starts a 0.45 s shrink from
	/// 0.75 to 0.55 of the resolution scale, and autoreverse returns it to full size.
	/// </summary>
	IEnumerator AnimateShopButton()
	{
		while(true)
		{
			yield return new WaitForSeconds(0.95f);
		
			shopButtonAnim = shopButton.scaleFromTo(0.45f, 
		                                        new Vector3(0.75f, 0.75f, 0.75f) * Managers.Screen.scaleToResolution, 
		                                        new Vector3(0.55f, 0.55f, 0.55f) * Managers.Screen.scaleToResolution,
		                                        Easing.Sinusoidal.easeOut);
			shopButtonAnim.autoreverse = true;
		}
	}
	
	void HandleShopButtononTouchUp(UIButton obj)
	{
		// Opens the money page of the shop, then makes Start the previous game screen.
		Managers.Screen.GameScreen.EnterShopScreenPage_Money();
		Managers.Screen.GameScreen.ReplacePreviousGameScreen(GameScreenManager.GameScreens.Start);
	}
	
	void HandlePlayButton_onTouchUp(UIButton obj)
	{
		Managers.Screen.GameScreen.GoBack();
	}
}
