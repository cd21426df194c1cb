/*
 * Runs the game-over screen: on first activation it plays a revive offer with a 5-to-0 countdown
 * and a pulsing revive button, then a closing shell animation, and then the game-over logo and
 * menu buttons. Init builds the toolkit sprites and texts through DrawWindow and then either
 * starts the RunAnimations coroutine or shows the final state at once. OnGUI draws the
 * immediate-mode buttons only once displayButtons is set, which happens at the end of
 * RunAnimations or right away on reactivation. ClearWindow and ForceStopAnimations tear down what
 * DrawWindow and the coroutines created.
 */
using System.Collections;
using UnityEngine;

public class GameOverScreen : GenericScreen
{
    public GUISkin mySkin = null;

    private GameObject panel;

    private GameObject shellAndPearl;
    private GameObject planeFull;
    private GameObject planeSmall;

    private UISprite gameOverLogo;

    private UISprite reviveTitleLogo;

    private UIAnimation gameOverLogoAnimation;
    private UIAnimation reviveBtnAnim;

    private UITextInstance reviveLabelText;
    private UITextInstance reviveTimerLabelText;
    private UITextInstance reviveDetailsLabelText;
    private UITextInstance reviveBtnText;
    private UITextInstance reviveCostText;
    
    private UIButton reviveBtn;
    private UIButton cancelReviveBtn;
    
    public bool displayCountdown;
    public bool displayGameOver;
    public bool displayButtons;

    public string shellAndPearlAnim_close = "shellAndPearl_close";
    public string shellAndPearlAnim_open = "shellAndPearl_open";

    /// <summary>
    /// Full entry path: Init(true) plays the revive countdown before the game-over state appears.
    /// </summary>
    public override void OnActivate()
    {
        enabled = true;
        Init(true);
    }

    /// <summary>
    /// Re-entry path: Init(false) skips the revive offer and shows the logo and buttons at once.
    /// </summary>
    public void OnReactivate()
    {
        enabled = true;
        Init(false);
    }

    public override void OnDeactivate()
    {
        // Toolkit elements are destroyed before the panel is hidden, so no revive widgets stay on
        // screen once the screen is switched off.
        ClearWindow(); 
        panel.SetActive(false);
        enabled = false;
    }

    public override void OnUpdate()
    {
    }

    // Use this for initialization
    void Awake()
    {
        // The skin is loaded once per component; OnGUI applies it every frame, and the button
        // style names used below must exist in this skin.
        string skinPath = Managers.Screen.GetSkinPath();

        mySkin = Resources.Load(skinPath + "GoalScreen") as GUISkin;

        if (mySkin == null)
        {
            Debug.LogError("Unable to load skin!");
            return;
        }
    }

    public void OnGUI()
    {
        GUI.skin = mySkin;

        // Stays false during the revive countdown, so the menu cannot be used until RunAnimations
        // finishes or the screen is reactivated.
        if (displayButtons)
        {
            DrawMenuBtns();   
            DrawAuxBtns();            
        }
    }    

    /// <summary>
    /// Lays out three square buttons (menu, restart, shop) centred in one row inside a frame that
    /// covers the middle of the screen.
    /// </summary>
    public void DrawMenuBtns()
    {
        Rect rect = new Rect(Screen.width*0.125f, Screen.height * 0.125f, Screen.width*0.75f, Screen.height*0.85f);
        
        float frameWidth = rect.width * 0.5f;
        float frameHeight = rect.height * 0.2f;

        float btnWidth = Screen.width * 0.1f;
        float btnHeight = btnWidth * 1f;
        float btnSpacing = btnWidth * 0.7f;

        // The row is 3 buttons plus 2 gaps, 3b + 1.4b = 4.4b wide, so starting 2.2b left of the
        // frame centre centres it; with Screen.width 1000, b is 100, the gap is 70, the centre is
        // 125 + 375 = 500, and the buttons start at 280, 450 and 620, with the last ending at 720.
        float offset_x = rect.x + rect.width * 0.5f - (1.5f * btnWidth + btnSpacing);
        // 0.125 + 0.85 × 0.79 puts the row at about 80% of the screen height.
        float offset_y = rect.y + rect.height * 0.79f;

        if (GUI.Button(new Rect(offset_x, offset_y, btnWidth, btnHeight),
   string.Empty, "InGameMenuBtn"))
        {
            Managers.Audio.PlayBtnSound();
            Managers.Screen.ExitGameScreen();
        }

        offset_x += btnWidth + btnSpacing;
        
        if (GUI.Button(new Rect(offset_x, offset_y, btnWidth, btnHeight),
   string.Empty, "InGameRestartBtn"))
        {
            Managers.Audio.PlayBtnStartSound();
            GameEventManager.TriggerRestart();
        }

        offset_x += btnWidth + btnSpacing;
        
        if (GUI.Button(new Rect(offset_x, offset_y, btnWidth, btnHeight),
   string.Empty, "InGameShopBtn"))
        {
            Managers.Audio.PlayBtnSound();
            Managers.Screen.GameScreen.SetGameScreen(GameScreenManager.GameScreens.Shop);
        }        
    }

