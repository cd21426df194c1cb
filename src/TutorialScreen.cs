/*
 * Shows in-game tutorial overlays. DisplayTutorial maps an index to a builder that creates two
 * localized text labels and either a looping frame animation or a single centered icon. It then
 * pauses game time, enables this component and turns on the camera vignette. While the screen is
 * locked, Update waits for a fresh tap below the top 15% of the screen; that tap runs
 * ForceCloseTutorial, which destroys the labels and sprites, removes the vignette and disables the
 * component, and then time restarts. Because time is paused, Update advances the animation by
 * hand.
 */
using System;
using UnityEngine;


public class TutorialScreen : MonoBehaviour
{
	/// <summary>
	/// Set only by the animated tutorials (indices 0 to 2) and set back to null on close.
	/// </summary>
	UISprite animatedSprite;
	/// <summary>
	/// Animation attached to animatedSprite; Update steps it one frame at a time while it plays.
	/// </summary>
	private UISpriteAnimation anim;
	/// <summary>
	/// True from DisplayTutorial until ForceCloseTutorial; Update does nothing while it is false.
	/// </summary>
	private bool lockedScreen_flag;
	private UITextInstance labelText1;
	private UITextInstance labelText2;
	/// <summary>
	/// Holds the single icon of an icon tutorial; on close each element is destroyed and the array
	/// is cleared.
	/// </summary>
	private UISprite[] used_sprites;
    /// <summary>
    /// Set when the press that opened the tutorial began in that same frame, so that press cannot
    /// also close it.
    /// </summary>
    private bool touch_status_on_entry;
    /// <summary>
    /// Seconds gathered toward the next manual animation step; reset to zero after each step.
    /// </summary>
    private float myTimer;

	/// <summary>
	/// Layouts that DisplayTextMsg uses to place its second label: centered, or anchored near the
	/// bottom right or bottom left.
	/// </summary>
	public enum TutorialMsgType
	{
		AllCentered,
		TopCentered_BottomRight,
		TopCentered_BottomLeft,
		TopCentered_BottomLeft_Multiline,
	}
	public void DisplayTutorial(int index)
    {
        // GetMouseButtonDown is true only in the frame a press begins, so this records whether the
        // opening tap is still that fresh press.
        touch_status_on_entry = Input.GetMouseButtonDown(0);
        Managers.Audio.PlayCoolBtnSound();
		// Index n runs DisplayAnim(n+1); for example, 4 shows the goal icon through DisplayAnim5.
		// An index with no case shows nothing, but the steps below still pause time and lock the
		// screen.
		switch(index)
		{
		case 0: DisplayAnim1(); 	break;
		case 1: DisplayAnim2(); 	break;
		case 2: DisplayAnim3(); 	break;
		case 3: DisplayAnim4(); 	break;
		case 4: DisplayAnim5(); 	break;
		case 5: DisplayAnim6(); 	break;
		case 6: DisplayAnim7(); 	break;
		case 7: DisplayAnim8(); 	break;
		case 8: DisplayAnim9(); 	break;
		case 9: DisplayAnim10(); 	break;
		case 10: DisplayAnim11(); 	break;
		case 11: DisplayAnim12(); 	break;
		case 13: DisplayAnim14(); 	break;
		case 14: DisplayAnim15(); 	break;
		case 15: DisplayAnim16(); 	break;
		case 16: DisplayAnim17(); 	break;
		default: break;
		}
		// Time is paused after the builders run; the frame animation keeps moving only because
		// Update steps it by hand.
		Managers.Time.StopTime();
		this.lockedScreen_flag = true;
        // Enabling the component lets Update run, so it can step the animation and wait for the
        // closing tap; ForceCloseTutorial disables it again.
        this.enabled = true;

        // The vignette stays on until ForceCloseTutorial turns it off.
        Managers.Camera.mainCamGameObj.GetComponent<Vignetting>().enabled = true;
    }

