using UnityEngine;
using System.Collections;

/// <summary>
/// Intro screen shown before a level starts: it shows the level label, then "ready" and "go"
/// sprites, a pause button and the player's health, and raises the game-start event when the
/// sequence ends or the player taps.
/// </summary>
public class GameStartScreen : GenericScreen
{
    GameObject panel;
    GameObject titleText;

    UIButton pauseButton;
    UITextInstance levelNameText;
    UISprite readySprite;
    UISprite goSprite;

    /// <summary>
    /// These animation handles are kept only so ClearWindow can stop any that are still running
    /// when the screen is deactivated mid-sequence.
    /// </summary>
    UIAnimation readySpriteAnim;
    UIAnimation goSpriteAnim;
    UIAnimation readySpriteAnim2;
    UIAnimation goSpriteAnim2;
    UIAnimation readySpriteAnim3;
    UIAnimation goSpriteAnim3;
    UIAnimation levelNameTextAnim;
    UIAnimation levelNameTextAnim2;
    UIAnimation levelNameTextAnim3;

    UITextInstance healthIndicatorText;
    UISprite healthIndicatorSprite;

    float enable_delay = 0.1f;

	#region Screen Manager Implementation

    /// <summary>
    /// Init has to run first because it assigns panel, which the null check below reads.
    /// </summary>
    public override void OnActivate()
	{
		Init();

        if (panel != null)
        {
            panel.SetActive(true);
        }

        // Drawing is deferred by enable_delay seconds; a deactivation inside that window cancels
        // it through CancelInvoke.
        Invoke("DelayedEnabling", enable_delay);

        // Paired with PlayerAbilities.OnSuspend in OnDeactivate, so the abilities are active only
        // while this screen is.
        Managers.Game.PlayerAbilities.OnActivate();

        Managers.Audio.PlayMusic(AudioManager.SCREEN_TYPE.GAME_START);
	}

    void DelayedEnabling()
    {
        this.enabled = true;

        DrawWindow();
        // Taps are polled every 0.01 s after 2.3 s, letting the player skip the rest of the intro.
        InvokeRepeating("CheckGameStartAction", 2.3f, 0.01f);
    }

	public override void OnDeactivate()
	{
        // Cancels both the pending DelayedEnabling and the repeating CheckGameStartAction, so
        // neither can run after the screen is gone.
        CancelInvoke();

		if (panel != null)
		{
			panel.SetActive(false);
		}

        ClearWindow();

        Managers.Game.PlayerAbilities.OnSuspend();

        this.enabled = false;      
	}

	public override void OnUpdate()
	{
	}

	#endregion

	void Init()
    {
        // The child named PANEL_START must exist under this transform; if FindChild returns null,
        // reading .gameObject throws.
        panel = transform.FindChild("PANEL_START").gameObject;        
    }
	