    /// <summary>
    /// Stacks two square buttons upward from the bottom-left corner, 10 px from the left edge.
    /// </summary>
    public void DrawAuxBtns()
    {
        float btnWidth = Screen.width * 0.1f * 0.98f;        
        float btnHeight = btnWidth * 1f;

        float btnSpacing = 10f;
        float offset_x = 0f + btnSpacing;
        float offset_y = Screen.height * 0.99f - btnHeight;

        if (GUI.Button(new Rect(offset_x, offset_y, btnWidth, btnHeight), "Achievements", "AchievementsBtn"))
        {
            Managers.Audio.PlayBtnSound();
            Managers.Screen.GameScreen.SetGameScreen(GameScreenManager.GameScreens.Achievements);
        }

        // Moves up by one button plus a 20 px gap, so Leaderboard sits directly above
        // Achievements.
        offset_y -= btnHeight + btnSpacing * 2f;

        if (GUI.Button(new Rect(offset_x, offset_y, btnWidth, btnHeight), "Leaderboard", "LeaderboardBtn"))
        {
            Managers.Audio.PlayBtnSound();
            Managers.Screen.GameScreen.SetGameScreen(GameScreenManager.GameScreens.Leaderboard);
        }
    }
    
    /// <summary>
    /// Creates every toolkit element the screen uses and hides all of them except the revive title
    /// logo; the caller decides what to reveal.
    /// </summary>
    private void DrawWindow()
    {
        // All sizes and offsets here are multiplied by scaleToResolution or taken as fractions of
        // the screen, so the layout follows the device resolution.
        gameOverLogo = Managers.Screen.buttonsToolkit.addSprite("gameover.png", 0, 0, 1);
        gameOverLogo.scale = new Vector3(0.55f,0.55f,0.55f)*Managers.Screen.scaleToResolution;
        gameOverLogo.pixelsFromCenter((int)(-Screen.height*0.2f), 0);
        gameOverLogo.hidden = true;

        reviveLabelText = Managers.Screen.textType1.addTextInstance(Managers.LocalizationText.Get("game_over_window_revive_hurry"), 0, 0, 
                                                                    0.15f * Managers.Screen.scaleToResolution, 1, Color.white, 
                                                                    UITextAlignMode.Center, UITextVerticalAlignMode.Middle);        
        reviveLabelText.pixelsFromBottom((int)(Screen.height * 0.16f), 0);
        
        string reviveTitleLogoFile;

        // Language setting 1 selects a different title image; every other value uses the default
        // image.
        if (Managers.Settings.LoadLanguage() == 1)
        {
            reviveTitleLogoFile = "continuar.png";    
        }
        else
        {
            reviveTitleLogoFile = "revive_title.png";    
        }        
                
        reviveTitleLogo = Managers.Screen.tutorialToolkit.addSprite(reviveTitleLogoFile, 0, 0, 1);
        reviveTitleLogo.scale = new Vector3(0.9f,0.9f,0.9f)*Managers.Screen.scaleToResolution;
        reviveTitleLogo.pixelsFromTop((int)(Screen.height*0.05f), 0);
        
		
		// The text starts at "10", but RunAnimations overwrites it with "5" before showing the
		// first second.
		reviveTimerLabelText = Managers.Screen.textType1.addTextInstance("10", 0, 0, 
		                                                             0.66f * Managers.Screen.scaleToResolution, 1, Color.white, 
		                                                             UITextAlignMode.Center, UITextVerticalAlignMode.Middle);        
		reviveTimerLabelText.pixelsFromCenter((int)(Screen.height * 0.085f), (int)(-Screen.width*0.01f));
        
        reviveBtn = 
            UIButton.create(Managers.Screen.buttonsToolkit, 
                            "promote_revive.png", 
                            "promote_revive.png", 
                            0, 0);	
        reviveBtn.highlightedTouchOffsets = new UIEdgeOffsets(30);
        reviveBtn.scale = new Vector3(0.75f,0.75f,0.75f)*Managers.Screen.scaleToResolution;        
        // Offsets of half the screen minus half the button minus 10 pin the button 10 px in from a
        // screen corner; the two texts below are placed from the bottom-right relative to its
        // size.
        reviveBtn.pixelsFromCenter((int)(Screen.height * 0.5f - reviveBtn.height*0.5f - 10f), (int)(Screen.width * 0.5f - reviveBtn.width*0.5f - 10f));
        
        reviveBtn.onTouchUp += HandleReviveBtn_onTouchUp;

        reviveBtnText = Managers.Screen.textType1.addTextInstance(Managers.LocalizationText.Get("promotions_window_revive_ability"), 0, 0, 
                                                                0.2f * Managers.Screen.scaleToResolution, 1, Color.white, 
                                                                UITextAlignMode.Center, UITextVerticalAlignMode.Middle);
        // The horizontal term centres the label over the button's width, and the vertical term
        // lifts it 20 px above the button.
        reviveBtnText.pixelsFromBottomRight(20 + (int)(reviveBtn.height + 20), 20 + (int)(reviveBtn.width*0.5f - reviveBtnText.width*0.5f));

        reviveCostText = Managers.Screen.textType1.addTextInstance(Managers.LocalizationText.Get("promotions_window_revive_ability_cost"), 0, 0, 
                                                                0.14f * Managers.Screen.scaleToResolution, 1, Color.yellow, 
                                                                UITextAlignMode.Center, UITextVerticalAlignMode.Middle);
        
        // Sits about 0.8 of a label height below the revive label, so the cost reads as a second
        // line under it.
        reviveCostText.pixelsFromBottomRight(25 + (int)(reviveBtn.height + 20 - reviveBtnText.height*0.8f), 20 + (int)(reviveBtn.width*0.5f - reviveBtnText.width*0.5f));

        reviveLabelText.hidden = true;
		reviveTimerLabelText.hidden = true;
        if (reviveDetailsLabelText != null)
        {
            reviveDetailsLabelText.hidden = true;
        }
        reviveBtn.hidden = true;
        reviveBtnText.hidden = true;
        reviveCostText.hidden = true;
    }
    
