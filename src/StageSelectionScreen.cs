/*
 * Drives the stage picker. On activation it builds its buttons and texts, reads the saved world
 * and stage indices, and fills the view for the selected stage; on deactivation it destroys them
 * again. The stage arrow handlers move _stageIndex, wrap it across worlds in
 * ValidateIndex_StageChanged, save both indices through Managers.Settings and call GetStageData to
 * refresh. GetStageData shows either a play button with score, leaderboard position and stars, or,
 * for a locked stage, an unlock button that opens an UnlockModalWindow. DrawWindow has to run
 * before GetStageData, which writes into the elements it creates.
 */
using UnityEngine;

public class StageSelectionScreen : GenericScreen
{
		private const int LEVELS_START_INDEX = 3;
		private const float MINIMUM_ROW_HEIGHT = 50f;
		
		/// <summary>
		/// Overwritten in Awake with the skin loaded from the screen manager's skin path.
		/// </summary>
		public GUISkin guiSkin;
		
		/// <summary>
		/// Resolved in LoadSettings from the PANEL_STAGE_MENU child; shown on activation and hidden
		/// on deactivation.
		/// </summary>
		private GameObject panel;
		
		/// <summary>
		/// Holds the current selection, which is loaded from settings on activation and saved back
		/// after every change.
		/// </summary>
		private int _worldIndex = 0;
		private int _stageIndex = 0;
		
		/// <summary>
		/// _stageCount is the stage count of the current world and is refreshed whenever
		/// _worldIndex changes. _worldCount is read once per activation.
		/// </summary>
		private int _stageCount = 0;
		private int _worldCount = 0;
		
		/// <summary>
		/// LoadSettings replaces this with the panel's RANK child, so any value assigned in the
		/// inspector is ignored.
		/// </summary>
		public GameObject rankPanel;
		
		public GUISkin ChangingRoomGuiSkin;
		
		/// <summary>
		/// Non-null while an unlock dialog is open; the unlock handler opens no second dialog while
		/// it is set.
		/// </summary>
		private UnlockModalWindow modalWindow;

		private UIButton prevWorldButton;
		private UIButton nextWorldButton;
		private UIButton backButton;
		private UIButton playButton;
		private UIButton unlockButton;
		private UIButton prevStageButton;
		private UIButton nextStageButton;
		
		private UITextInstance worldNameText;
		private UITextInstance stageNameText;
		
		private UITextInstance backButtonText;
		private UITextInstance playButtonText;
		private UITextInstance unlockButtonText;
		
		private UITextInstance leaderboardLevelPositionText;
		private UITextInstance levelHighscoreText;
		
		private UITextInstance screenNameText;

		public override void OnActivate () 
		{
				// Order matters: DrawWindow creates the elements that LoadSettings fills through
				// GetStageData, and LoadSettings resolves panel before it is shown below.
				this.enabled = true;
				
				DrawWindow();
				
				LoadSettings();
				
				panel.SetActive(true);

				Managers.Audio.PlayMusic(AudioManager.SCREEN_TYPE.STAGE_MENU);
		}
		
		public override void OnDeactivate ()
		{
				// Tears down everything DrawWindow and UnlockAction created, so the next
				// OnActivate builds them again from scratch.
				panel.SetActive(false);

				ClearWindow();					
				ClearModalWindow();
				
				this.enabled = false;
		}
		
		public override void OnUpdate ()
		{
				return;	
		}
		
		void Awake()
		{	
				// Loads the skin by name from the screen manager's path. On failure it only logs,
				// leaving guiSkin null.
				string skinPath = Managers.Screen.GetSkinPath();
				guiSkin = Resources.Load(skinPath+"ChangingRoomGuiSkin") as GUISkin;
				
				if (guiSkin == null) {
						Debug.LogError("Unable to load skin!");
						return;
				}	
		}