    void DrawWindow()
    {
        // PAUSE BUTTON
        pauseButton = UIButton.create(Managers.Screen.buttonsToolkit, "pause.png", "pause_highlighted.png", 0, 0);
        pauseButton.highlightedTouchOffsets = new UIEdgeOffsets(30);
        pauseButton.scale = new Vector3(0.6f, 0.6f, 0.6f) * Managers.Screen.scaleToResolution;
        pauseButton.pixelsFromTopLeft(0, 0);
        pauseButton.onTouchUp += HandlePauseButton_onTouchUp;

        // The stored indices are zero-based, so world index 0 and stage index 2 produce the label
        // followed by "1-3".
        int worldNum = Managers.Settings.LoadCurrentWorldIndex() + 1;
        int levelNum = Managers.Settings.LoadCurrentStageIndex() + 1;
        string levelStr = Managers.LocalizationText.Get("level_label") + " " + worldNum + "-" + levelNum;
        UIText ui_text = new UIText(Managers.Screen.textToolkit, "action_font", "action_font.png");
        levelNameText = ui_text.addTextInstance(levelStr, 0f, 0f, 0.225f * Managers.Screen.scaleToResolution, 1, Color.white, UITextAlignMode.Center,UITextVerticalAlignMode.Middle);
        // At a screen height of 1000 this is a 20 px offset; the sprites below use the opposite
        // sign, so the text and the sprites sit on opposite sides of the centre.
        levelNameText.pixelsFromCenter((int)(Screen.height*0.02f), 0);
        levelNameText.hidden = true;
        readySprite = Managers.Screen.tutorialToolkit.addSprite("start_screen_ready.png", 0, 0, 1);
        readySprite.pixelsFromCenter(-(int)(Screen.height * 0.02f), 0);
        readySprite.hidden = true;
        goSprite = Managers.Screen.tutorialToolkit.addSprite("start_screen_go.png", 0, 0, 1);
        goSprite.pixelsFromCenter(-(int)(Screen.height * 0.02f), 0);
        goSprite.hidden = true;
        // The sprites and text above must exist before this starts, because the coroutine uses
        // them without null checks.
        StartCoroutine(AnimateGameStart());

        healthIndicatorSprite = Managers.Screen.buttonsToolkit.addSprite("heart_lifeUI.png", 0, 0, 1);
        healthIndicatorSprite.scale = new Vector3(0.45f, 0.45f, 0.45f) * Managers.Screen.scaleToResolution;
        healthIndicatorSprite.pixelsFromBottomRight(0, 0);
        // The health value is read once when the window is drawn and is not refreshed by this
        // screen.
        healthIndicatorText = ui_text.addTextInstance(Managers.Game.GetHealthValue().ToString(), 0f, 0f, 0.25f * Managers.Screen.scaleToResolution, 1, Color.white, UITextAlignMode.Center, UITextVerticalAlignMode.Middle);
        // Centres the health number on the heart sprite, shifted up by a quarter of the text
        // height.
        healthIndicatorText.pixelsFromBottomRight((int)(healthIndicatorSprite.height * 0.5f - healthIndicatorText.height * 0.75f), (int)(healthIndicatorSprite.width * 0.5f - healthIndicatorText.width * 0.5f));
    }

    void ClearWindow()
    {
        // Coroutines are stopped first, so AnimateGameStart cannot reach sprites that are
        // destroyed below.
        StopAllCoroutines();
        
        // Every handle is null-checked because deactivation can come before the coroutine has
        // created some or all of the animations.
        if (readySpriteAnim != null)
            readySpriteAnim.stop();

        if (goSpriteAnim != null)
            goSpriteAnim.stop();

        if (readySpriteAnim2 != null)
            readySpriteAnim2.stop();

        if (goSpriteAnim2 != null)
            goSpriteAnim2.stop();

        if (readySpriteAnim3 != null)
            readySpriteAnim3.stop();

        if (goSpriteAnim3 != null)
            goSpriteAnim3.stop();

        if (readySprite != null)
            readySprite.destroy();

        if (goSprite != null)
            goSprite.destroy();

        if (pauseButton != null)
        {
            // The handler is detached before destroy, so a later touch-up cannot call
            // HandlePauseButton_onTouchUp on a cleared screen.
            pauseButton.onTouchUp -= HandlePauseButton_onTouchUp;
            pauseButton.destroy();
        }

        if (levelNameTextAnim != null)
            levelNameTextAnim.stop();

        if (levelNameTextAnim2 != null)
            levelNameTextAnim2.stop();
        
        if (levelNameTextAnim3 != null)
            levelNameTextAnim3.stop();
        
        if(levelNameText != null)
            levelNameText.destroy();

        if (healthIndicatorText != null)
            healthIndicatorText.destroy();

        if (healthIndicatorSprite != null)
            healthIndicatorSprite.destroy();
    }

