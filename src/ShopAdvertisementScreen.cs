/*
 * Shows a boosts promotion screen over the game, listing the player's gold and pearl totals.
 * OnActivate or OnReactivate builds toolkit buttons, text and a background sprite in DrawWindow,
 * and OnDeactivate tears them down in ClearWindow, so the two must alternate. While the component
 * is enabled, OnGUI draws the two bank totals each frame in an IMGUI window, using strings
 * DrawWindow cached. Play goes back; the shop button and the three boost buttons all open the
 * shop. A coroutine pulses the shop button until ClearWindow stops it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ShopAdvertisementScreen : GenericScreen
{
	public GUISkin skin;
	private Rect windowRect;
	private Rect modalWindowRect;
	private GameObject panel;

	private UIButton playButton;
	private UIButton shopButton;
	private UIButton boostItemBtn1;
	private UIButton boostItemBtn2;
	private UIButton boostItemBtn3;
	private UIButton boostItemBtn4;

	private UITextInstance playText;
	private UITextInstance shopButtonText;
	private UITextInstance windowTitleLabelText;
	private UITextInstance windowMsgLabelText;
	private UITextInstance boostItemBtn1Text;
	private UITextInstance boostItemBtn2Text;
	private UITextInstance boostItemBtn3Text;
	private UITextInstance boostItemBtn4Text;

	private UISprite bgWindow;
	private UIAnimation bgWindowAnim;

	private UIAnimation shopButtonAnim;

	private string bankStatus_gold = string.Empty;
	private string bankStatus_pearl = string.Empty;

	#region GenericScreen Methods
	// Use this for initialization
	public override void OnActivate()
	{
		enabled = true;

		// The panel is looked up once and cached, so later activations skip the search.
		if (panel == null) {
			panel = transform.FindChild ("PANEL_DEFAULT2").gameObject;
		}

		panel.SetActive (true);

		// DrawWindow creates a fresh set of elements on every call, so each activation needs a
		// matching OnDeactivate first, or the earlier set is no longer referenced and is never
		// destroyed.
		DrawWindow ();
	}

	/// <summary>
	/// Runs the same steps as OnActivate.
	/// </summary>
	public void OnReactivate()
	{
		enabled = true;
		
		if (panel == null) {
			panel = transform.FindChild ("PANEL_DEFAULT2").gameObject;
		}
		
		panel.SetActive (true);
		
		DrawWindow ();
	}

	public override void OnDeactivate()
	{
		// Assumes an activation ran first; otherwise panel and the UI fields are null here.
		panel.SetActive (false);

		ClearWindow ();

		// Disabling the component also stops Unity from calling OnGUI, which hides the IMGUI bank
		// totals.
		enabled = false;
	}

	public override void OnUpdate()
	{

	}
	#endregion

	#region Unity Methods
	void OnGUI()
	{
		if (skin != null) {
			// With no skin assigned, the custom styles named in DrawModalDialogWindow may not be
			// found.
			GUI.skin = skin;
		}

		DrawModalDialog ();
	}
	#endregion

#region IMGUI Methods
	void DrawMenu()
	{
		windowRect = new Rect(0, 0, Screen.width*0.85f, Screen.height*1);
		windowRect = GUI.Window(0, windowRect, DrawMenuWindow, string.Empty, string.Empty);
	}

	void DrawMenuWindow(int windowID)
	{
	}

	void DrawModalDialog()
	{
		// At 1280x720 this gives x 51.2, y 139.68, width 1024 and height 547.2.
		modalWindowRect = new Rect(Screen.width*0.04f, Screen.height*0.194f, Screen.width*0.8f, Screen.height*0.76f);
		// The returned rect is kept so DrawModalDialogWindow can size its contents from it.
		modalWindowRect = GUI.Window(2, modalWindowRect, DrawModalDialogWindow, string.Empty, string.Empty);
		
	}

	void DrawModalDialogWindow(int windowID)
	{
		// Coordinates below are relative to the window, not the screen.
		float windowHeight = modalWindowRect.height;
		float windowWidth = modalWindowRect.width;

		float iconLabelSizeWH = windowHeight * 0.135f;
		float iconLabelOffsetX = iconLabelSizeWH * 0.45f;

		float offsetFromCoinsToText = windowHeight * 0.66f;
		// With height 547.2, the row sits at 0.81 of the height, about 443 pixels down.
		float oy = offsetFromCoinsToText + windowHeight * 0.03f + windowHeight * 0.12f;

		float offsetFromCenter = windowWidth * 0.12f;
		// This equals 2.725 icon sizes, one icon plus a gap plus a value label 1.5 icons wide.
		// With a 73.87 icon, the item is about 201 wide.
		float itemWidth = iconLabelSizeWH + iconLabelOffsetX * 0.5f + iconLabelSizeWH * 1.5f;
		float ox = 0;

		// The gold item ends half a gap left of 0.57 of the width. At width 1024 the gap is
		// 122.88, so gold starts near 321 and pearl at 645.12.
		ox = windowWidth * 0.57f - itemWidth - offsetFromCenter * 0.5f;
		GUI.Label (new Rect (ox, oy, iconLabelSizeWH, iconLabelSizeWH), string.Empty, "Shopping_GoldIcon");
		Rect rectValueLabel = new Rect (ox + iconLabelOffsetX * 0.5f + iconLabelSizeWH, oy, iconLabelSizeWH * 1.5f, iconLabelSizeWH);
		GUI.Label (rectValueLabel, bankStatus_gold, "Promotion_BankStatus");

		ox = windowWidth * 0.57f + offsetFromCenter * 0.5f;
		GUI.Label (new Rect (ox, oy, iconLabelSizeWH, iconLabelSizeWH), string.Empty, "Shopping_PearlIcon");
		rectValueLabel = new Rect (ox + iconLabelOffsetX * 0.5f + iconLabelSizeWH, oy, iconLabelSizeWH * 1.5f, iconLabelSizeWH);
		GUI.Label (rectValueLabel, bankStatus_pearl, "Promotion_BankStatus");
	}
#endregion

#region UI Methods
	void DrawWindow()
	{
		// Totals are read only here, so bank changes while the screen is open are not shown until
		// it is activated again.
		bankStatus_gold 		= Utils.IntToString( Managers.Settings.LoadBankStatus_Gold() );
		bankStatus_pearl 		= Utils.IntToString( Managers.Settings.LoadBankStatus_Pearls() );

		// actionfont
		UIText uiTextS  = new UIText (Managers.Screen.textToolkit, "action_font", "action_font.png");

		// Play
		playButton = UIButton.create(Managers.Screen.buttonsToolkit, "play.png", "play_highlighted.png", 0, 0);
		playButton.highlightedTouchOffsets = new UIEdgeOffsets (30);
		// All button scales are multiplied by scaleToResolution so sizes follow the screen
		// resolution.
		playButton.scale = new Vector3 (0.75f, 0.75f, 0.75f) * Managers.Screen.scaleToResolution;
		playButton.pixelsFromBottomRight(20, 20);
		playButton.onTouchUp += HandlePlayButton_onTouchUp;

		playText = uiTextS.addTextInstance(Managers.LocalizationText.Get("play_label"), 0f, 0f, 0.20f * Managers.Screen.scaleToResolution, 1, Color.white, UITextAlignMode.Center, UITextVerticalAlignMode.Middle);
		// The label sits 20 pixels above the button. Its right offset centres it on the button:
		// with a 100-wide button and 60-wide text, 20+50-30 gives 40, so both centres lie 70
		// pixels from the right.
		playText.pixelsFromBottomRight(20 + (int) playButton.height + 20, 20 + (int) (playButton.width * 0.5f - playText.width * 0.5f));

		// Shop
		shopButton = UIButton.create(Managers.Screen.buttonsToolkit, "shop_btn.png", "shop_btn_highlited.png", 0, 0);
		shopButton.highlightedTouchOffsets = new UIEdgeOffsets (30);
		shopButton.scale = new Vector3 (0.75f, 0.75f, 0.75f) * Managers.Screen.scaleToResolution;
		// Each offset is half the screen size minus half the button minus 10, which puts the
		// button 10 pixels inside a screen corner. Its label is measured from the top right.
		shopButton.pixelsFromCenter( -(int) (Screen.height * 0.5f - shopButton.height * 0.5f - 10f), (int) (Screen.width * 0.5f - shopButton.width * 0.5f - 10f));
		shopButton.onTouchUp += HandleShopButtononTouchUp;

		shopButtonText = uiTextS.addTextInstance(Managers.LocalizationText.Get("shop_title_label"), 0f, 0f, 0.20f * Managers.Screen.scaleToResolution, 1, Color.white, UITextAlignMode.Center, UITextVerticalAlignMode.Middle);
		shopButtonText.pixelsFromTopRight(20 + (int) shopButton.height + 20, 20 + (int) (shopButton.width * 0.5f - shopButtonText.width * 0.5f));

		// The loop runs until ClearWindow calls StopAllCoroutines.
		StartCoroutine (AnimateShopButton ());

		// Window title
		windowTitleLabelText = uiTextS.addTextInstance(Managers.LocalizationText.Get("promotions_window_title_boosts"), 0f, 0f, 0.364f * Managers.Screen.scaleToResolution, 1, Color.white, UITextAlignMode.Center, UITextVerticalAlignMode.Middle);
		// The title, background sprite and message are all shifted by 4% of the screen width.
		windowTitleLabelText.pixelsFromTop(0 + (int) windowTitleLabelText.height, -(int) (Screen.width * 0.04f));

		// Window sprite
		bgWindow = Managers.Screen.buttonsToolkit.addSprite("scroller2.png", 0, 0, 1);
		bgWindow.pixelsFromCenter( -(int) (Screen.height * 0.02f), -(int) (Screen.width * 0.04f));

		Vector3 bgWindowInitialScale = new Vector3 (1.65f, 1.2f, 1f) * Managers.Screen.scaleToResolution * 0.72f;
		Vector3 bgWindowEndScale 	 = bgWindowInitialScale * 1.1f;

		// The background grows to 1.1 times its start scale over 0.25 and then reverses back.
		bgWindowAnim = bgWindow.scaleFromTo(0.25f, bgWindowInitialScale, bgWindowEndScale, Easing.Sinusoidal.easeOut);
		bgWindowAnim.autoreverse = true;

		// Content
		windowMsgLabelText = uiTextS.addTextInstance(Managers.LocalizationText.Get("promotions_window_message"), 0f, 0f, 0.1364f * Managers.Screen.scaleToResolution, 0, Color.grey, UITextAlignMode.Center, UITextVerticalAlignMode.Middle);
		windowMsgLabelText.pixelsFromBottom((int) (Screen.height * 0.34f), -(int) (Screen.width * 0.04f));

		// Converted to offsets from the centre, these are -0.2, -0.04 and +0.12 of the width. At
		// 1280 that is -256, -51 and about +153.
		float posXBtn1 = Screen.width * 0.3f;
		float posXBtn2 = Screen.width * 0.46f;
		float posXBtn3 = Screen.width * 0.62f;

		// Speed
		boostItemBtn1 = UIButton.create(Managers.Screen.buttonsToolkit, "promote_speed.png", "promote_speed.png", 0, 0);
		boostItemBtn1.highlightedTouchOffsets = new UIEdgeOffsets (30);
		boostItemBtn1.scale = new Vector3 (0.75f, 0.75f, 0.75f) * Managers.Screen.scaleToResolution;
		boostItemBtn1.pixelsFromBottom((int) (Screen.height * 0.45f), -(int) ((Screen.width * 0.5f - posXBtn1)));
		// The boost buttons reuse the shop handler, so tapping any boost opens the shop.
		boostItemBtn1.onTouchUp += HandleShopButtononTouchUp;

		boostItemBtn1Text = uiTextS.addTextInstance(Managers.LocalizationText.Get("promotions_window_speed_ability"), 0f, 0f, 0.12f * Managers.Screen.scaleToResolution, 0, Color.grey, UITextAlignMode.Center, UITextVerticalAlignMode.Middle);
		// The label's bottom offset adds the button height, which places it directly above the
		// button.
		boostItemBtn1Text.pixelsFromBottom((int) (Screen.height * 0.45f) + (int) boostItemBtn1.height, -(int) ((Screen.width * 0.5f - posXBtn1)));

		// Shield
		boostItemBtn2 = UIButton.create(Managers.Screen.buttonsToolkit, "promote_shield.png", "promote_shield.png", 0, 0);
		boostItemBtn2.highlightedTouchOffsets = new UIEdgeOffsets (30);
		boostItemBtn2.scale = new Vector3 (0.75f, 0.75f, 0.75f) * Managers.Screen.scaleToResolution;
		boostItemBtn2.pixelsFromBottom((int) (Screen.height * 0.45f), -(int) ((Screen.width * 0.5f - posXBtn2)));
		boostItemBtn2.onTouchUp += HandleShopButtononTouchUp;

		boostItemBtn2Text = uiTextS.addTextInstance(Managers.LocalizationText.Get("promotions_window_shield_ability"), 0f, 0f, 0.12f * Managers.Screen.scaleToResolution, 0, Color.grey, UITextAlignMode.Center, UITextVerticalAlignMode.Middle);
		boostItemBtn2Text.pixelsFromBottom((int) (Screen.height * 0.45f) + (int) boostItemBtn2.height, -(int) ((Screen.width * 0.5f - posXBtn2)));

		// Magnet
		boostItemBtn3 = UIButton.create(Managers.Screen.buttonsToolkit, "promote_magnet.png", "promote_magnet.png", 0, 0);
		boostItemBtn3.highlightedTouchOffsets = new UIEdgeOffsets (30);
		boostItemBtn3.scale = new Vector3 (0.75f, 0.75f, 0.75f) * Managers.Screen.scaleToResolution;
		boostItemBtn3.pixelsFromBottom((int) (Screen.height * 0.45f), (int) ((posXBtn3 - Screen.width * 0.5f)));
		boostItemBtn3.onTouchUp += HandleShopButtononTouchUp;

		boostItemBtn3Text = uiTextS.addTextInstance(Managers.LocalizationText.Get("promotions_window_magnet_ability"), 0f, 0f, 0.12f * Managers.Screen.scaleToResolution, 0, Color.grey, UITextAlignMode.Center, UITextVerticalAlignMode.Middle);
		boostItemBtn3Text.pixelsFromBottom((int) (Screen.height * 0.45f) + (int) boostItemBtn3.height, (int) ((posXBtn3 - Screen.width * 0.5f)));
	}

	void ClearWindow()
	{
		// Handlers are detached before destroying, so a destroyed button cannot still call them.
		playButton.onTouchUp 		-= HandlePlayButton_onTouchUp;
		shopButton.onTouchUp 		-= HandleShopButtononTouchUp;
		// The pulse loop is stopped first, so no new animation starts on a button about to be
		// destroyed.
		StopAllCoroutines ();
		if (shopButtonAnim != null) {
			shopButtonAnim.stop ();
		}

		playButton.destroy();
		shopButton.destroy();		

		playText.destroy ();
		shopButtonText.destroy ();
		windowTitleLabelText.destroy ();
		windowMsgLabelText.destroy ();

		if (bgWindowAnim != null) {
			bgWindowAnim.stop ();
		}
		bgWindow.destroy();

		boostItemBtn1.onTouchUp 		-= HandleShopButtononTouchUp;
		boostItemBtn2.onTouchUp 		-= HandleShopButtononTouchUp;
		boostItemBtn3.onTouchUp 		-= HandleShopButtononTouchUp;

		boostItemBtn1.destroy();
		boostItemBtn2.destroy();
		boostItemBtn3.destroy();
		
		boostItemBtn1Text.destroy ();
		boostItemBtn2Text.destroy ();
		boostItemBtn3Text.destroy ();
	}

	IEnumerator AnimateShopButton()
	{
		while(true) {
			// Each cycle waits 0.95 seconds and does not wait for the animation, so a new shrink
			// starts 0.95 seconds after the previous one began.
			yield return new WaitForSeconds(0.95f);

			// Only the latest animation is kept, and ClearWindow stops that one.
			shopButtonAnim = shopButton.scaleFromTo(0.45f, new Vector3 (0.75f, 0.75f, 0.75f) * Managers.Screen.scaleToResolution, new Vector3 (0.55f, 0.55f, 0.55f) * Managers.Screen.scaleToResolution, Easing.Sinusoidal.easeOut);
			// Shrinks from 0.75 to 0.55 of the resolution scale, then autoreverses back.
			shopButtonAnim.autoreverse = true;
		}
	}
#endregion

#region EVENTS Methods
	void HandleShopButtononTouchUp (UIButton obj)
	{
		// Switch to the shop screen
		Managers.Screen.GameScreen.SetGameScreen(GameScreenManager.GameScreens.Shop);
		// The call order matters: after switching to Shop, the previous-screen entry is replaced
		// with Start instead of this screen.
		Managers.Screen.GameScreen.ReplacePreviousGameScreen(GameScreenManager.GameScreens.Start);
	}

	void HandlePlayButton_onTouchUp (UIButton obj)
	{
		Managers.Screen.GameScreen.GoBack ();
	}
#endregion
}