    /// <summary>
    /// Every element is null-checked because this can run before DrawWindow has ever filled the
    /// fields, for example from the revive handler or OnDeactivate.
    /// </summary>
    private void ClearWindow()
    {
        // Coroutines are stopped first so RunAnimations cannot touch sprites after they are
        // destroyed below.
        ForceStopAnimations();

        if (gameOverLogoAnimation != null)
        {
            gameOverLogoAnimation.stop();    
        }
        
        if (gameOverLogo != null)
        {
            gameOverLogo.destroy ();
        }
        if (reviveTitleLogo != null)
        {
            reviveTitleLogo.destroy();
        }
        if (reviveLabelText != null)
        {
            reviveLabelText.destroy ();
        }
        if (reviveTimerLabelText != null)
        {
            reviveTimerLabelText.destroy ();
        }

        if (reviveDetailsLabelText != null)
        {
            reviveDetailsLabelText.destroy ();
        }

        if (reviveBtnAnim != null)
        {
            reviveBtnAnim.stop();
        }

        if (reviveBtn != null)
        {
            // The touch handler is removed before the button is destroyed, so the button no longer
            // holds a reference to this screen.
            reviveBtn.onTouchUp -= HandleReviveBtn_onTouchUp;
        }
        
        if (reviveBtn != null)
        {
            reviveBtn.destroy (); 
        }
        if (reviveBtnText != null)
        {
            reviveBtnText.destroy ();
        }
        if (reviveCostText != null)
        {
            reviveCostText.destroy ();
        }
    }