	/// <summary>
	/// Creates both labels at the origin and then moves them. msg1 always sits a quarter of the
	/// screen height from the top, while type decides where msg2 goes. Both use the same text type,
	/// at size 0.25 times the resolution scale.
	/// </summary>
	public void DisplayTextMsg(string msg1, string msg2, TutorialScreen.TutorialMsgType type)
	{
		labelText1 = Managers.Screen.textType1.addTextInstance (msg1, 0, 0, 0.25f * Managers.Screen.scaleToResolution, 1, Color.white, UITextAlignMode.Center, UITextVerticalAlignMode.Middle);
		float xpos;

		// Only TopCentered_BottomLeft moves the top label right, by 40% of the width (768 px on a
		// 1920-wide screen); the multiline variant keeps 0.
		if (type == TutorialMsgType.TopCentered_BottomLeft) {
			xpos = Screen.width * 0.40f;
		} else {
			xpos = 0;
		}
		float ypos = Screen.height * 0.25f;

		// On a 1080-high screen ypos is 270, truncated to int before positioning.
		labelText1.pixelsFromTop ((int)ypos, (int)xpos);

		// Turns two-character backslash-n sequences, as a one-line localization entry holds them,
		// into real line breaks.
		msg2 = msg2.Replace ("\\n", "\n");

		labelText2 = Managers.Screen.textType1.addTextInstance (string.Empty + msg2, 0, 0, 0.25f * Managers.Screen.scaleToResolution, 1, Color.white, UITextAlignMode.Center,  UITextVerticalAlignMode.Middle);
		
		float x, y;
		// The bottom offset is based on height and the side offset on width plus height; on
		// 1920x1080 these come to about 75.6 and 322 pixels.
		float bottom_border_offset = Screen.height * 0.07f;
		float side_border_offset = Screen.width * 0.14f + Screen.height * 0.05f;
        
		// Each bottom layout lifts the second label by its own height above the 7% border. For
		// example, a 100-pixel-tall label on a 1080-high screen gets 75.6 + 100 = 175.6, truncated
		// to 175.
		switch (type){
		case TutorialMsgType.AllCentered:
			x = (Screen.width - labelText1.width) * 0.5f;
			// The second label is offset from the center by a quarter of the screen height, 270 px
			// on a 1080-high screen.
			labelText2.pixelsFromCenter ((int)(Screen.height * 0.25f), 0);
			break;
		case TutorialMsgType.TopCentered_BottomRight:
			x = (Screen.width - labelText1.width) * 0.5f;
			y = bottom_border_offset + labelText2.height;
			// The y offset and the side border are measured from the bottom-right corner.
			labelText2.pixelsFromBottomRight ((int)y, (int)side_border_offset);
			break;
		case TutorialMsgType.TopCentered_BottomLeft:
			x = (Screen.width * 0.40f + Screen.width - labelText1.width) * 0.7f;
			y = bottom_border_offset + labelText2.height;
			// Same offsets as the bottom-right case, but measured from the bottom-left corner.
			labelText2.pixelsFromBottomLeft ((int)y, (int)side_border_offset);
			break;
		case TutorialMsgType.TopCentered_BottomLeft_Multiline:
			x = (Screen.width * 0.40f + Screen.width - labelText1.width) * 0.7f;
			// The second label is placed just as in the BottomLeft case; the two types differ only
			// in the top label's x offset chosen earlier.
			y = bottom_border_offset + labelText2.height * 1.0f;
			labelText2.pixelsFromBottomLeft ((int)y, (int)side_border_offset);
			break;
		}
	}
	