		#region Draw Functions
		private void DrawWindow ()
		{
				float windowWidth = Screen.width * 0.55f;
				
				backButton = UIButton.create (Managers.Screen.buttonsToolkit, "close.png", "close_highlighted.png", 0, 0);
				backButton.highlightedTouchOffsets = new UIEdgeOffsets (30);
				backButton.scale = new Vector3 (0.75f, 0.75f, 0.75f) * Managers.Screen.scaleToResolution;
				backButton.pixelsFromTopLeft (0, 0);
				backButton.onTouchUp += HandleBackButton_onTouchUp;
				
				backButtonText = Managers.Screen.textType1.addTextInstance (Managers.LocalizationText.Get ("back_label"), 0.0f, 0.0f, 0.2f * Managers.Screen.scaleToResolution, 
								1, Color.white, UITextAlignMode.Center, UITextVerticalAlignMode.Middle);
				// Places the label below the back button (the button's height plus 20 px) and
				// centers it under the button: offset = half the button width minus half the text
				// width.
				backButtonText.pixelsFromTopLeft ((int)backButton.height + 20, (int)(backButton.width * 0.5f - backButtonText.width * 0.5f));
				
				playButton = UIButton.create (Managers.Screen.buttonsToolkit, "play.png", "play_highlighted.png", 0, 0);
				playButton.highlightedTouchOffsets = new UIEdgeOffsets (30);
				playButton.scale = new Vector3 (1.4f, 1.4f, 1.4f) * Managers.Screen.scaleToResolution;
				// The default play position is right of center; GetStageData moves it depending on
				// whether the stage has a rank.
				playButton.pixelsFromCenter ((int)(0.29f * Screen.height), (int)(0.15f * Screen.width)); 
				playButton.onTouchUp += HandlePlayButton_onTouchUp;
				
				playButtonText = Managers.Screen.textType1.addTextInstance (Managers.LocalizationText.Get ("play_label"), 0.0f, 0.0f, 0.2f * Managers.Screen.scaleToResolution, 
								1, Color.white, UITextAlignMode.Center, UITextVerticalAlignMode.Middle);
				playButtonText.pixelsFromBottom ((int)(0.08f * Screen.height - (int)playButtonText.height), (int)(0.15f * Screen.width)); 
				
				prevStageButton = UIButton.create (Managers.Screen.buttonsToolkit, "arrow_white_red_left.png", "arrow_white_red_left_highlighted.png", 0, 0);
				prevStageButton.highlightedTouchOffsets = new UIEdgeOffsets (30);
				prevStageButton.scale = new Vector3 (0.85f, 0.85f, 0.85f) * Managers.Screen.scaleToResolution;
				// Sizes scale with scaleToResolution and positions with the screen size. For
				// example, on a 1280 px wide screen the stage arrows sit 0.41 × 1280 ≈ 524 px left
				// and right of center.
				prevStageButton.pixelsFromCenter ((int)(0.15f * Screen.height), (int)(-0.41f * Screen.width)); 
				prevStageButton.onTouchUp += HandlePrevStageButton_onTouchUp;
			
				nextStageButton = UIButton.create (Managers.Screen.buttonsToolkit, "arrow_white_red_right.png", "arrow_white_red_right_highlighted.png", 0, 0);
				nextStageButton.highlightedTouchOffsets = new UIEdgeOffsets (30);
				nextStageButton.scale = new Vector3 (0.85f, 0.85f, 0.85f) * Managers.Screen.scaleToResolution;
				nextStageButton.pixelsFromCenter ((int)(0.15f * Screen.height), (int)(0.41f * Screen.width)); 
				nextStageButton.onTouchUp += HandleNextStageButton_onTouchUp;
				
				unlockButton = UIButton.create (Managers.Screen.buttonsToolkit, "unlock.png", "unlock_highlighted.png", 0, 0);
				unlockButton.highlightedTouchOffsets = new UIEdgeOffsets (30);
				unlockButton.scale = new Vector3 (1.4f, 1.4f, 1.4f) * Managers.Screen.scaleToResolution * 0.85f;
				unlockButton.pixelsFromBottom ((int)(0.14f * Screen.height), 0);
				unlockButton.onTouchUp += HandleUnlockButton_onTouchUp;

				unlockButtonText = Managers.Screen.textType1.addTextInstance ("UNLOCK", 0.0f, 0.0f, 0.2f * Managers.Screen.scaleToResolution, 
								1, Color.white, UITextAlignMode.Center, UITextVerticalAlignMode.Middle);
				unlockButtonText.pixelsFromBottom ((int)(0.08f * Screen.height - (int)unlockButtonText.height), 0); 

				// TEXTS				
				worldNameText = Managers.Screen.textType1.addTextInstance ("World Name", 0.0f, 0.0f, 0.2f * Managers.Screen.scaleToResolution, 
								1, Color.white, UITextAlignMode.Center, UITextVerticalAlignMode.Middle);
				worldNameText.pixelsFromCenter ((int)(0.03f * Screen.height), (int)(0.0f * Screen.width));
				
				// GetStageData overwrites these initial strings each time it runs, or hides them
				// when the stage is locked or has no rank.
				stageNameText = Managers.Screen.textType1.addTextInstance ("STAGE 1", 0.0f, 0.0f, 0.5f * Managers.Screen.scaleToResolution, 
								1, Color.white, UITextAlignMode.Center, UITextVerticalAlignMode.Middle);
				stageNameText.pixelsFromCenter ((int)(-0.05f * Screen.height), (int)(0.0f * Screen.width));
				
				levelHighscoreText = Managers.Screen.textType1.addTextInstance ("417", 0.0f, 0.0f, 0.325f * Managers.Screen.scaleToResolution, 
								1, Color.yellow, UITextAlignMode.Center, UITextVerticalAlignMode.Middle);
				levelHighscoreText.pixelsFromCenter ((int)(0.19f * Screen.height), (int)(-0.15f * Screen.width));
				
				leaderboardLevelPositionText = Managers.Screen.textType1.addTextInstance ("45TH OVERALL", 0.0f, 0.0f, 0.225f * Managers.Screen.scaleToResolution, 
								1, Color.grey, UITextAlignMode.Center, UITextVerticalAlignMode.Middle);
				leaderboardLevelPositionText.pixelsFromCenter ((int)(0.38f * Screen.height), (int)(-0.15f * Screen.width));		
				
				screenNameText = Managers.Screen.textType1.addTextInstance (Managers.LocalizationText.Get ("select_stage_label"), 0.0f, 0.0f, 0.32f * Managers.Screen.scaleToResolution, 
								1, Color.white, UITextAlignMode.Center, UITextVerticalAlignMode.Middle);
				// The title sits at the top right, offset down by 30% of the back button's height.
				screenNameText.pixelsFromTopRight ((int)(backButton.height * 0.3f), 20);
		}
		
