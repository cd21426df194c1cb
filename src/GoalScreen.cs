/*
 * Runs the end-of-level goal screen. OnActivate calls Init(true), which reads the level results,
 * adds this level's coins and pearls to the saved bank, saves any new record, and starts the
 * RunAnimations coroutine. That coroutine reveals the logos, score, bank, stars and leaderboard
 * rank in timed steps, then sets displayButtons. OnReactivate calls Init(false), which shows every
 * part at its final value at once and saves nothing. OnGUI draws the score, bank and buttons from
 * the display flags, and OnDeactivate destroys the toolkit sprites and texts and stops the
 * coroutine.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class GoalScreen : GenericScreen
{	
	public GUISkin mySkin;
	
	/// <summary>
	/// Found only in Init(true), so OnReactivate and OnDeactivate rely on an earlier OnActivate
	/// having set it.
	/// </summary>
	private GameObject panel;
	private GameObject newRecordStamp;
	private GameObject stars;
	private GameObject stars_bg;
	private GameObject shellAndPearl;
	
	private UITextInstance levelNameText;
	private UITextInstance leaderboardLevelPositionText;
	private UITextInstance extraTimeLabelText;
	private UISprite youWinLogo;
	private UISprite youWinLogo2;
	private UIAnimation youWinLogoAnim;
	private UIAnimation youWinLogoAnim2;
	private UIAnimation extraTimeLabelAnim;

	/// <summary>
	/// Layout base for DrawLevelScore and DrawBank: 75% of the screen width and 85% of its height,
	/// offset 12.5% from the top-left corner.
	/// </summary>
	private Rect modalWindowRect;
	private Rect rTitle0;
	private Rect rItemDescription;

	/// <summary>
	/// OnGUI reads these flags every GUI event, so RunAnimations reveals each part just by setting
	/// its flag.
	/// </summary>
	public bool displayTitle;
	public bool displayScore;
	public bool displayButtons;
	public bool displayBank;
	public bool displayPlayerPerformanceReviewTag;
	
	private bool isNewRecord_flag;
	/// <summary>
	/// Star count from the game manager; 0 shows no stars and RunAnimations lights at most three.
	/// </summary>
	private int levelRank = 0;
	
	/// <summary>
	/// Each current/visible pair holds a target and the value on screen; iTween moves the visible
	/// value toward the target through the Change* callbacks.
	/// </summary>
	public static int currentLevelScore = 0;
	public static int finalLevelScore = 0;
	public static int visibleLevelScore = 0;
	public static int currentTotalCoinScore = 0;
	public static int visibleTotalCoinScore = 0;
	public static int currentTotalPearlScore = 0;
	public static int visibleTotalPearlScore = 0;
	/// <summary>
	/// Clip names played on the shell and panel Animation components.
	/// </summary>
	public string shellAndPearlAnim_close = "shellAndPearl_close";
	public string shellAndPearlAnim_open = "shellAndPearl_open";
	public string newRecordStampAnim = "PanelGoal_NewRecordAnim";	

	public GoalScreen()
		: base()
	{
	}
	
	private void Init(Boolean runAnimationsFlag)
	{
		// Every rect is a fraction of the screen size read at activation, so a resolution change
		// takes effect on the next activation.
		rTitle0 = new Rect((0.0f), (0.0f), Screen.width, (Screen.height * 0.125f));
		modalWindowRect = new Rect (Screen.width * 0.125f, Screen.height * 0.125f, Screen.width * 0.75f, Screen.height * 0.85f);
		rItemDescription = new Rect (0.0f, modalWindowRect.height * 0.24f, modalWindowRect.width, modalWindowRect.height * 0.05f);
		
		if (runAnimationsFlag)
		{
			// FindChild searches only direct children, so these names must match the prefab
			// hierarchy exactly.
			panel = transform.FindChild ("PANEL_GOAL").gameObject;
			newRecordStamp = panel.transform.FindChild ("NewRecordStamp").gameObject;
			if (newRecordStamp != null) {
				newRecordStamp.transform.FindChild ("New Text").GetComponent <TextMesh> ().text = Managers.LocalizationText.Get ("new_record_label");
			}
			stars = panel.transform.FindChild ("stars").gameObject;
			// Turns off every star child so a rank from an earlier visit doesn't stay lit.
			for (int i = 0; i < stars.transform.childCount; ++i) {
				stars.transform.GetChild (i).gameObject.SetActive (false);
			}
			stars_bg = panel.transform.FindChild ("stars_bg").gameObject;
			stars_bg.SetActive (false);
			if (shellAndPearl == null) {
				shellAndPearl = panel.transform.FindChild ("ShellAndPearlAnimated").gameObject;
			}
			shellAndPearl.SetActive (true);
			
			displayTitle = false;
			displayScore = false;
			displayButtons = false;
			displayBank = false;
			displayPlayerPerformanceReviewTag = false;
			
			// Hides the record stamp left visible by a previous new record.
			HideNewRecordAnim();
			
			currentLevelScore = Managers.Game.GetScore_Value ();
			// The cast applies to the time before the doubling, so fractions are dropped first:
			// score 1200 with 15.7 s left gives 1200 + 15*2 = 1230.
			finalLevelScore = currentLevelScore + (int)Managers.Game.GetTimeLeft() * 2;
			visibleLevelScore = 0;
			
			// Target is the saved bank plus this level's coins, while the visible value starts at
			// the old bank: 500 saved and 20 picked up counts 500 to 520.
			currentTotalCoinScore = Managers.Settings.LoadBankStatus_Gold () + Managers.Game.GetScore_Coins ();
			visibleTotalCoinScore = Managers.Settings.LoadBankStatus_Gold ();
			
			currentTotalPearlScore = Managers.Settings.LoadBankStatus_Pearls () + Managers.Game.GetScore_Pearls ();
			visibleTotalPearlScore = Managers.Settings.LoadBankStatus_Pearls ();
			
			levelRank = Managers.Game.GetLevelRank ();
			
			isNewRecord_flag = Managers.Game.IsNewScoreRecord();
			
			// Saved before any animation runs, so the pickups stay banked even if the coroutine is
			// stopped early.
			Managers.Settings.SaveBankStatus_Gold (currentTotalCoinScore);
			Managers.Settings.SaveBankStatus_Pearls (currentTotalPearlScore);

			// Rank, score, stage progress and leaderboard score are written only when the game
			// manager reports a new record.
			if (isNewRecord_flag) {
				Managers.Settings.SetLevelRank (levelRank);
				Managers.Settings.SetLevelScore (finalLevelScore);
				Managers.Settings.SaveStageProgressIndex ();
				Managers.Data.Leaderboard.SaveStageScore (Managers.Settings.LoadCurrentWorldIndex (), Managers.Settings.LoadCurrentStageIndex (), finalLevelScore);
			}
			
			// Started by name so ForceStopAnimations can stop it with StopCoroutine by the same
			// string.
			StartCoroutine ("RunAnimations");
		}
		else
		{
			displayTitle = true;
			displayScore = true;
			displayButtons = true;
			displayBank = true;
			displayPlayerPerformanceReviewTag = false;
			
			// Same total as finalLevelScore on the animated path, with the time bonus already
			// added.
			currentLevelScore = Managers.Game.GetScore_Value () + (int)Managers.Game.GetTimeLeft() * 2;
			visibleLevelScore = currentLevelScore;
			
			// The animated path has already saved this level's pickups to the bank.
			currentTotalCoinScore = Managers.Settings.LoadBankStatus_Gold ();
			visibleTotalCoinScore = currentTotalCoinScore;
			
			currentTotalPearlScore = Managers.Settings.LoadBankStatus_Pearls ();
			visibleTotalPearlScore = currentTotalPearlScore;
			
			levelRank = Managers.Game.GetLevelRank ();
			
			// The logos aren't rebuilt here; only the level name and leaderboard texts are.
			RecreateWindow ();
		}
	}
		
	public override void OnActivate()
	{
		// Init(true) assigns panel, so it must run before panel is used on the next line.
		this.enabled = true;
		Init (true);
		panel.SetActive (true);
	}
	
	public void OnReactivate()
	{
		this.enabled = true;
		// Init(false) doesn't look up panel, so this uses the object found by an earlier
		// OnActivate.
		Init (false);
		panel.SetActive (true);
	}
	
	public override void OnDeactivate()
	{
		// Destroys the sprites and texts first, then stops the coroutine and resets the shell.
		ClearWindow ();
		ForceStopAnimations();
		panel.SetActive (false);
		this.enabled = false;
	}
	
	public override void OnUpdate()
	{
	}

	/// <summary>
	/// Builds the logo sprites and texts for the animated path; RunAnimations later swaps the logos
	/// and reveals the leaderboard text.
	/// </summary>
	public void CreateWindow()
	{
		string[] logoPath = new string[7] {
			"youwin_congrats.png",
			"awesome.png",
			"cool.png",
			"fantastic.png",
			"good.png",
			"super_cool.png",
			"great.png"
		};
		
		string[] logoPath_pt = new string[6] {
			"parabens.png",
			"muito_bacana.png",
			"bem_legal.png",
			"fantastico.png",
			"boa.png",
			"excelente.png"
		};
		
		// The int overload of Random.Range excludes its upper bound, so the index runs from 0 to 5
		// and stays inside both arrays.
		int messageSpriteIndex = UnityEngine.Random.Range (0, logoPath.Length - 1);
		string sprinteName;
		// When LoadLanguage returns 1 the six-entry second array is used; any other value uses the
		// first.
		if (Managers.Settings.LoadLanguage () == 1) {
			sprinteName = logoPath_pt [messageSpriteIndex];
		} else {
			sprinteName = logoPath [messageSpriteIndex];
		}
		
		youWinLogo = Managers.Screen.buttonsToolkit.addSprite (sprinteName, 0, 0, 1);
		youWinLogo.scale = new Vector3 (0.55f, 0.55f, 0.55f) * Managers.Screen.scaleToResolution;
		youWinLogo.pixelsFromCenter ((int)(-Screen.height * 0.27f), 0);		
		// A 0.5 s pulse from 0.55 to 0.7 of the resolution scale, set to autoreverse.
		youWinLogoAnim = youWinLogo.scaleFromTo (0.5f, new Vector3 (0.55f, 0.55f, 0.55f) * Managers.Screen.scaleToResolution, new Vector3 (0.7f, 0.7f, 0.7f) * Managers.Screen.scaleToResolution, Easing.Sinusoidal.easeOut);
		youWinLogoAnim.autoreverse = true;
		

		youWinLogo2 = Managers.Screen.buttonsToolkit.addSprite ("you_win.png", 0, 0, 1);
		youWinLogo2.scale = new Vector3 (0.55f, 0.55f, 0.55f) * Managers.Screen.scaleToResolution;
		youWinLogo2.pixelsFromCenter ((int)(-Screen.height * 0.27f), 0);		
		// Stays hidden until RunAnimations swaps it in for the first logo.
		youWinLogo2.hidden = true;

		int wIndex = Managers.Settings.LoadCurrentWorldIndex();
		int sIndex = Managers.Settings.LoadCurrentStageIndex();
		// Indices are zero-based, so world 0 and stage 2 show as "1-3".
		int worldNumber = wIndex + 1;
		int stageNumber = sIndex + 1;
		levelNameText = Managers.Screen.textType1.addTextInstance (Managers.LocalizationText.Get ("level_label") + " " + worldNumber + "-" + stageNumber, 0, 0, 0.225f * Managers.Screen.scaleToResolution, 1, Color.white, UITextAlignMode.Center, UITextVerticalAlignMode.Middle);
		levelNameText.pixelsFromTop ((int)(Screen.height * 0.07f), 0);
		
		leaderboardLevelPositionText = Managers.Screen.textType1.addTextInstance ("--- RETRIEVING LEADERBOARD ---", 0, 0, 0.195f * Managers.Screen.scaleToResolution, 1, Color.yellow, UITextAlignMode.Center, UITextVerticalAlignMode.Middle);
		leaderboardLevelPositionText.pixelsFromCenter ((int)(0.08f * Screen.height), 0);
		// Keeps the placeholder off screen until the record step of RunAnimations.
		leaderboardLevelPositionText.hidden = true;
	}
	
	/// <summary>
	/// Same texts as CreateWindow, but the leaderboard line is left visible and filled in right
	/// away.
	/// </summary>
	public void RecreateWindow()
	{
		int wIndex = Managers.Settings.LoadCurrentWorldIndex();
		int sIndex = Managers.Settings.LoadCurrentStageIndex();
		int worldNumber = wIndex + 1;
		int stageNumber = sIndex + 1;
		levelNameText = Managers.Screen.textType1.addTextInstance (Managers.LocalizationText.Get ("level_label") + " " + worldNumber + "-" + stageNumber, 0, 0, 0.225f * Managers.Screen.scaleToResolution, 1, Color.white, UITextAlignMode.Center, UITextVerticalAlignMode.Middle);
		levelNameText.pixelsFromTop ((int)(Screen.height * 0.07f), 0);
		
		leaderboardLevelPositionText = Managers.Screen.textType1.addTextInstance ("--- RETRIEVING LEADERBOARD ---", 0, 0, 0.195f * Managers.Screen.scaleToResolution, 1, Color.yellow, UITextAlignMode.Center, UITextVerticalAlignMode.Middle);
		leaderboardLevelPositionText.pixelsFromCenter ((int)(0.08f * Screen.height), 0);
		
		UpdateLeaderboardLevelPositionText ();
	}
	
	public void UpdateLeaderboardLevelPositionText()
	{
		int wIndex = Managers.Settings.LoadCurrentWorldIndex();
		int sIndex = Managers.Settings.LoadCurrentStageIndex();
		
		// The + 1 turns a zero-based position into a rank, so a lookup result of -1 becomes 0 and
		// selects the failure text; a result of 2 becomes the ordinal of 3.
		int levelStagePosition = Managers.Data.Leaderboard.FindLeaderboardPosition (wIndex, sIndex) + 1;
		
		if (levelStagePosition == 0) {
			leaderboardLevelPositionText.text = "--- CONNECTION FAILED ---";
		} else {
			leaderboardLevelPositionText.text = "--- " + Utils.FormatOrdinalNumber (levelStagePosition) + " " + Managers.LocalizationText.Get ("goal_leaderboard_rank_sufix") + " ---";
		}
	}
	
	/// <summary>
	/// Each part is null-checked, so this can run before CreateWindow or RecreateWindow has built
	/// anything.
	/// </summary>
	public void ClearWindow()
	{
		if (youWinLogoAnim != null) {
			youWinLogoAnim.stop ();
		}
		if (youWinLogo != null) {
			youWinLogo.destroy ();
		}
		
		if (youWinLogoAnim2 != null) {
			youWinLogoAnim2.stop ();
		}
		if (youWinLogo2 != null) {
			youWinLogo2.destroy ();
		}
		
		if (levelNameText != null) {
			levelNameText.destroy ();
		}
		if (leaderboardLevelPositionText != null) {
			leaderboardLevelPositionText.destroy ();
		}
	}
	
	/// <summary>
	/// Removes only the two logos and keeps the level name and leaderboard texts on screen for the
	/// rest of the sequence.
	/// </summary>
	public void HideWindow()
	{
		if (youWinLogoAnim != null) {
			youWinLogoAnim.stop ();
		}
		if (youWinLogo != null) {
			youWinLogo.destroy ();
		}
		
		if (youWinLogoAnim2 != null) {
			youWinLogoAnim2.stop ();
		}
		if (youWinLogo2 != null) {
			youWinLogo2.destroy ();
		}
	}
	
	public void DisplayExtraTimeLabel()
	{
		// Shown for one second by RunAnimations while the score counts up to include the time
		// bonus; ClearExtraTimeLabel removes it.
		extraTimeLabelText = Managers.Screen.textType1.addTextInstance (Managers.LocalizationText.Get ("extra_time_animation_text"), 0, 0, 0.38f * Managers.Screen.scaleToResolution, 1, Color.white, UITextAlignMode.Center, UITextVerticalAlignMode.Middle);
		extraTimeLabelText.pixelsFromCenter ((int)(Screen.height * 0.06f), 0);
		extraTimeLabelAnim = extraTimeLabelText.scaleFromTo (0.3f, new Vector3 (0.55f, 0.55f, 0.55f) * Managers.Screen.scaleToResolution, new Vector3 (0.7f, 0.7f, 0.7f) * Managers.Screen.scaleToResolution, Easing.Sinusoidal.easeOut);
		extraTimeLabelAnim.autoreverse = true;
	}
	
	public void ClearExtraTimeLabel()
	{
		if (extraTimeLabelAnim != null) {
			extraTimeLabelAnim.stop ();
		}
		if (extraTimeLabelText != null) {
			extraTimeLabelText.destroy ();
		}
	}

	/// <summary>
	/// Called for every GUI event, so each draw method rebuilds its rects every time instead of
	/// caching them.
	/// </summary>
	public void OnGUI()
	{
		GUI.skin = mySkin;

		if (displayScore)
		{
			DrawLevelScore();
		}
		
		if (displayButtons) {
			DrawMenuBtns ();
			DrawAuxBtns ();
		}
		
		if (displayBank) {
			DrawBank();
		}
		
		if (displayPlayerPerformanceReviewTag)
		{
			GUI.Label(rItemDescription, Managers.LocalizationText.Get("goal_title_screen2"), "NewAchievement_ItemDescription");
		}
	}

	void DrawTitle() 
	{
		GUI.Label (rTitle0, "", "GoalMenu_TitleLabel_Bg");
		GUI.Label (rTitle0, Managers.LocalizationText.Get ("goal_title_screen1"), "GoalMenu_TitleLabel_Bg2");
		GUI.Label (rTitle0, Managers.LocalizationText.Get ("goal_title_screen1"), "GoalMenu_TitleLabel_Front");
	}
	
	public void DrawLevelScore()
	{
		float width = modalWindowRect.width * 0.30f;
		float boxHeight = modalWindowRect.height * 0.30f;
		// Centres a box 30% of the modal width, then shifts it 5 px left; the top sits at 36% of
		// the modal height.
		float x = modalWindowRect.x + (modalWindowRect.width - width) * 0.5f - 5.0f;
		float y = modalWindowRect.y + (modalWindowRect.height * 0.36f);
		float height = boxHeight * 0.03f;
		
		GUI.Label (new Rect (x, y, width, height), "" + Utils.IntToString(visibleLevelScore), "GoalScreen_ScoreLabel1");
	}
	
	/// <summary>
	/// iTween calls this by name on each tween update and it plays the counter sound every time,
	/// even if the value has not changed.
	/// </summary>
	void ChangeVisibleLevelScore(int i)
	{
		visibleLevelScore = i;
		Managers.Audio.PlayScoreCounterSound();
	}
	
	void ChangeVisibleTotalCoinScore(int i) {
		// The coin and pearl callbacks play the sound only when the value changes, so repeated
		// updates with the same value stay silent.
		if (visibleTotalCoinScore != i) {
			visibleTotalCoinScore = i;
			Managers.Audio.PlayScoreCounterSound ();
		}
	}
	
	void ChangeVisibleTotalPearlScore(int i) {
		if (visibleTotalPearlScore != i) {
			visibleTotalPearlScore = i;
			Managers.Audio.PlayScoreCounterSound ();
		}
	}

	public void DrawBank()
	{
		// The bank row is 75% of the modal width, split 60/40 between gold and pearls: a 600 px
		// wide modal gives a 450 px bank, 270 px for gold and 180 px for pearls.
		float bankWidth = modalWindowRect.width * 0.75f;
		float bankHeight = modalWindowRect.height * 0.25f;
		float rowHeight = bankHeight * 0.35f;
		float goldWidth = bankWidth * 0.60f;
		float pearlWidth = bankWidth - goldWidth;
		float bonusTextHeight = bankHeight * 0.2f;
		float col3height = bankHeight * 0.05f;
		float columnGap = bankWidth * 0.05f;
		
		float bankX = modalWindowRect.x + (modalWindowRect.width - bankWidth) * 0.5f;
		float bankY = modalWindowRect.y + (modalWindowRect.height * 0.56f) + 0.03f * Screen.height;
		
		// Each icon is a square one row high; its total starts after the icon plus half the column
		// gap.
		GUI.Label (new Rect (bankX, bankY, rowHeight, rowHeight), "", "Shopping_GoldIcon");
		GUI.Label (new Rect (bankX + columnGap * 0.5f + rowHeight, bankY, goldWidth - columnGap * 0.5f - rowHeight, rowHeight), "" + Utils.IntToString(visibleTotalCoinScore), "GoalMenu_BankTotal");

		int levelScoreCoin = Managers.Game.GetScore_Coins ();
		// The "+n" bonus line sits 0.7 of a row below the total and appears only when this level
		// earned coins.
		if (levelScoreCoin > 0) {
			GUI.Label (new Rect (bankX + columnGap * 0.5f + rowHeight, bankY + (rowHeight * 0.7f), goldWidth - columnGap * 0.5f - rowHeight, rowHeight), "+" + levelScoreCoin, "GoalMenu_BankBonus");
		}
		
		float pearlX = bankX + goldWidth;

		GUI.Label (new Rect (pearlX, bankY, rowHeight, rowHeight), "", "Shopping_PearlIcon");
		GUI.Label (new Rect (pearlX + (columnGap * 0.5f) + rowHeight, bankY, pearlWidth - columnGap * 0.5f - rowHeight, rowHeight), "" + Utils.IntToString(visibleTotalPearlScore), "GoalMenu_BankTotal");
		
		int levelScorePearl = Managers.Game.GetScore_Pearls ();
		if (levelScorePearl > 0) {
			GUI.Label (new Rect (pearlX + (columnGap * 0.5f) + rowHeight, bankY + (rowHeight * 0.7f), pearlWidth - columnGap * 0.5f - rowHeight, rowHeight), "+" + levelScorePearl, "GoalMenu_BankBonus");
		}
	}

	IEnumerator RunAnimations()
	{
		Managers.Audio.StopCurrentSong ();
		Managers.Audio.PlayFirstGoalSound ();
		
		CreateWindow ();
		InitShellOpeningAnim ();
		// Samples the closed shell first, then waits 0.3 s before playing the open clip.
		yield return new WaitForSeconds (0.3f);
		PlayShellOpeningAnim ();
		yield return new WaitForSeconds (1.3f);
		if (youWinLogoAnim != null) {
			youWinLogoAnim.stop ();
		}
		if (youWinLogo != null) {
			youWinLogo.hidden = true;
		}
		
		// After 1.3 s the random praise logo is hidden and the fixed logo takes its place with the
		// same pulse.
		youWinLogo2.hidden = false;
		youWinLogoAnim2 = youWinLogo2.scaleFromTo (0.5f, new Vector3 (0.55f, 0.55f, 0.55f) * Managers.Screen.scaleToResolution, new Vector3 (0.7f, 0.7f, 0.7f) * Managers.Screen.scaleToResolution, Easing.Sinusoidal.easeOut);
		youWinLogoAnim2.autoreverse = true;
		yield return new WaitForSeconds (2.0f);

		HideWindow ();
		HideShellOpeningAnim ();
		// Shell and both logos go away after the 2 s logo phase, and the score display takes over.
		stars_bg.SetActive (true);
		shellAndPearl.SetActive (false);
		
		displayTitle = true;
		displayScore = true;
		
		// COUNT 1-----------------------------
		iTween.ValueTo (gameObject, iTween.Hash ("from", visibleLevelScore, "to", currentLevelScore, "onupdate", "ChangeVisibleLevelScore", "delay", 0.2f, "time", 0.5f));
		
		// COUNT 2-----------------------------
		yield return new WaitForSeconds (1.0f);
		// Starts from visibleLevelScore, which the first count reached after 0.2 s delay plus 0.5
		// s, and adds the time bonus over 0.25 s.
		iTween.ValueTo (gameObject, iTween.Hash ("from", visibleLevelScore, "to", finalLevelScore, "onupdate", "ChangeVisibleLevelScore", "delay", 0.2f, "time", 0.25f));
		DisplayExtraTimeLabel();

		yield return new WaitForSeconds (1.0f);
		ClearExtraTimeLabel();
		
		// BANK -----------------------------
		// Counts from the balance before this level up to the saved one.
		displayBank = true;
		// Coin and pearl counts run side by side over 0.5 s from the old bank to the saved totals.
		iTween.ValueTo (gameObject, iTween.Hash ("from", visibleTotalCoinScore, "to", currentTotalCoinScore, "onupdate", "ChangeVisibleTotalCoinScore", "delay", 0.2f, "time", 0.5f));
		iTween.ValueTo (gameObject, iTween.Hash ("from", visibleTotalPearlScore, "to", currentTotalPearlScore, "onupdate", "ChangeVisibleTotalPearlScore", "delay", 0.2f, "time", 0.5f));
		// Stars light in order, 0.3 s apart, each only if the rank beats the previous count; rank
		// 2 lights two stars then holds 1.5 s, and rank 0 skips the step and the hold.
		if (levelRank > 0) {
			Managers.Audio.PlayRankSound (1);
			(stars.transform.FindChild ("star1")).gameObject.SetActive (true);
			if (levelRank > 1) {
				yield return new WaitForSeconds (0.3f);
				Managers.Audio.PlayRankSound (2);
				(stars.transform.FindChild ("star2")).gameObject.SetActive (true);
				if (levelRank > 2) {
					yield return new WaitForSeconds (0.3f);
					Managers.Audio.PlayRankSound (3);
					(stars.transform.FindChild ("star3")).gameObject.SetActive (true);
				}
			}
			yield return new WaitForSeconds (1.5f);
		}
		
		// NEW HIGH-SCORE!------------------------
		if (isNewRecord_flag) {
			PlayNewRecordAnim();
			yield return new WaitForSeconds (0.25f);
			// Reveals the placeholder text from CreateWindow, then 2 s later replaces it with the
			// rank or failure message.
			leaderboardLevelPositionText.hidden = false;
			yield return new WaitForSeconds (2.0f);
			UpdateLeaderboardLevelPositionText ();
			yield return new WaitForSeconds (2.0f);
		} else {
			leaderboardLevelPositionText.hidden = false;
			// Shows blank text for one second, so this step takes about as long when there is no
			// new record.
			leaderboardLevelPositionText.text = " ";
			yield return new WaitForSeconds (1.0f);
			leaderboardLevelPositionText.hidden = true;
		}
		
		// ACHIEVEMENTS -----------------------------
		Managers.Data.Achievements.SearchForNewAchievement ();
		yield return new WaitForSeconds (1.0f);
		// Only when the search has set newAchievement does the screen manager switch to the
		// achievement screen.
		if (Managers.Data.Achievements.newAchievement != null) {
			Managers.Screen.GameScreen.SetGameScreen (GameScreenManager.GameScreens.NewAchievement);
		}
		
		Managers.Audio.PlayGoalSound ();
		
		// Buttons ---------------------------
		displayButtons = true;
	}
	
	public void ForceStopAnimations()
	{
		// Stops only the coroutine, so tweens already started by iTween keep running.
		StopCoroutine ("RunAnimations");
		HideShellOpeningAnim ();
	}
	
	/*
	 *	SHELL AND PEARL ANIM
	 */
	private void InitShellOpeningAnim()
	{
		shellAndPearl.SetActive (true);
		shellAndPearl.GetComponent <Animation> ().enabled = true;
		// Sampling the default clip at time 0 sets the shell to its first-frame pose before the
		// open clip plays.
		shellAndPearl.SampleAnimation (shellAndPearl.GetComponent <Animation> ().clip, 0f);
	}
	
	private void PlayShellOpeningAnim() {
		shellAndPearl.GetComponent <Animation>().Play(shellAndPearlAnim_open);
	}
	
	private void HideShellOpeningAnim()
	{
		// shellAndPearl is assigned only in Init(true), so this guard covers deactivation before
		// any animated activation.
		if (shellAndPearl == null)
		{
			return;
		}
		// Resets the pose to the clip's first frame before disabling, so the next activation
		// starts from the same frame.
		shellAndPearl.SampleAnimation (shellAndPearl.GetComponent <Animation> ().clip, 0f);
		shellAndPearl.GetComponent <Animation> ().enabled = false;
		shellAndPearl.SetActive (false);
	}
	/*
	 *	NEW RECORD ANIM
	 */
	private void PlayNewRecordAnim() {
		Managers.Audio.PlayNewRecordSound ();
		newRecordStamp.SetActive (true);
		// The panel Animation is disabled by HideNewRecordAnim, so it is re-enabled here before
		// the stamp clip plays.
		panel.GetComponent <Animation> ().enabled = true;
		panel.GetComponent <Animation> ().Play (newRecordStampAnim);
	}
	
	private void HideNewRecordAnim()
	{
		panel.GetComponent <Animation> ().enabled = false;
		newRecordStamp.SetActive (false);
	}
	
	public void DrawMenuBtns()
	{
		// The local rect has the same formula as the modalWindowRect field and hides it inside
		// this method.
		Rect modalWindowRect = new Rect (Screen.width * 0.125f, Screen.height * 0.125f, Screen.width * 0.75f, Screen.height * 0.85f);
		float mbW = modalWindowRect.width * 0.5f;
		float mbH = modalWindowRect.height * 0.2f;
		float bw = (Screen.width) * 0.1f;
		float bh = bw * 1f;
		float bgap = bw * 0.7f;
		// Three square buttons 10% of the screen width, with gaps of 0.7 of a button, centred on
		// the modal: at 1000 px wide, bw 100 and bgap 70 give bx = 500 - 220 = 280, so buttons
		// start at 280, 450 and 620 and the last ends at 720.
		float bx = modalWindowRect.x + (modalWindowRect.width * 0.5f) - (1.5f * bw + bgap);
		float by = modalWindowRect.y + (modalWindowRect.height * 0.79f);
		
		// MENU SCREEN BTN -------------------------------------
		if (GUI.Button (new Rect (bx, by, bw, bh), "", "InGameMenuBtn"))
		{
			Managers.Audio.PlayBtnSound ();
			// Each button plays its sound first, then asks the screen or event manager to leave
			// the goal screen.
			Managers.Screen.ExitGameScreen ();
		}
		
		// RESTART LEVEL BTN -------------------------------------
		bx += (bw + bgap);
		if (GUI.Button (new Rect (bx, by, bw, bh), "", "InGameRestartBtn"))
		{
			Managers.Audio.PlayBtnStartSound ();
			GameEventManager.TriggerRestart ();
		}
		
		// ADVANCE LEVEL BTN -------------------------------------
		bx += (bw + bgap);
		if (GUI.Button (new Rect (bx, by, bw, bh), "", "InGameProceedBtn"))
		{
			Managers.Audio.PlayBtnAdvanceLevelSound ();
			Managers.Screen.AdvanceGameScreen ();
		}		
	}
	
	public void DrawAuxBtns()
	{
		float bw = (Screen.width) * 0.08f;
		float bh = bw * 1f;
		float gap = 10f;
		float bx = 0f + gap;
		// Aux buttons stack upward from the bottom-left corner, 10 px from the left edge, with the
		// lowest ending at 99% of the screen height.
		float by = (Screen.height * 0.99f) - bh;
		if (GUI.Button (new Rect (bx, by, bw, bh), "Achievements", "AchievementsBtn"))
		{
			Managers.Audio.PlayBtnSound ();
			Managers.Screen.GameScreen.SetGameScreen (GameScreenManager.GameScreens.Achievements);
		}
		
		by -= bh + gap * 2f;
		if (GUI.Button (new Rect (bx, by, bw, bh), "Leaderboard", "LeaderboardBtn"))
		{
			Managers.Audio.PlayBtnSound ();
			Managers.Screen.GameScreen.SetGameScreen (GameScreenManager.GameScreens.Leaderboard);
		}
		
		by -= bh + gap * 2f;
		if (GUI.Button (new Rect (bx, by, bw, bh), Managers.LocalizationText.Get ("shop_title_label"), "InGameShopBtn"))
		{
			Managers.Audio.PlayBtnSound ();
			Managers.Screen.GameScreen.SetGameScreen (GameScreenManager.GameScreens.Shop);
		}
	}
}