	/// <summary>
	/// A single space as msg1 leaves the top label blank; both localized lines go into the second
	/// label, joined by a newline.
	/// </summary>
	private void DisplayAnim1 ()
	{
		DisplayTextMsg (" ", Managers.LocalizationText.Get("tutorial_msg1_1") + "\n" +
						Managers.LocalizationText.Get("tutorial_msg1_2"), TutorialMsgType.AllCentered);

		// The sprite starts on frame 0, so it is visible before the first step.
		animatedSprite = Managers.Screen.tutorialToolkit.addSprite ("tutorial animation0.png", 0, 0, 1);
		// Each name is one 0.15 s frame, and a repeated name holds that image. The eight copies of
		// frame 2 last 1.2 s, and the whole 12-frame cycle lasts 1.8 s. The 0.15 matches the
		// threshold Update uses to step the animation.
		anim = animatedSprite.addSpriteAnimation ("anim", 0.15f, new string[] {
						"tutorial animation0.png",
						"tutorial animation1.png",
						"tutorial animation2.png",
						"tutorial animation2.png",
						"tutorial animation2.png",
						"tutorial animation2.png",
						"tutorial animation2.png",
						"tutorial animation2.png",
						"tutorial animation2.png",
						"tutorial animation2.png",
						"tutorial animation - release.png",
						"tutorial animation - release.png"
						
                    });
		// Both offsets are 0, so the sprite sits exactly on the right-edge anchor.
		animatedSprite.pixelsFromRight (Screen.height * 0, Screen.width * 0);
		animatedSprite.scale = new Vector3(1.2f, 1.2f, 1.2f) * Managers.Screen.scaleToResolution;
		anim.loopReverse = false;
		// Starts the mode that Update checks through playWithoutTimescale_flag, so the animation
		// advances even while time is stopped.
		animatedSprite.playSpriteAnimationWithoutTimescale ("anim", -1);			
	}


	/// <summary>
	/// Same setup as DisplayAnim1, but with the bottom-left layout and a longer sequence.
	/// </summary>
	private void DisplayAnim2 ()
	{
        DisplayTextMsg (" ", Managers.LocalizationText.Get("tutorial_msg2_1") + "\n" +
                        Managers.LocalizationText.Get("tutorial_msg2_2"), TutorialMsgType.TopCentered_BottomLeft);

		animatedSprite = Managers.Screen.tutorialToolkit.addSprite ("tutorial animation0.png", 0, 0, 1);
		// 20 frames at 0.15 s give a 3.0 s cycle; frame numbers 10 to 13 and 15 are not in the
		// list.
		anim = animatedSprite.addSpriteAnimation ("anim", 0.15f, new string[] {
						"tutorial animation0.png",
						"tutorial animation1.png",
						"tutorial animation2.png",
						"tutorial animation3.png",
						"tutorial animation4.png",
						"tutorial animation5.png",
						"tutorial animation6.png",
						"tutorial animation7.png",
						"tutorial animation8.png",
						"tutorial animation9.png",
						"tutorial animation14.png",
						"tutorial animation16.png",
						"tutorial animation17.png",
						"tutorial animation18.png",
						"tutorial animation19.png",
						"tutorial animation20.png",
						"tutorial animation21.png",						
						"tutorial animation - release.png",
						"tutorial animation - release.png",
						"tutorial animation - release.png"
						
                    });
		animatedSprite.pixelsFromRight (Screen.height * 0, Screen.width * 0);
		animatedSprite.scale = new Vector3(1.2f, 1.2f, 1.2f) * Managers.Screen.scaleToResolution;
		anim.loopReverse = false;
		animatedSprite.playSpriteAnimationWithoutTimescale ("anim", -1);
	}
	

	private void DisplayAnim3 ()
	{
        	DisplayTextMsg (" ", Managers.LocalizationText.Get("tutorial_msg3_1") + "\n" +
							Managers.LocalizationText.Get("tutorial_msg3_2"), TutorialMsgType.TopCentered_BottomLeft);

		animatedSprite = Managers.Screen.tutorialToolkit.addSprite ("tutorial animation0.png", 0, 0, 1);
		// 37 frames, about 5.55 s per cycle: frames 0 to 26, then frames 7 to 23 again (both
		// passes skip 10 to 13 and 15), then the release frames.
		anim = animatedSprite.addSpriteAnimation ("anim", 0.15f, new string[] {
						"tutorial animation0.png",
						"tutorial animation1.png",
						"tutorial animation2.png",
						"tutorial animation3.png",
						"tutorial animation4.png",
						"tutorial animation5.png",
						"tutorial animation6.png",
						"tutorial animation7.png",
						"tutorial animation8.png",
						"tutorial animation9.png",
						"tutorial animation14.png",
						"tutorial animation16.png",
						"tutorial animation17.png",
						"tutorial animation18.png",
						"tutorial animation19.png",
						"tutorial animation20.png",
						"tutorial animation21.png",
						"tutorial animation22.png",
						"tutorial animation23.png",
						"tutorial animation24.png",
						"tutorial animation25.png",
						"tutorial animation26.png",
						"tutorial animation7.png",
						"tutorial animation8.png",
						"tutorial animation9.png",
						"tutorial animation14.png",
						"tutorial animation16.png",
						"tutorial animation17.png",
						"tutorial animation18.png",
						"tutorial animation19.png",
						"tutorial animation20.png",
						"tutorial animation21.png",
						"tutorial animation22.png",
						"tutorial animation23.png",
						"tutorial animation - release.png",
						"tutorial animation - release.png",
						"tutorial animation - release.png"
						
                    });
		animatedSprite.pixelsFromRight (Screen.height * 0, Screen.width * 0);
		animatedSprite.scale = new Vector3(1.2f, 1.2f, 1.2f) * Managers.Screen.scaleToResolution;
		anim.loopReverse = false;
		animatedSprite.playSpriteAnimationWithoutTimescale ("anim", -1);
	}
	

