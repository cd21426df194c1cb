/*
 * Runs the in-game HUD: a pause button, the score, a heart with the health value, a time-up label
 * and a distance label shown while the player jumps out of the water. OnActivate and OnReactivate
 * subscribe to GameEventManager events and build the HUD through DrawWindow, and OnDeactivate
 * unsubscribes the same handlers and destroys the HUD through ClearWindow. The event handlers only
 * refresh text from Managers.Game, while JumpOutOfWaterChange polls the player's water state to
 * animate the distance label.
 */
using UnityEngine;
using System.Collections;

public class GameRunScreen : GenericScreen {
    public GUISkin mySkin = null;

    private GameObject timeupText;
    
    private UITextInstance healthIndicatorText;
    private UISprite healthIndicatorSprite;
    
    private UITextInstance jumpOutOfWaterText;
    private UIAnimation jumpOutOfWaterTextAnim;
    
    private float x_redraw_position;  //position where background content was redrawed
    private float x_spacing = 10f;  //spacing between background continuation
    
    //UI
    private UIButton pauseButton;
    private UITextInstance scoreText;
    
    private TutorialScreen tutorialScreen;

    private float maxSpeed = 50.0f;
    private float minSpeed = 5.0f;

    private float vSliderValue = 30.0f;
    
    // Use this for initialization
    void Awake() {        
        string skinPath = Managers.Screen.GetSkinPath();
        
        mySkin = Resources.Load(skinPath + "GameScreen") as GUISkin;
        
        if (mySkin == null)
        {
            Debug.LogError("Unable to load skin!");
            return;
        }
    }
    
    /// <summary>
    /// Resolves the time-up label and the TutorialScreen on the same object once; later calls
    /// return at once because timeupText is already cached.
    /// </summary>
    private void Init()
    {
        if (timeupText == null)
        {
            Transform eventLabelsRecipient = this.transform.FindChild("EVENT_INFO_LABELS");
            
            timeupText = eventLabelsRecipient.FindChild("TTF TIME UP").gameObject;
            
            if (timeupText == null)
            {
                return;
            }
            
            tutorialScreen = GetComponent<TutorialScreen>();
        }
    }
    
    private void Reset() { }
    
    public float GetSliderSpeedValue()
    {
        return vSliderValue;
    }
    
    public override void OnActivate() {
        enabled = true;
        Init();
        Reset();
        
        // Each handler added here is removed in OnDeactivate; activating twice without
        // deactivating in between would subscribe each handler twice.
        GameEventManager.ScoreChange += ScoreChange;				
        GameEventManager.PlayerHealthChange += PlayerHealthChange;
        GameEventManager.JumpOutOfWater_Begin += JumpOutOfWaterEvent;	
        
        GameEventManager.TimeOut += TimeOutEvent;
        GameEventManager.OpenTutorial += OpenTutorialEvent;
        
        DrawWindow();
        
        // Passes the fixed value 30, the only value vSliderValue holds in this class, which
        // GetSliderSpeedValue also returns.
        Managers.Controls.AdjustSpeed(vSliderValue);
        
        Managers.Game.PlayerAbilities.OnActivate();
        Managers.Settings.SavePlayCount();
        Managers.Audio.PlayMusic(AudioManager.SCREEN_TYPE.GAME_RUN);
    }
    
    /// <summary>
    /// Resumes after an interruption: unlike OnActivate it skips Init, the speed setup and the
    /// play-count save, and relies on references cached by an earlier activation.
    /// </summary>
    public void OnReactivate()
    {
        enabled = true;
        
        GameEventManager.ScoreChange += ScoreChange;				
        GameEventManager.PlayerHealthChange += PlayerHealthChange;
        GameEventManager.JumpOutOfWater_Begin += JumpOutOfWaterEvent;	
        
        GameEventManager.TimeOut += TimeOutEvent;
        GameEventManager.OpenTutorial += OpenTutorialEvent;
        
        DrawWindow();

        Managers.Game.PlayerAbilities.OnReactivate();
        Managers.Audio.PlayMusic(AudioManager.SCREEN_TYPE.GAME_RUN);

        // If the player is already airborne on return, the distance label restarts so the jump in
        // progress is still measured.
        if (Managers.Game.PlayerMovement.IsAboveWaterLevel())
        {
            StartCoroutine("JumpOutOfWaterChange");
        }        
    }
    