		private void ClearWindow ()
		{
				// Each handler is removed before its button is destroyed, mirroring DrawWindow one
				// for one. Any element added there needs a matching destroy here, or it outlives
				// the screen.
				backButton.onTouchUp -= HandleBackButton_onTouchUp;
				backButton.destroy ();
				backButtonText.destroy ();
			
				playButton.onTouchUp -= HandlePlayButton_onTouchUp;
				playButton.destroy ();
				playButtonText.destroy ();
				
				prevStageButton.onTouchUp -= HandlePrevStageButton_onTouchUp;
				prevStageButton.destroy ();
				
				nextStageButton.onTouchUp -= HandleNextStageButton_onTouchUp;
				nextStageButton.destroy ();
				
				unlockButton.onTouchUp -= HandleUnlockButton_onTouchUp;
				unlockButton.destroy ();
				unlockButtonText.destroy ();
				
				worldNameText.destroy ();
				stageNameText.destroy ();
					
				
				levelHighscoreText.destroy ();
				leaderboardLevelPositionText.destroy ();
				
				screenNameText.destroy ();
		}
		#endregion	
		
		private void ClearModalWindow ()
		{
				// Works with no dialog open and leaves modalWindow null, so the unlock button can
				// open a new one.
				if (modalWindow != null) {
						modalWindow.DestroyWindow ();
				}

				modalWindow = null;
		}

		private void HideChangeStageButtons ()
		{
		}

		private void ShowChangeStageButtons ()
		{
		}
		
		private void HandleBackButton_onTouchUp (UIButton obj)
		{
				Managers.Audio.PlayExitMenuSound();

				GoBackAction ();
		}

		private void HandlePlayButton_onTouchUp (UIButton obj)
		{
				Managers.Audio.PlayBtnStartSound();

				ProceedAction ();
		}

		private void HandleUnlockButton_onTouchUp (UIButton obj)
		{
				// Ignores taps while a dialog from an earlier tap is still open.
				if (modalWindow == null) {	
						Managers.Audio.PlayBtnSound();

						UnlockAction ();
				}
		}

		private void HandlePrevWorldButton_onTouchUp (UIButton obj)
		{
				Managers.Audio.PlayBtnSound();

				// Steps the world by one, then ValidateIndex_WorldChanged wraps the world and
				// clamps the stage before the view is refreshed.
				ClearModalWindow ();
			
				_worldIndex--;
			
				ValidateIndex_WorldChanged ();
			
				GetStageData ();
		}
		
		private void HandleNextWorldButton_onTouchUp (UIButton obj)
		{
				Managers.Audio.PlayBtnSound();

				ClearModalWindow ();
				
				_worldIndex++;
				
				ValidateIndex_WorldChanged ();
				
				GetStageData ();
		}