	/// <summary>
	/// Like each icon tutorial, this puts one sprite in used_sprites at the screen center;
	/// ForceCloseTutorial destroys it.
	/// </summary>
	private void DisplayAnim4 ()
	{
        DisplayTextMsg (Managers.LocalizationText.Get("tutorial_msg4_1"), Managers.LocalizationText.Get("tutorial_msg4_2"), TutorialMsgType.AllCentered);

		used_sprites = new UISprite[1];
		used_sprites[0] = Managers.Screen.tutorialToolkit.addSprite ("coin.png", 0, 0, 1);
		used_sprites[0].pixelsFromCenter (Screen.height * 0, Screen.width * 0);
		// This scale is a fixed 1, not multiplied by scaleToResolution as in most other icon
		// tutorials.
		used_sprites[0].scale = new Vector3(1, 1, 1);
	}
	

	private void DisplayAnim5 ()
	{
        DisplayTextMsg (Managers.LocalizationText.Get("tutorial_msg5_1"), Managers.LocalizationText.Get("tutorial_msg5_2"), TutorialMsgType.AllCentered);

		used_sprites = new UISprite[1];
		used_sprites[0] = Managers.Screen.tutorialToolkit.addSprite ("goal.png", 0, 0, 1);
		used_sprites[0].pixelsFromCenter (Screen.height * 0, Screen.width * 0);
		used_sprites[0].scale = new Vector3(1, 1, 1) * Managers.Screen.scaleToResolution;
	}
	
	
	private void DisplayAnim6 ()
	{
        DisplayTextMsg (Managers.LocalizationText.Get("tutorial_msg6_1"), Managers.LocalizationText.Get("tutorial_msg6_2"), TutorialMsgType.AllCentered);

		used_sprites = new UISprite[1];
		used_sprites[0] = Managers.Screen.tutorialToolkit.addSprite ("mine.png", 0, 0, 1);
		// No scale is set here, so the sprite keeps the scale it was created with.
		used_sprites[0].pixelsFromCenter (Screen.height * 0, Screen.width * 0);	
	}
	
	
	private void DisplayAnim7 ()
	{
        DisplayTextMsg (Managers.LocalizationText.Get("tutorial_msg7_1"), Managers.LocalizationText.Get("tutorial_msg7_2"), TutorialMsgType.AllCentered);

		used_sprites = new UISprite[1];
		used_sprites[0] = Managers.Screen.tutorialToolkit.addSprite ("warning_red.png", 0, 0, 1);
		used_sprites[0].pixelsFromCenter (Screen.height * 0, Screen.width * 0);
		used_sprites[0].scale = new Vector3(1, 1, 1) * Managers.Screen.scaleToResolution;
	}
	