    /// <summary>
    /// A revive needs strictly more than 200 gold; with exactly 200 the player is sent to the money
    /// page of the shop instead.
    /// </summary>
    private void HandleReviveBtn_onTouchUp(UIButton obj)
    {
        Managers.Audio.PlayBtnStartSound();
        // Stops the countdown and clears the window before branching, so neither the revive nor
        // the shop path sees the countdown still running.
        ForceStopAnimations();
        ClearWindow();
        int revive_cost = 200;
        int currentGoldAmount = Managers.Settings.LoadBankStatus_Gold();
        if (currentGoldAmount > revive_cost)
        {
            Managers.Game.Revive();
        }
        else
        {
            Managers.Screen.GameScreen.EnterShopScreenPage_Money();
        }
    }

    /// <summary>
    /// Shared setup for both entry paths; the child objects are looked up once and cached, but the
    /// panel is looked up on every call.
    /// </summary>
    private void Init(bool runAnimationsFlag)
    {
        panel = transform.FindChild("PANEL_FAILED").gameObject;
        panel.SetActive(true);

        if (shellAndPearl == null)
        {
            shellAndPearl = panel.transform.FindChild("ShellAndPearlAnimated").gameObject;
        }
        // The shell is kept inactive until the countdown or PlayShellClosingAnim turns it on.
        shellAndPearl.SetActive(false);
        
        if (planeFull == null)
        {
            planeFull = panel.transform.FindChild("PlaneFull").gameObject;
        }

        if (planeSmall == null)
        {
            planeSmall = panel.transform.FindChild("Plane").gameObject;
        }

        Debug.LogWarning("INITING GAME OVER SCREEN animations="+runAnimationsFlag);

        // DrawWindow runs on every Init, and each call creates new elements, so ClearWindow must
        // run between activations.
        DrawWindow();
        
        if (runAnimationsFlag)
        {
            planeFull.SetActive(true);
            planeSmall.SetActive(false);

            displayCountdown = false;
            displayGameOver = false;
            displayButtons = false;

            // Started by string name so that ForceStopAnimations can stop it with
            // StopCoroutine(string), which only affects coroutines started this way.
            StartCoroutine("RunAnimations");
        }
        else
        {
            planeFull.SetActive(false);
            planeSmall.SetActive(true);

            // The revive branch plays this music only after its countdown ends; here it plays at
            // once because there is no countdown.
            Managers.Audio.PlayMusic(AudioManager.SCREEN_TYPE.GAME_OVER);

            displayCountdown = false;
            displayGameOver = true;
            displayButtons = true;
            
            reviveTitleLogo.hidden = true;
            
            reviveLabelText.hidden = true;
            reviveTimerLabelText.hidden = true;
            if (reviveDetailsLabelText != null)
            {
                reviveDetailsLabelText.hidden = true;
            }            
            reviveBtn.hidden = true;
            reviveBtnText.hidden = true;
            reviveCostText.hidden = true;

            gameOverLogo.hidden = false;
        }
    }

    private void PlayShellClosingAnim()
    {
        shellAndPearl.SetActive(true);

        shellAndPearl.GetComponent<Animation>().enabled = true;
        shellAndPearl.GetComponent<Animation>().Play(shellAndPearlAnim_close);
    }