		private void HandlePrevStageButton_onTouchUp (UIButton obj)
		{
				Managers.Audio.PlayBtnSound();

				// Closes any open unlock dialog before switching stage.
				ClearModalWindow ();
				
				// This may reach -1; ValidateIndex_StageChanged turns that into the last stage of
				// the previous world.
				_stageIndex--;
				
				ValidateIndex_StageChanged ();
				
				GetStageData ();
		}

		private void HandleNextStageButton_onTouchUp (UIButton obj)
		{
				Managers.Audio.PlayBtnSound();

				ClearModalWindow ();
				
				// Stepping past a world's last stage moves to stage 0 of the next world.
				_stageIndex++;
				
				ValidateIndex_StageChanged ();
				
				GetStageData ();
		}

		#region Private Functions
		private void LoadSettings ()
		{
				// FindChild looks only at direct children, so the panel has to be a direct child
				// of this screen's object and RANK a direct child of the panel.
				panel = transform.FindChild("PANEL_STAGE_MENU").gameObject;
				if (panel == null) {
						Debug.LogWarning("StageSelectionScreen - PANEL_STAGE_MENU NOT FOUND");
				}
				
				rankPanel = panel.transform.FindChild("RANK").gameObject;
			
				// Restores the selection saved by the last change, so the screen reopens on the
				// same stage.
				_worldIndex = Managers.Settings.LoadCurrentWorldIndex ();
				_worldCount = Managers.Data.Stages.GetWorldCount ();

				_stageIndex = Managers.Settings.LoadCurrentStageIndex ();
				// The stage count depends on the world, so it is read after _worldIndex.
				_stageCount = Managers.Data.Stages.GetWorldStageCount (_worldIndex);
			
				GetStageData ();
		}

		private void GetStageData ()
		{
				// Relies on _stageIndex lying within this world's stage list; the validate methods
				// wrap it after each arrow tap.
				StageData stage = Managers.Data.Stages.GetAllStagesFromWorld (_worldIndex) [_stageIndex];
				
				
				// A negative rank is treated below as no recorded rank.
				int currentRank = Managers.Settings.LoadLevelRank (_stageIndex);
				
				
				// The label is built 1-based from the saved indices, which the validate methods
				// keep equal to the fields. For example, world index 0 and stage index 2 give the
				// localized level label followed by 1-3.
				int current_world = Managers.Settings.LoadCurrentWorldIndex () + 1;
				int current_stage = Managers.Settings.LoadCurrentStageIndex () + 1;

				stageNameText.text = Managers.LocalizationText.Get ("level_label") + " " + current_world + "-" + current_stage;
				worldNameText.text = stage.location;

				if (!Managers.Settings.IsStageLocked (_worldIndex, _stageIndex)) {

						playButton.hidden = false;
						playButtonText.hidden = false;
						unlockButton.hidden = true;
						unlockButtonText.hidden = true;


	
						// No rank yet: the stars and score are hidden, and the play button is
						// centered horizontally at the bottom.
						if (currentRank < 0) {
				
								rankPanel.SetActive (false);

								levelHighscoreText.hidden = true;
								leaderboardLevelPositionText.hidden = true;
				
								playButton.pixelsFromBottom ((int)(0.08f * Screen.height), 0); 
								playButtonText.pixelsFromBottom ((int)(0.08f * Screen.height - (int)playButtonText.height), 0); 
						} else {
								levelHighscoreText.text = Managers.Settings.LoadLevelScore (_stageIndex).ToString ();
					
								// The +1 makes the position 1-based, so a result of -1 becomes 0
								// and is shown as ----; any other value is written as an ordinal.
								int leaderboardLevelPosition = Managers.Data.Leaderboard.FindLeaderboardPosition (_worldIndex, _stageIndex) + 1;
								if (leaderboardLevelPosition == 0) {
										leaderboardLevelPositionText.text = "----";
								} else {
										leaderboardLevelPositionText.text = Utils.FormatOrdinalNumber (leaderboardLevelPosition) + " " + Managers.LocalizationText.Get ("goal_leaderboard_rank_sufix") + (leaderboardLevelPosition == (1) ? "" : "");
								}
					
								levelHighscoreText.hidden = false;
								leaderboardLevelPositionText.hidden = false;
				
								// With the score texts on the left (-0.15 of the width), play
								// moves to the right side (+0.15 of the width).
								playButton.pixelsFromBottom ((int)(0.08f * Screen.height), (int)(0.15f * Screen.width)); 
								playButtonText.pixelsFromBottom ((int)(0.08f * Screen.height - (int)playButtonText.height), (int)(0.15f * Screen.width)); 
								
								rankPanel.SetActive (true);
						
								// All three default2 highlights are switched off first, so a lower
								// rank never keeps stars left over from an earlier stage.
								rankPanel.transform.FindChild ("star").FindChild ("default2").gameObject.SetActive (false);
								rankPanel.transform.FindChild ("star2").FindChild ("default2").gameObject.SetActive (false);
								rankPanel.transform.FindChild ("star3").FindChild ("default2").gameObject.SetActive (false);
						
								// Stars fill from star3 toward star: rank 1 lights star3, rank 2
								// lights star2 and star3, and rank 3 lights all three. Any other
								// value lights none.
								switch (currentRank) {
								case (3):
										rankPanel.transform.FindChild ("star").FindChild ("default2").gameObject.SetActive (true);
										rankPanel.transform.FindChild ("star2").FindChild ("default2").gameObject.SetActive (true);
										rankPanel.transform.FindChild ("star3").FindChild ("default2").gameObject.SetActive (true);
										break;
								case (2):
										rankPanel.transform.FindChild ("star2").FindChild ("default2").gameObject.SetActive (true);
										rankPanel.transform.FindChild ("star3").FindChild ("default2").gameObject.SetActive (true);
										break;
								case (1):
										rankPanel.transform.FindChild ("star3").FindChild ("default2").gameObject.SetActive (true);
										break;
								default:
										break;
								}
						}

				} else {
						// A locked stage hides the score, leaderboard text, play button and rank
						// panel, leaving only the unlock button and its label.
						levelHighscoreText.hidden = true;
						leaderboardLevelPositionText.hidden = true;

						playButton.hidden = true;
						playButtonText.hidden = true;
				
						unlockButton.hidden = false;
						unlockButtonText.hidden = false;
					
						rankPanel.SetActive (false);
				}
		}

