/*
 * Shows a modal GUI window, for either a locked stage or a lack of funds, with two localized
 * message lines and cancel and proceed buttons. Init picks the localization keys for the chosen
 * type and resolves them into msg1 and msg2, while the button labels are resolved on every draw.
 * Either button removes this component, which ends the OnGUI drawing; proceed first opens the shop
 * screen.
 */
using UnityEngine;

public class UnlockModalWindow : MonoBehaviour
{
	public enum ModalWindows { LockedStage, OutOfFunds };

	public ModalWindows window_type = ModalWindows.LockedStage;
	public string msg1 = "shop_out_of_funds_label1";
	public string msg2 = "shop_out_of_funds_label2";

	Rect windowRect;
	GUISkin skin;

	void Awake ()
	{
		string skinPath = Managers.Screen.GetSkinPath();
		skin = Resources.Load(skinPath+"MyGUISkin") as GUISkin;
		if(skin == null)
		{
			Debug.LogError("Unable to load common skin!");
			// Returning here leaves windowRect at its default empty Rect.
			return;
		}
		
		// Centered horizontally with a 12.5% margin on each side; on a 1000x800 screen this gives
		// x 125, y 228, width 750 and height 512.
		windowRect = new Rect (Screen.width * 0.125f, Screen.height * 0.285f, Screen.width * 0.75f, Screen.height * 0.64f);
	}

	public void Init (ModalWindows window_type)
	{	
		this.window_type = window_type;
		
		switch (window_type)
		{
		case ModalWindows.LockedStage:
			msg1 = "stage_locked_msg_label1";
			msg2 = "stage_locked_msg_label2";
			break;
		case ModalWindows.OutOfFunds:
			msg1 = "shop_out_of_funds_label1";
			msg2 = "shop_out_of_funds_label2";
			break;
		}
		// Overwrites the keys with their text, so msg1 and msg2 hold keys only until Init runs.
		msg1 = Managers.LocalizationText.Get (msg1);
		msg2 = Managers.LocalizationText.Get (msg2);
	}

	void OnGUI ()
	{	
		GUI.skin = skin; 

		// The rect returned by GUI.Window is stored back, so the window keeps whatever rect
		// GUI.Window reports.
		windowRect = GUI.Window (1, windowRect, DrawModalDialogWindow, string.Empty, "ModalWindow");
	}

	void DrawModalDialogWindow (int windowID)
	{	
		float h = windowRect.height;
		float w = windowRect.width;

		//msg1
		Rect msg1Rect = new Rect (0, h * 0.2f, w, h * 0.2f);
		// Draws the same text twice in one rect, with a background style and then a front style,
		// to layer the two looks.
		GUI.Label (msg1Rect, msg1, "Shopping_ModalTextLabel_Bg");
		GUI.Label (msg1Rect, msg1, "Shopping_ModalTextLabel_Front");

		//msg2
		Rect msg2Rect = new Rect (0, h * 0.45f, w, h * 0.2f);
		GUI.Label (msg2Rect, msg2, "Shopping_ModalTextLabel_Bg");
		GUI.Label (msg2Rect, msg2, "Shopping_ModalTextLabel_Front");

		ShowCancelButton (w, h);
		ShowProceedButton (w, h);
	}

	void ShowCancelButton (float window_width, float window_height)
	{
		string cancel_str = string.Empty;
			
		switch (window_type)
		{
		case ModalWindows.LockedStage:
			cancel_str = "stage_locked_cancel_label";
			break;
		case ModalWindows.OutOfFunds:
			cancel_str = "shopping_cancel_label";
			break;
		}
		cancel_str = Managers.LocalizationText.Get (cancel_str);
		
		float cancel_btnHeight = window_height * 0.11f;
		float cancel_btnWidth = cancel_btnHeight * 3.1f;
		// The button's bottom edge sits at 90% of the window height; for a 512-high window the
		// button is 56.32 tall and 174.6 wide, with its top at 404.5.
		float cancel_btn_y = window_height * 0.9f - cancel_btnHeight;
		// Centered at 30% of the window width; the proceed button mirrors it at 70%.
		if (GUI.Button (new Rect (window_width * 0.3f - cancel_btnWidth * 0.5f, 
		                          cancel_btn_y, 
		                          cancel_btnWidth, 
		                          cancel_btnHeight), 
		                cancel_str, "CancelBtn"))
		{
			Managers.Audio.PlayBtnSound();
			DestroyWindow();
		}
	}

	void ShowProceedButton (float window_width, float window_height)
	{
		string proceed_str = string.Empty;
			
		switch (window_type)
		{
		case ModalWindows.LockedStage:
			proceed_str = "stage_locked_proceed_label";
			break;
		case ModalWindows.OutOfFunds:
			proceed_str = "shopping_moreCoins_label";
			break;
		}
		proceed_str = Managers.LocalizationText.Get (proceed_str);
		
		float proceed_btnHeight = window_height * 0.11f;
		float proceed_btnWidth = proceed_btnHeight * 3.2f;
		float proceed_btn_y = window_height * 0.9f - proceed_btnHeight;
		if (GUI.Button (new Rect (window_width * 0.7f - proceed_btnWidth * 0.5f, 
		                          proceed_btn_y, 
		                          proceed_btnWidth, 
		                          proceed_btnHeight), 
		                proceed_str, "MoreCoinsBtn"))
		{
			Managers.Audio.PlayBtnSound();
			ProceedAction();
		}
	}

	public void DestroyWindow ()
	{
		// Removes only this component, not its GameObject.
		Destroy (this);
	}

	public void ProceedAction ()
	{
		switch (window_type)
		{
		case ModalWindows.LockedStage:
			Managers.Screen.EnterShopScreen();
			break;
		case ModalWindows.OutOfFunds:
			Managers.Screen.EnterShopScreen();
			break;
		}
		
		DestroyWindow();
	}
}