    /// <summary>
    /// The null check lets ForceStopAnimations run before Init has cached the shell. Sampling the
    /// clip at time 0 resets its pose, so the next activation starts from the first frame.
    /// </summary>
    private void HideShellClosingAnim()
    {
        if (shellAndPearl == null)
        {
            return;
        }

        shellAndPearl.SampleAnimation(shellAndPearl.GetComponent<Animation>().clip, 0);
        shellAndPearl.GetComponent<Animation>().enabled = false;

        shellAndPearl.SetActive(false);
    }
    /// <summary>
    /// Runs the revive offer as a timeline: 6 one-second countdown steps, 2.5 s of shell closing
    /// and 1 s of logo pulse, so the menu buttons appear about 9.5 s after activation unless the
    /// revive button stops this first.
    /// </summary>
    private IEnumerator RunAnimations()
    {
        Managers.Audio.StopCurrentSong();
		Managers.Audio.PlayMusic(AudioManager.SCREEN_TYPE.REVIVE_OPTION);

        shellAndPearl.SetActive(true);
        
        reviveLabelText.hidden = false;
		reviveTimerLabelText.hidden = false;
        if (reviveDetailsLabelText != null)
        {
            reviveDetailsLabelText.hidden = false;
        }
        reviveBtn.hidden = false;
        reviveBtnText.hidden = false;
        reviveCostText.hidden = false;
        
        gameOverLogo.hidden = true;	
        		
        // The button pulse runs in parallel with the countdown below; it is stopped by
        // ForceStopAnimations.
        StartCoroutine("RunAnimations2");
		
        reviveTimerLabelText.text = "5";
        Managers.Audio.PlayTimeOutWarningSound();
		yield return new WaitForSeconds(1);

        reviveTimerLabelText.text = "4";
        Managers.Audio.PlayTimeOutWarningSound();
        yield return new WaitForSeconds(1);

        reviveTimerLabelText.text = "3";
        Managers.Audio.PlayTimeOutWarningSound();
        yield return new WaitForSeconds(1);

        reviveTimerLabelText.text = "2";
        Managers.Audio.PlayTimeOutWarningSound();
        yield return new WaitForSeconds(1);

        reviveTimerLabelText.text = "1";
        Managers.Audio.PlayTimeOutWarningSound();
        yield return new WaitForSeconds(1);

        reviveTimerLabelText.text = "0";
        Managers.Audio.PlayTimeOutWarningSound();
        yield return new WaitForSeconds(1);

        Managers.Audio.PlayMusic(AudioManager.SCREEN_TYPE.GAME_OVER);

        if (reviveBtnAnim != null)
        {
            reviveBtnAnim.stop(); 
        }
        reviveBtn.hidden = true;
        reviveBtnText.hidden = true;
        reviveCostText.hidden = true;

        reviveLabelText.hidden = true;
        // A single space clears the number while the text instance itself stays in place.
        reviveTimerLabelText.text = " ";
        
        PlayShellClosingAnim();
        
        //Final Delay
        yield return new WaitForSeconds(2.5f);

        HideShellClosingAnim();
        
        planeFull.SetActive(false);
        planeSmall.SetActive(true);
        gameOverLogo.hidden = false;
        
        // Pulses the logo from its base scale of 0.55 up to 0.7 over 0.5 s and back.
        gameOverLogoAnimation = gameOverLogo.scaleFromTo (0.5f, new Vector3(0.55f,0.55f,0.55f)*Managers.Screen.scaleToResolution, 
                                                          new Vector3(0.7f,0.7f,0.7f)*Managers.Screen.scaleToResolution, 
                                                          Easing.Sinusoidal.easeOut);
        gameOverLogoAnimation.autoreverse = true;
        
        // The revive title stays visible through the shell animation and is hidden only once the
        // game-over logo takes over.
        reviveTitleLogo.hidden = true;
        reviveLabelText.hidden = true;
		reviveTimerLabelText.hidden = true;
        if (reviveDetailsLabelText != null)
        {
            reviveDetailsLabelText.hidden = true;
        }

        yield return new WaitForSeconds(1f);
        displayCountdown = false;
        displayGameOver = true;
        displayButtons = true;
    }

    /// <summary>
    /// Endless pulse of the revive button; each pass stops the previous scale animation before
    /// starting a new 0.75-to-0.55 one, so only one animation drives the button at a time.
    /// </summary>
    private IEnumerator RunAnimations2()
    {
        while (true)
        {
            if (reviveBtnAnim != null)
            {
                reviveBtnAnim.stop();    
            }
            
            reviveBtnAnim = reviveBtn.scaleFromTo(0.5f, new Vector3(0.75f,0.75f,0.75f)*Managers.Screen.scaleToResolution,
                                                  new Vector3(0.55f,0.55f,0.55f)*Managers.Screen.scaleToResolution, 
                                                  Easing.Sinusoidal.easeOut);
            reviveBtnAnim.autoreverse = true;
            yield return new WaitForSeconds(0.95f);        
        }
    }

    /// <summary>
    /// Stops both coroutines by name and resets the shell; the logo animation is stopped separately
    /// in ClearWindow.
    /// </summary>
    public void ForceStopAnimations()
    {
        StopCoroutine("RunAnimations2");
        StopCoroutine("RunAnimations");
        HideShellClosingAnim();

        if (reviveBtnAnim != null)
        {
            reviveBtnAnim.stop();
        }
    }
}