    public override void OnDeactivate() {
        // Coroutines are stopped first so JumpOutOfWaterChange cannot write to the distance label
        // after ClearWindow destroys it.
        StopAllCoroutines();
        
        timeupText.SetActive(false);
        
        GameEventManager.ScoreChange -= ScoreChange;				
        GameEventManager.PlayerHealthChange -= PlayerHealthChange;
        GameEventManager.JumpOutOfWater_Begin -= JumpOutOfWaterEvent;	
        GameEventManager.TimeOut -= TimeOutEvent;
        GameEventManager.OpenTutorial -= OpenTutorialEvent;
        
        
        ClearWindow();
        
        //Stop any active ability
        Managers.Game.PlayerAbilities.OnSuspend();
        
        enabled = false;
    }
    
    public override void OnUpdate() { }
    
    private void CheckPointEvent(int value)
    {
    }
    
    private void ScoreChange()
    {
        scoreText.text = Managers.Game.GetScore_Value().ToString();
    }
    
    private void PlayerHealthChange()
    {
        healthIndicatorText.text = Managers.Game.GetHealthValue().ToString();
    }
    
    private void HealthItemCollectedEvent()
    {
    }
    
    private void TimeOutEvent()
    {
        timeupText.SetActive(true);
    }
    
    private void ComboEvent()
    {
    }
    
    private void MultiplierItemCollectedEvent()
    {
    }
    
    private void RandomizerItemCollectedEvent()
    {
    }
    
    private void OpenTutorialEvent(int index)
    {
        tutorialScreen.DisplayTutorial(index);
    }
    
    /// <summary>
    /// Starts the distance display only while the label is hidden, so further begin events during a
    /// shown jump are ignored; stopping first keeps at most one copy running.
    /// </summary>
    private void JumpOutOfWaterEvent(Vector3 point)
    {
        if (jumpOutOfWaterText.hidden)
        {
            StopCoroutine("JumpOutOfWaterChange");
            StartCoroutine("JumpOutOfWaterChange");    
        }
    }

    /// <summary>
    /// Shows "0m", waits until the player is above water, then updates the label every 0.05 s with
    /// one decimal, for example 3.46 becomes "3.5m". The do-while makes at least one update before
    /// the water check.
    /// </summary>
    private IEnumerator JumpOutOfWaterChange()
    {
        jumpOutOfWaterText.text = "0m";
        jumpOutOfWaterText.hidden = false;
        
        while (!Managers.Game.PlayerMovement.IsAboveWaterLevel())
        {
            yield return new WaitForSeconds(0.05f);
        }
        
        do
        {
            jumpOutOfWaterText.text = Managers.Game.GetJumpOutOfWaterCurrentDistanceCovered().ToString("f1") + "m";
            
            yield return new WaitForSeconds(0.05f);    
        } while (Managers.Game.PlayerMovement.IsAboveWaterLevel());
        
        // Writes the final distance once the player is back below the water level, so the last
        // reading is not stale by one poll.
        jumpOutOfWaterText.text = Managers.Game.GetJumpOutOfWaterCurrentDistanceCovered().ToString("f1") + "m";

        yield return new WaitForSeconds(0.5f);
        
        // Pulses the final value between 0.95 and 1.25 of the resolution scale, and then the label
        // is hidden, which lets the next jump event be accepted.
        jumpOutOfWaterTextAnim = 
            jumpOutOfWaterText.scaleFromTo(0.95f, new Vector3(0.95f,0.95f,0.95f)*Managers.Screen.scaleToResolution, 
                                                 new Vector3(1.25f,1.25f,1.25f)*Managers.Screen.scaleToResolution, 
                                                 Easing.Sinusoidal.easeOut);
        jumpOutOfWaterTextAnim.autoreverse = true;        
        
        yield return new WaitForSeconds(1.1f);
        jumpOutOfWaterTextAnim.stop();
        
        jumpOutOfWaterText.hidden = true;        
        
        yield return null;
    }
    