	private void DisplayAnim8 ()
	{
        DisplayTextMsg (Managers.LocalizationText.Get("tutorial_msg8_1"), Managers.LocalizationText.Get("tutorial_msg8_2"), TutorialMsgType.AllCentered);

		used_sprites = new UISprite[1];
		used_sprites[0] = Managers.Screen.tutorialToolkit.addSprite ("checkpoint.png", 0, 0, 1);
		used_sprites[0].pixelsFromCenter (Screen.height * 0, Screen.width * 0);
		used_sprites[0].scale = new Vector3(1, 1, 1) * Managers.Screen.scaleToResolution;
	}
	
	
	private void DisplayAnim9 ()
	{
        DisplayTextMsg (Managers.LocalizationText.Get("tutorial_msg9_1"), Managers.LocalizationText.Get("tutorial_msg9_2"), TutorialMsgType.AllCentered);

		used_sprites = new UISprite[1];
		used_sprites[0] = Managers.Screen.tutorialToolkit.addSprite ("checkpoint2.png", 0, 0, 1);
		used_sprites[0].pixelsFromCenter (Screen.height * 0, Screen.width * 0);
		used_sprites[0].scale = new Vector3(1, 1, 1) * Managers.Screen.scaleToResolution;
	}
	

	private void DisplayAnim10 ()
	{
        DisplayTextMsg (Managers.LocalizationText.Get("tutorial_msg10_1"), Managers.LocalizationText.Get("tutorial_msg10_2"), TutorialMsgType.AllCentered);

		used_sprites = new UISprite[1];
		used_sprites[0] = Managers.Screen.tutorialToolkit.addSprite ("magnet.png", 0, 0, 1);
		used_sprites[0].pixelsFromCenter (Screen.height * 0, Screen.width * 0);
		used_sprites[0].scale = new Vector3(1, 1, 1) * Managers.Screen.scaleToResolution;
	}
	
	private void DisplayAnim11 ()
	{
        DisplayTextMsg (Managers.LocalizationText.Get("tutorial_msg11_1"), Managers.LocalizationText.Get("tutorial_msg11_2"), TutorialMsgType.AllCentered);

		used_sprites = new UISprite[1];
		used_sprites[0] = Managers.Screen.tutorialToolkit.addSprite ("shield.png", 0, 0, 1);
		used_sprites[0].pixelsFromCenter (Screen.height * 0, Screen.width * 0);
		used_sprites[0].scale = new Vector3(1, 1, 1) * Managers.Screen.scaleToResolution;
	}
	

	/// <summary>
	/// Text only: no sprite is created, so closing destroys only the two labels.
	/// </summary>
	private void DisplayAnim12 ()
	{
        DisplayTextMsg (" ", Managers.LocalizationText.Get("tutorial_msg12_1") + "\n" +
                            Managers.LocalizationText.Get("tutorial_msg12_2"), TutorialMsgType.AllCentered);
	}

	private void DisplayAnim14 ()
	{
		DisplayTextMsg (Managers.LocalizationText.Get("tutorial_msg14_1"), Managers.LocalizationText.Get("tutorial_msg14_2"), TutorialMsgType.AllCentered);
		used_sprites = new UISprite[1];
		used_sprites[0] = Managers.Screen.tutorialToolkit.addSprite ("booster.png", 0, 0, 1);
		used_sprites[0].pixelsFromCenter (Screen.height * 0, Screen.width * 0);
		used_sprites[0].scale = new Vector3(1, 1, 1) * Managers.Screen.scaleToResolution;
	}
	
	private void DisplayAnim15 ()
	{
		DisplayTextMsg (Managers.LocalizationText.Get("tutorial_msg15_1"), Managers.LocalizationText.Get("tutorial_msg15_2"), TutorialMsgType.AllCentered);
		used_sprites = new UISprite[1];
		used_sprites[0] = Managers.Screen.tutorialToolkit.addSprite ("health_item.png", 0, 0, 1);
		used_sprites[0].pixelsFromCenter (Screen.height * 0, Screen.width * 0);

		used_sprites[0].scale = new Vector3(1, 1, 1) * Managers.Screen.scaleToResolution;
	}
	
	private void DisplayAnim16 ()
	{
		DisplayTextMsg (Managers.LocalizationText.Get("tutorial_msg16_1"), Managers.LocalizationText.Get("tutorial_msg16_2"), TutorialMsgType.AllCentered);
		used_sprites = new UISprite[1];
		used_sprites[0] = Managers.Screen.tutorialToolkit.addSprite ("multiplier.png", 0, 0, 1);
		used_sprites[0].pixelsFromCenter (Screen.height * 0, Screen.width * 0);
		used_sprites[0].scale = new Vector3(1, 1, 1) * Managers.Screen.scaleToResolution;
	}
	