    /// <summary>
    /// Timeline from the start: the label fades in from 0 s, then scales, rises and fades out from
    /// 0.85 s; "ready" appears at 1.25 s and "go" at 2.25 s.
    /// </summary>
    IEnumerator AnimateGameStart()
    {
        levelNameText.hidden = false;
        
        // The first fade runs 1.4 s but is stopped after 0.85 s, so the text only partly fades in
        // before the scale, rise and fade-out begin.
        levelNameTextAnim3 = levelNameText.alphaFromTo(1.4f, 0.0f, 1.0f, Easing.Sinusoidal.easeOut);
        yield return new WaitForSeconds(0.85f);
        levelNameTextAnim3.stop();
        levelNameTextAnim = levelNameText.scaleFromTo(1.15f, new Vector3 (0.75f,0.75f,0.75f) * Managers.Screen.scaleToResolution, new Vector3 (0.85f,0.85f,0.85f) * Managers.Screen.scaleToResolution, Easing.Sinusoidal.easeOut);
        // With autoreverse the label grows from 0.75 to 0.85 of the resolution scale and then
        // shrinks back.
        levelNameTextAnim.autoreverse = true;
        // Only y changes, moving to a tenth of the screen height, for example 100 px on a 1000 px
        // screen, over 2.45 s.
        levelNameTextAnim2 = levelNameText.positionFromTo(2.45f, new Vector3 (levelNameText.xPos, levelNameText.yPos,0f), new Vector3 (levelNameText.xPos, Screen.height * 0.1f, 0f), Easing.Sinusoidal.easeOut);
        levelNameTextAnim3 = levelNameText.alphaFromTo(1.15f, 1.0f, 0.0f, Easing.Sinusoidal.easeOut);
        yield return new WaitForSeconds(0.4f);
        readySprite.hidden = false;
        // Each sprite shrinks over 0.45 s but takes 1.15 s to fade, so it stays visible at its
        // smaller size for a while.
        readySpriteAnim = readySprite.scaleFromTo(0.45f, new Vector3 (0.75f,0.75f,0.75f) * Managers.Screen.scaleToResolution, new Vector3 (0.55f,0.55f,0.55f) * Managers.Screen.scaleToResolution, Easing.Sinusoidal.easeOut);
        readySpriteAnim3 = readySprite.alphaFromTo(1.15f, 1.0f, 0.0f, Easing.Sinusoidal.easeOut);
        Managers.Audio.PlayReadySound();
        yield return new WaitForSeconds(1.0f);
        goSprite.hidden = false;
        goSpriteAnim = goSprite.scaleFromTo(0.45f, new Vector3 (0.75f,0.75f,0.75f) * Managers.Screen.scaleToResolution, new Vector3 (0.55f,0.55f,0.55f) * Managers.Screen.scaleToResolution, Easing.Sinusoidal.easeOut);
        goSpriteAnim3 = goSprite.alphaFromTo(1.15f, 1.0f, 0.0f, Easing.Sinusoidal.easeOut);
        Managers.Audio.PlayStartSound();
        yield return new WaitForSeconds(1.45f);
        // Fires about 3.7 s after the coroutine starts; a tap may already have fired it, so
        // GameStart can arrive twice.
        GameEventManager.TriggerGameStart();
    }

    /// <summary>
    /// Polled through InvokeRepeating instead of OnUpdate, so it only runs after the delay set in
    /// DelayedEnabling.
    /// </summary>
    void CheckGameStartAction()
    {
        // GetMouseButtonDown is true only on the frame of the press, while touchCount stays above
        // zero for as long as a finger is down, so a held touch passes the check on every poll.
        if (Input.GetMouseButtonDown(0) || Input.touchCount > 0)
        {            
            // Only mousePosition is checked, so touch input depends on Unity mirroring the touch
            // into the mouse position; the top 15% of the screen holds the pause button.
            if (Input.mousePosition.y < Screen.height - Screen.height * 0.15f)
            {
                GameEventManager.TriggerGameStart();
            }
        }
    }

    /// <summary>
    /// Both pause actions run on touch-up, after the player lifts a finger or releases the button.
    /// </summary>
    void HandlePauseButton_onTouchUp(UIButton obj)
    {
        Managers.Audio.PlayPauseSound();
        GameEventManager.TriggerGamePause();
    }
}