		private void ValidateIndex_WorldChanged ()
		{
				// Wraps the world index to the other end and clamps the stage to the new world's
				// last stage. For example, with 3 worlds index 3 becomes 0, and stage 7 in a world
				// of 5 stages becomes 4.
				bool goToFirstLevel_flag = false;
			
				if (_worldIndex >= _worldCount) {
						_worldIndex = 0;
						goToFirstLevel_flag = true;
				} else if (_worldIndex < 0) {
						_worldIndex = _worldCount - 1; 
						goToFirstLevel_flag = true;
				}
				
				_stageCount = Managers.Data.Stages.GetWorldStageCount (_worldIndex);
				if (_stageIndex >= _stageCount) {
						_stageIndex = _stageCount - 1;
				}
				
				// Both indices are saved so that GetStageData, which builds its label from the
				// saved values, and the next activation both see the new selection.
				Managers.Settings.SaveCurrentStageIndex (_stageIndex);
				Managers.Settings.SaveCurrentWorldIndex (_worldIndex);
		}

		private void ValidateIndex_StageChanged ()
		{
				// Past the last stage goes to stage 0 of the next world; before the first goes to
				// the last stage of the previous world. For example, world 0 of 3 with stage -1
				// becomes world 2 at its last stage.
				_stageCount = Managers.Data.Stages.GetWorldStageCount (_worldIndex);
				
				if (_stageIndex >= _stageCount) {
						_stageIndex = 0;
						_worldIndex++;
						
						if (_worldIndex >= _worldCount) {
								_worldIndex = 0;	
						}

						// Recounted because the world has changed.
						_stageCount = Managers.Data.Stages.GetWorldStageCount (_worldIndex);
				} else if (_stageIndex < 0) {
						_worldIndex--;
						
						if (_worldIndex < 0) {
								_worldIndex = _worldCount - 1;
						}
						
						_stageCount = Managers.Data.Stages.GetWorldStageCount (_worldIndex);
						_stageIndex = _stageCount - 1;
				}
				
				Managers.Settings.SaveCurrentStageIndex (_stageIndex);
				Managers.Settings.SaveCurrentWorldIndex (_worldIndex);
		}

		private void UnlockAction ()
		{
				// Adds the dialog to this object by component name; ClearModalWindow destroys it.
				modalWindow = (UnlockModalWindow)gameObject.AddComponent ("UnlockModalWindow");
				modalWindow.Init (UnlockModalWindow.ModalWindows.LockedStage);
		}

		private void ProceedAction ()
		{				
				Managers.Screen.EnterGameScreen ();
		}

		private void GoBackAction ()
		{				
				Managers.Screen.EnterCharacterSelectionScreen ();
		}
		#endregion

}