	private void DisplayAnim17 ()
	{
		DisplayTextMsg (Managers.LocalizationText.Get("tutorial_msg17_1"), Managers.LocalizationText.Get("tutorial_msg17_2"), TutorialMsgType.AllCentered);
		used_sprites = new UISprite[1];
		used_sprites[0] = Managers.Screen.tutorialToolkit.addSprite ("randomizer.png", 0, 0, 1);
		used_sprites[0].pixelsFromCenter (Screen.height * 0, Screen.width * 0);
		used_sprites[0].scale = new Vector3(1, 1, 1) * Managers.Screen.scaleToResolution;
	}

    /// <summary>
    /// Undoes what DisplayTutorial built but does not restart time; CheckGameStartAction calls
    /// StartTime itself right after this.
    /// </summary>
    public void ForceCloseTutorial()
    {
        Managers.Camera.mainCamGameObj.GetComponent<Vignetting>().enabled = false;

		
		//Basic texts
		if (this.labelText1 != null) {
			this.labelText1.destroy();
		}

		if (this.labelText2 != null) {
			this.labelText2.destroy();
		}

		//Animated image tutorials
		if(this.animatedSprite != null) {
			// The animation is stopped before its sprite is destroyed. Nulling the sprite
			// reference makes Update's null check skip stepping.
			if(this.anim != null) {
				this.anim.stop();
			}
			this.animatedSprite.destroy();
			this.animatedSprite = null;
		}

		//Single images
		if(this.used_sprites != null) {
			// Each icon sprite is destroyed; the array is dropped below whether or not it existed.
			foreach(UISprite k in this.used_sprites) {
				k.destroy();
			}
		}
		this.used_sprites = null;

		// Clearing the lock and disabling the component stop Update from polling taps or stepping
		// animations.
		this.lockedScreen_flag = false;
        // Reset so that the next DisplayTutorial starts from the press it captures itself.
        this.touch_status_on_entry = false;
        this.enabled = false;
    }

    /// <summary>
    /// Runs only while the component is enabled, which is between DisplayTutorial and
    /// ForceCloseTutorial.
    /// </summary>
    private void Update()
    {
        if (lockedScreen_flag)
        {
            // The tap check runs first; if it closes the tutorial, animatedSprite is already null
            // and stepping is skipped this frame.
            CheckGameStartAction();
            if (this.animatedSprite != null && this.anim != null && this.anim.playWithoutTimescale_flag && this.anim.isPlaying)
            {
                // With timeScale at 0, Unity's deltaTime is 0 and the animation would freeze, so
                // the branch below adds a fixed amount instead.
                if (Time.timeScale > 0)
                {
                    myTimer += Time.deltaTime;
                }
                else
                {
                    myTimer += 0.025f; //Use this fixed value to be aligned with timer at Time.timeScale = 1
                }
                
                // At 0.025 per update, six updates sum to about 0.15, so float rounding decides
                // whether six or seven pass before the step; the threshold equals the 0.15 frame
                // time given to addSpriteAnimation.
                if (myTimer > 0.15f)
                {
                    this.anim.playWithoutTimescale_Step();
                    myTimer = 0;
                }
            }
        }
    }

	
	/// <summary>
	/// Closes the tutorial on a new press and resumes time. If the opening press was captured, the
	/// first frame without a fresh press clears that flag, and only a later fresh press counts.
	/// </summary>
	private void CheckGameStartAction()
	{
        if (this.touch_status_on_entry && !Input.GetMouseButtonDown(0))
        {
            this.touch_status_on_entry = false;
        }
        else if (!this.touch_status_on_entry &&  Input.GetMouseButtonDown(0))
		{
			// Unity's mousePosition y grows upward from the bottom, so only presses below the top
			// 15% close the tutorial; on a 1080-high screen that means y under 918.
			if (Input.mousePosition.y < Screen.height - Screen.height * 0.15f)
			{
                ForceCloseTutorial();
				Managers.Time.StartTime();
			}
		}
	}	
}