    /// <summary>
    /// Builds every HUD element anew from the current score and health; each call must be matched
    /// by ClearWindow.
    /// </summary>
    private void DrawWindow()        
    {        
        //Pause Button
        pauseButton = 
            UIButton.create(Managers.Screen.buttonsToolkit, 
                            "pause.png", 
                            "pause_highlighted.png", 
                            0, 0);	
        pauseButton.highlightedTouchOffsets = new UIEdgeOffsets(30);
        pauseButton.scale = new Vector3(0.6f,0.6f,0.6f)*Managers.Screen.scaleToResolution;
        pauseButton.pixelsFromTopLeft(0, 0);
        pauseButton.onTouchUp += HandlePauseButton_onTouchUp;
        
        //Score Label
        UIText actionFontGroup = new UIText(Managers.Screen.textToolkit, "action_font", "action_font.png");
        
        scoreText = actionFontGroup.addTextInstance(Managers.Game.GetScore_Value().ToString(), 
                                                    0, 0, 
                                                    0.6f  * Managers.Screen.scaleToResolution , 1, Color.white, 
                                                    UITextAlignMode.Right, UITextVerticalAlignMode.Bottom);        
        // Right- and bottom-aligned text grows leftward from a fixed spot 35 × 10 scaled pixels
        // from the top-right corner as the score gains digits.
        scoreText.pixelsFromTopRight(
                                     (int)(35f * Managers.Screen.scaleToResolution),
                                     (int)(10f * Managers.Screen.scaleToResolution)
                                     );
                                     
        
        //Health Indicator
        healthIndicatorSprite = 
            Managers.Screen.buttonsToolkit.addSprite("heart_lifeUI.png", 0, 0, 1);
        healthIndicatorSprite.scale = new Vector3(0.45f,0.45f,0.45f)*Managers.Screen.scaleToResolution;
        healthIndicatorSprite.pixelsFromBottomRight(0, 0);
        
        healthIndicatorText = actionFontGroup.addTextInstance(Managers.Game.GetHealthValue().ToString(), 
                                                              0, 0, 
                                                              0.25f * Managers.Screen.scaleToResolution, 1, Color.white, 
                                                              UITextAlignMode.Center, UITextVerticalAlignMode.Middle);
        // The offsets are half the heart's size minus part of the text's size, which centres the
        // number over the heart in the bottom-right corner.
        healthIndicatorText.pixelsFromBottomRight(
                                                  (int)(healthIndicatorSprite.height*0.5f - healthIndicatorText.height*0.75f), 
                                                  (int)(healthIndicatorSprite.width*0.5f - healthIndicatorText.width*0.5f)
                                                  );
        
        //Jump Out of Water distance labbel indicator
        jumpOutOfWaterText = actionFontGroup.addTextInstance("0m", 0, 0, 0.29f*Managers.Screen.scaleToResolution, 1, 
                                                             Color.white, 
                                                             UITextAlignMode.Center, UITextVerticalAlignMode.Middle);
        jumpOutOfWaterText.scale = new Vector3(1.05f,1.05f,1.05f) * Managers.Screen.scaleToResolution;
        
        jumpOutOfWaterText.pixelsFromCenter ((int)(Screen.height * 0.475f), 0);

        jumpOutOfWaterText.hidden = true;            
    }
    
    /// <summary>
    /// Removes the pause handler before destroying the button and closes any open tutorial so none
    /// stays over the next screen.
    /// </summary>
    private void ClearWindow()
    {
        pauseButton.onTouchUp -= HandlePauseButton_onTouchUp;
        pauseButton.destroy();
        scoreText.destroy ();

        if (jumpOutOfWaterTextAnim != null)
        {
            jumpOutOfWaterTextAnim.stop();
        }
        if (jumpOutOfWaterText != null)
        {
            jumpOutOfWaterText.destroy ();
        }
        
        healthIndicatorText.destroy ();
        healthIndicatorSprite.destroy ();

        tutorialScreen.ForceCloseTutorial();
    }
    
    private void HandlePauseButton_onTouchUp(UIButton obj)
    {
        Managers.Audio.PlayPauseSound();
        GameEventManager.TriggerGamePause();
    }
}
