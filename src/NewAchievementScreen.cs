/*
 * OnActivate starts the screen's music, then OnReactivate enables the component, finds the panel
 * and skin, and calls DrawWindow. DrawWindow reads Managers.Data.Achievements.newAchievement: it
 * stores the rewards as strings that OnGUI draws each frame, and creates the button and text
 * elements. OnDeactivate hides the panel and destroys those elements through ClearWindow. The
 * element fields hold only the latest set, so each OnReactivate must be paired with one
 * OnDeactivate.
 */
using UnityEngine;

/// <summary>
/// In-game window for the achievement GoalScreen has just found: its name, description and gold
/// and pearl reward. Play goes back to the goal screen. Each opening builds UI elements that
/// OnDeactivate tears down again.
/// </summary>
public class NewAchievementScreen : GenericScreen
{
	public GUISkin skin;
	private Rect modalWindowRect;
	private GameObject panel;
	private UIButton playButton;
	private UITextInstance playText;
	private UITextInstance windowTitleLabelText;
	private UITextInstance windowMsgLabelText;
	
	private string reward_gold = string.Empty;
	private string reward_pearl = string.Empty;
	
	public override void OnActivate()
	{
		Managers.Audio.PlayMusic(AudioManager.SCREEN_TYPE.NEW_ACHIEVEMENT);
		OnReactivate();
	}
	
	/// <summary>
	/// The panel and skin are looked up on first use, since the screen starts disabled.
	/// </summary>
	public void OnReactivate()
	{
		// OnGUI runs only while the component is enabled, so this turns the reward window on and
		// OnDeactivate turns it off.
		enabled = true;
		
		if (panel == null)
		{
			panel = this.transform.FindChild("PANEL_DEFAULT2").gameObject;
		}
		if (skin == null)
		{
			skin = Resources.Load(Managers.Screen.GetSkinPath() + "InGameNewAchievementsScreen") as GUISkin;
		}
		panel.SetActive(true);
		
		DrawWindow();
	}
	
	public override void OnDeactivate()
	{
		panel.SetActive(false);
		ClearWindow();
		enabled = false;
	}
	
	public override void OnUpdate()
	{
	}
	
	void OnGUI()
	{
		if(skin != null)
		{
			GUI.skin = skin;
		}
		
		// The rectangle is rebuilt every frame from the current screen size, so any move
		// GUI.Window reports is dropped next frame.
		modalWindowRect = new Rect(Screen.width * 0.04f, Screen.height * 0.194f,
		                           Screen.width * 0.8f, Screen.height * 0.76f);
		
		modalWindowRect = GUI.Window(2, modalWindowRect, DrawModalDialogWindow, string.Empty, "Empty_Window");
	}
	
	/// <summary>
	/// The reward row: gold icon and amount left of the window's middle, pearl icon and amount
	/// right of it.
	/// </summary>
	void DrawModalDialogWindow(int windowID)
	{
		// All sizes scale with the window height. On a 1000 px tall screen the window is 760 high,
		// so iconSize is 102.6, labelWidth 153.9 and rowY 501.6. The gold label then ends 25.65 px
		// left of the middle, and the pearl icon starts 51.3 px right of it.
		float iconSize = modalWindowRect.height * 0.135f;
		float labelWidth = iconSize * 1.5f;
		float rowY = modalWindowRect.height * 0.66f;
		float middleX = modalWindowRect.width * 0.5f;
		
		float x = middleX - iconSize * 3f;
		GUI.Label(new Rect(x, rowY, iconSize, iconSize), string.Empty, "Shopping_GoldIcon");
		GUI.Label(new Rect(x + iconSize * 1.25f, rowY, labelWidth, iconSize), reward_gold, "Promotion_BankStatus");
		
		x = middleX + iconSize * 0.5f;
		GUI.Label(new Rect(x, rowY, iconSize, iconSize), string.Empty, "Shopping_PearlIcon");
		GUI.Label(new Rect(x + iconSize * 1.25f, rowY, labelWidth, iconSize), reward_pearl, "Promotion_BankStatus");
	}
	
	void DrawWindow()
	{
		Achievement achievement = Managers.Data.Achievements.newAchievement;
		
		// Each reward is parsed to an int, formatted back to text and given a leading plus sign.
		reward_gold = "+" + Utils.IntToString(Utils.StringToInt(achievement.gold_reward));
		reward_pearl = "+" + Utils.IntToString(Utils.StringToInt(achievement.pearl_reward));
		
		UIText textTool1 = new UIText(Managers.Screen.textToolkit, "action_font", "action_font.png");
		
		playButton = UIButton.create(Managers.Screen.buttonsToolkit, "play.png", "play_highlighted.png", 0, 0);
		playButton.highlightedTouchOffsets = new UIEdgeOffsets(30);
		playButton.scale = new Vector3(0.75f, 0.75f, 0.75f) * Managers.Screen.scaleToResolution;
		playButton.pixelsFromBottomRight(20, 20);
		playButton.onTouchUp += HandlePlayButton_onTouchUp;
		
		playText = textTool1.addTextInstance(Managers.LocalizationText.Get("play_label"),
			0f, 0f, 0.200f * Managers.Screen.scaleToResolution, 1, Color.white,
			UITextAlignMode.Center, UITextVerticalAlignMode.Middle);
		// The play label sits 20 px above the button and is centred over it. For a 100 px button
		// and 60 px text, the right offset is 20 + 50 − 30 = 40.
		playText.pixelsFromBottomRight(20 + (int)playButton.height + 20, 20 + (int)(playButton.width*0.5f - playText.width*0.5f));
		
		windowTitleLabelText = textTool1.addTextInstance(achievement.name,
			0f, 0f, 0.364f * Managers.Screen.scaleToResolution, 1, Color.white,
			UITextAlignMode.Center, UITextVerticalAlignMode.Middle);
		// The title's top offset equals its own height, so taller text sits lower.
		windowTitleLabelText.pixelsFromTop((int)(0f + windowTitleLabelText.height), -(int)(Screen.width * 0.04f));
		
		windowMsgLabelText = textTool1.addTextInstance(achievement.description,
			0f, 0f, 0.1364f * Managers.Screen.scaleToResolution, 0, Color.grey,
			UITextAlignMode.Center, UITextVerticalAlignMode.Middle);
		windowMsgLabelText.pixelsFromCenter(-(int)(Screen.height * 0.05f), -(int)(Screen.width * 0.04f));
	}
	
	void ClearWindow()
	{
		// The handler is removed before the button is destroyed, so the destroyed button no longer
		// refers to this screen.
		playButton.onTouchUp -= HandlePlayButton_onTouchUp;
		
		playButton.destroy();
		playText.destroy();
		windowTitleLabelText.destroy();
		windowMsgLabelText.destroy();
	}
	
	void HandlePlayButton_onTouchUp(UIButton obj)
	{
		Managers.Audio.PlayBtnSound();
		Managers.Screen.GameScreen.GoBack();
	}
}
