/*
 * Shows a scrolling credits screen with a play button back to the main menu, and drives the scroll
 * from the mouse through a one-finger touch emulation. OnActivate and OnDeactivate show and hide a
 * panel, build or destroy the toolkit button and texts, and set enabled, which gates Update. Each
 * Update first applies the emulated touch from the previous frame to scrollPosition in
 * DoTouchSimScroll, then advances that touch's phase from the mouse in UpdateTouchSim. OnGUI draws
 * the credits inside a scroll view at scrollPosition, so dragging, coasting and drawing all share
 * that one field and the static iPhoneInput touch.
 */
using UnityEngine;

public class AboutCreditsScreen : GenericScreen {
	
	/// <summary>
	/// Seconds a fling takes to decay to zero; DoTouchSimScroll divides elapsed coasting time by it
	/// to get the lerp factor.
	/// </summary>
	const float inertiaDuration = 1.0f;

	public GUISkin skin;
	private Rect windowRect;
	private Rect modalWindowRect;
	
	//GAME OBJECTS
	private GameObject panel;
	private UIButton playButton;
	private UIButton shopButton;
	
	private UITextInstance playText;
	private UITextInstance shopButtonText;
	private UITextInstance windowTitleLabelText;
	private UITextInstance windowMsgLabelText;
	
	
	private UIScrollableVerticalLayout scrollable;
	
	//DATOS EXTRAS//
	private int selected = -1;
	/// <summary>
	/// Written by DoTouchSimScroll while dragging or coasting, and passed to and taken back from
	/// GUI.BeginScrollView every OnGUI call.
	/// </summary>
	public Vector2 scrollPosition;
	private float scrollVelocity;	//Here to help apply some inertia to the scroll
	/// <summary>
	/// Start time of the current coast, moved 0.02 seconds earlier on each coasting frame so the
	/// decay runs faster than real time alone.
	/// </summary>
	private float timeTouchPhaseEnded; 
	
	private Vector2 pSpeed; //temporal: variable usada para probar la velocidad de scrolleo en PC
	private Vector3 pLastPos;
	/// <summary>
	/// Static so ResetTouch can clear it; it is true only between a detected drag move and the
	/// release or cancel.
	/// </summary>
	private static bool scroll_flag = false;
	
	/// <summary>
	/// Drawn whole as one label, with runs of newlines setting the spacing; the content height in
	/// OnGUI is a fixed number, not measured from this text, so longer text may need that height
	/// raised.
	/// </summary>
	private string credits_str = "Swimmers v1.0.0" +"\n"+"\n"+"\n" + "Developed and Published by" + "\n" + "PELSATIA - interactive software" + "\n" + "\n"+"\n"+"\n" + "This is PELSATIA's first published title!" + "\n" + "\n" + "It took a huge effort" + "\n"+ "\n"+ "to make this project possible." + "\n"+ "\n"+ "We are eternally grateful" + "\n"+ "\n"+ "to our closest friends and families" + "\n"+ "\n"+ "for their love and support." + "\n"+ "\n"+ "\n" + "Furthermore, we would like to acknowledge" + "\n"+ "\n"+ "some special artists who have granted us"+ "\n"+ "\n"+ "permission to use their work" + "\n"+ "\n"+ "through creative commons license (CC3)." + "\n" + "\n" + "\n" + "\n" + "\n" + 

	"\n" + "--- GRAPHICS ---"+"\n"+ "\n"+ "Piranha Character by Nico Varela" + "\n" + "\n" + "\n" + "\n" +
	
	    "--- AUDIO ---"+"\n"+"\n"+"\n"+"Lena Hartwig (Audio Designer)" + "\n" + "\n" + "\n" + "\n" +
	    "- MENU MUSIC -" + "\n" + "\n" + 
	    "“The Woven Dream” by Omar Castell"+ "\n" + "\n" + 
	    "“Atom Hub Toolshed” by Omar Castell" + "\n" + "\n" + 
	    "“Urban legend” by Tobias Rindel Composer" + "\n" + "\n" + 
	    "“Video Game Opening Titles” by AuroraTunes" + "\n" + "\n" + 
	    "“Under Water” by Milo Brandt" + "\n" + "\n" + 
	    "“Assembling the Weapon” by Tobias Rindel Composer" + "\n" + "\n" +
	    "“Arcade” by Ivo Kessler on tunes.example" + "\n" + "\n" + "\n" + 
	
	    "- LEVEL MUSIC -" + "\n" + "\n" + 
	"“The Lair” by QRS Sound Works" + "\n" + "\n" + 
	    "“Underwater” by Kiyomaru " + "\n" + "\n" + 
	    "“Gimra” by QRS Sound Works" + "\n" + "\n" + 
	    "“Earthshapers” by QRS Sound Works" + "\n" + "\n" + 
	    "“Guardians at the gate” by Tobias Rindel Composer" + "\n" + "\n" + 
	    "“To the Racetrack” by Tobias Rindel Composer" + "\n" + "\n" + 
	    "“Maximum Power” by Tobias Rindel Composer" + "\n" + "\n" + 
	    "“First Flight” by Tobias Rindel Composer" + "\n" + "\n" + 
	    "“Underwater Grave” by Rhea Stone" + "\n" + "\n" +  
	    "“Metaphasic shuffle” by Delvix " + "\n" + "\n" + "\n" + 
	
	    "- SFX -" + "\n" + "\n" + 
	    "“Bramsound's Warped SFX + Scapes” by Warpkit"+ "\n" + "\n" + 
	    "“You ready” & “Go” by Sam on Echovale Labs"+ "\n" + "\n" + 
	    "“Large Bubble” by Fizzlekid"+ "\n" + "\n" + 
	    "“Kalimba” by Tamsel"+ "\n" + "\n" + 
	    "“SPF Dolphin” by Soundplayful" + "\n" + "\n" + 
	    "”Bubbles real slow 2” by Bluevarnish" + "\n" + "\n" + 
	    "”Mermaids dancing” by  A Band From Lyon" + "\n" + "\n" + 
	    "“Slow atmosphere 3” by KTV" + "\n" + "\n" + "\n" + 
	
	    "---------------------------" + "\n" + "\n" + "\n" + "\n" + "\n" + "\n" + "\n" + "\n" + "\n" +
	    "SPECIAL THANKS" + "\n"+ "\n"+ "TO ALL OUR FANS" +"\n" +"\n" +"\n";
	
	

	
	
	/// <summary>
	/// Must be paired with OnDeactivate: DrawWindow creates a new button and texts on every call,
	/// and only ClearWindow destroys them.
	/// </summary>
	public override void OnActivate() {
	    enabled = true;
		
		Managers.Camera.DisableUnderwaterCamera();
		
		if (panel == null) {
			// The panel is looked up once and cached, so later activations reuse it.
			panel = transform.FindChild("PANEL_DEFAULT2").gameObject;
		}
		panel.SetActive (true);
		
		DrawWindow();
		
		Managers.Audio.PlayMusic(AudioManager.SCREEN_TYPE.CREDITS);
	}
	
	/// <summary>
	/// Same as OnActivate but leaves the camera and music unchanged.
	/// </summary>
	public void OnReactivate() {
				
		enabled = true;
		if (panel == null) {
			panel = transform.FindChild("PANEL_DEFAULT2").gameObject;
		}
		panel.SetActive(true);
		DrawWindow();
	}
	
	public override void OnDeactivate() {
		panel.SetActive (false);
		ClearWindow();
		enabled = false;
	}
	
	public override void OnUpdate() {
	}
	
	private void AwakeHelper() {
        string skin_path = Managers.Screen.GetSkinPath();
        
        // The skin is loaded by the leaderboard screen's name under the screen manager's skin
        // path; on failure it stays null and only an error is logged.
        skin = Resources.Load(skin_path + "LeaderboardScreen") as GUISkin;
        if (skin == null) {
            Debug.LogError("Unable to load skin!"); return;
        }
	}

	////////////////////
	// DRAW,HANDLERS ///
	private void DrawWindow() 
	{       
		UIText ft = new UIText(Managers.Screen.textToolkit, "action_font", "action_font.png");

		playButton = UIButton.create(Managers.Screen.buttonsToolkit, "play.png", "play_highlighted.png", 0, 0);
		playButton.highlightedTouchOffsets = new UIEdgeOffsets(30);
		playButton.scale = new Vector3(0.75f, 0.75f, 0.75f) * Managers.Screen.scaleToResolution;
		playButton.pixelsFromBottomRight(20, 20);
		playButton.onTouchUp += HandlePlayButton_onTouchUp;
		
        playText = ft.addTextInstance(
								"Play",
								0, 0, 0.2f * Managers.Screen.scaleToResolution, 1,
								Color.white,
								UITextAlignMode.Center, UITextVerticalAlignMode.Middle);
        // The first offset places the text 40 pixels plus the button's height above the bottom
        // edge; the second centers it over the button, e.g. button width 100 and text width 40
        // give 20 + 50 − 20 = 50, so both centers sit 70 pixels from the right.
        playText.pixelsFromBottomRight((int)(playButton.height+20)+20, 20 + (int)(playButton.width*0.5f - playText.width*0.5f));
        
        /*TITLE of WINDOW (TOP LEFT)*/
        windowTitleLabelText = ft.addTextInstance(
								Managers.LocalizationText.Get ("about_credits_window_title"),
								0, 0, 
								0.364f * Managers.Screen.scaleToResolution, 1,
								Color.white,
								UITextAlignMode.Center, UITextVerticalAlignMode.Middle);
        // Moved down from the top by its own height.
        windowTitleLabelText.pixelsFromTop((int)windowTitleLabelText.height, -(int)(Screen.width*0.04f));
        
        
	}
	
	private void ClearWindow()
	{				
		// The handler is removed before destroy so the destroyed button holds no reference to this
		// screen.
		playButton.onTouchUp -= HandlePlayButton_onTouchUp;
		playButton.destroy();
		playText.destroy();
		windowTitleLabelText.destroy();
	}

	private void HandleShopButtononTouchUp (UIButton obj)
	{
		Managers.Screen.EnterShopScreen();
	}

	private void HandlePlayButton_onTouchUp (UIButton obj)
	{
		Managers.Screen.EnterMainMenuScreen();
	}
	
	///////////////////////////////////////////////////////////////////////////////////////////////////////
	//REGION: OnGUI //
	
    void OnGUI() 
	 {
	    GUI.skin = skin;
	
	    Rect rect1 = new Rect(0, 0, 1000, 1000);
        //scollview
        
        Rect scrollFrame = new Rect((Screen.width)*0.1f , (Screen.height) * 0.25f, (Screen.width)*0.82f, (Screen.height)*0.73f);
        // The content starts at a quarter of the screen height and its height is fixed rather than
        // measured; at 1000×600 the frame is 820×438 at (100,150) and the content is 720 wide.
        Rect scrollContent = new Rect(0,(Screen.height) * 0.25f, //Posicion Inicial
		                              (Screen.width)*0.72f,
		                              3503.664f);
        scrollPosition = GUI.BeginScrollView (scrollFrame, scrollPosition, scrollContent, false, true);
        
        GUI.Label(scrollContent, credits_str, "ItemText_Credits");
        
        GUI.EndScrollView();
        
    }
	
	//END REGION: OnGUI //
	///////////////////////////////////////////////////////////////////////////////////////////////////////
	
	//////////////////
	// ScrollHelper //
	
	private bool IsValidScrollInitialMousePosition(float curMousePosX, float curMousePosY) {
		
		// Only the X coordinate is tested. At a 1000-pixel-wide screen: 800 × 0.87 = 696, 800 /
		// 6.1 ≈ 131.15, width ≈ 554.85, min ≈ 141.15, max ≈ 696, and a press must fall strictly
		// inside that band.
		float widthScrollFrame = Screen.width*0.8f*0.87f - Screen.width*0.8f/6.1f - 10; //base 8
		float minPosX = Screen.width*0.8f/6.1f + 10; //base 10
		float maxPosX = minPosX + widthScrollFrame;
		
		if (curMousePosX > minPosX && curMousePosX < maxPosX) {
			return true;
		}
		
		return false;
		
	}
	
	/// <summary>
	/// Puts the shared emulated touch back in the idle state set by Awake, with Canceled phase and
	/// zero touches, so no drag or fling carries over.
	/// </summary>
	public static void ResetTouch() {
		iPhoneInput.touches[0].timeDelta = Time.time;
	    iPhoneInput.touches[0].phase = iPhoneTouchPhase.Canceled;
	    iPhoneInput.touchCount = 0;
		scroll_flag = false;
	}
	
	///////////////////////////////////////////////////////////////////////////////////////////////////////
	
	private void Awake() {
		//TOUCH EMULATOR
		
		iPhoneInput.touches = new iPhoneTouch[1];
        // One emulated touch is kept; every method here reads index 0 only.
        iPhoneInput.touches[0] = new iPhoneTouch();
	    iPhoneInput.touches[0].fingerId = 0;
	    iPhoneInput.touches[0].position = Input.mousePosition;
	    iPhoneInput.touches[0].positionDelta = new Vector2(0, 0);
	    iPhoneInput.touches[0].timeDelta = Time.time;
	    iPhoneInput.touches[0].tapCount = 0;
	    iPhoneInput.touches[0].phase = iPhoneTouchPhase.Canceled;
	
	    iPhoneInput.touchCount = 0;
	    iPhoneInput.multiTouchEnabled = false;
	    iPhoneInput.orientation = iPhoneOrientation.LandscapeLeft;
		
		// The skin is loaded here, before the screen is first activated, so OnGUI has it from the
		// first draw.
		AwakeHelper();
    }
	
	//////////////////////////////
	// UPDATE
	private void Update()
	{
		if (!enabled) {
			return;
		}
		
		// Scrolling runs before the phase update, so it acts on the phase set in the previous
		// frame; an Ended phase is therefore seen here once before UpdateTouchSim turns it into
		// Canceled.
		DoTouchSimScroll();
		UpdateTouchSim();

	}
	
	//UPDATE TOUCH ///
	private void UpdateTouchSim() {
		
		//MUY IMPORTANTE: posición de mouse es meramente procedimental,
		//para manejar el momento de las transiciones de estado en las condiciones
		//involucradas en el switch.
		Vector2 mousePosition = Input.mousePosition;
		
		switch (iPhoneInput.touches[0].phase) {
		// The phases form a cycle: Canceled, Began on a press in the valid band, Stationary or
		// Moved while held, Ended on release, then Canceled again one frame later.
		case iPhoneTouchPhase.Canceled:
			
			//si el mouse fue presionado y la posición es válida (dentro del frame de scroll),
			//y ningún otro dedo esta haciendo scroll, lo setea.
			if (Input.GetMouseButtonDown(0) && IsValidScrollInitialMousePosition(mousePosition.x, mousePosition.y)) {
			
				Debug.Log ("Set Began " + mousePosition.x + " " + mousePosition.y);
            	iPhoneInput.touches[0].fingerId = 0;
            	iPhoneInput.touches[0].position = mousePosition;
                iPhoneInput.touches[0].positionDelta = new Vector2(0, 0);
                iPhoneInput.touches[0].timeDelta = Time.time;
                iPhoneInput.touches[0].tapCount = 0;
                iPhoneInput.touches[0].phase = iPhoneTouchPhase.Began;
                iPhoneInput.touchCount = 1;
			
				scroll_flag = false;
			}
			
			break;
		case iPhoneTouchPhase.Began:
			
			iPhoneInput.touches[0].timeDelta = Time.time;
            iPhoneInput.touches[0].phase = iPhoneTouchPhase.Stationary;
			//a quick click is released in this frame already
			if (Input.GetMouseButtonUp(0)) {
                iPhoneInput.touches[0].phase = iPhoneTouchPhase.Ended;
			}
			break;
		
		case iPhoneTouchPhase.Stationary:
			
			if (iPhoneInput.touches[0].position != mousePosition) {
                //input pos changed so set moved state
                iPhoneInput.touches[0].positionDelta.x = mousePosition.x - iPhoneInput.touches[0].position.x;
                iPhoneInput.touches[0].positionDelta.y = mousePosition.y - iPhoneInput.touches[0].position.y;
                iPhoneInput.touches[0].position = mousePosition;
                iPhoneInput.touches[0].timeDelta = Time.time;
                iPhoneInput.touches[0].phase = iPhoneTouchPhase.Moved;
				scroll_flag = true;
			}
			
			//if mouse button released then ended state
			if (Input.GetMouseButtonUp(0)) {
                iPhoneInput.touches[0].timeDelta = Time.time;
                iPhoneInput.touches[0].phase = iPhoneTouchPhase.Ended;
				scroll_flag = false;
			}
			
			break;
		
		case iPhoneTouchPhase.Moved:
			
			if (iPhoneInput.touches[0].position != mousePosition) {
                //input pos changed so set moved state
				iPhoneInput.touches[0].positionDelta.x = mousePosition.x - iPhoneInput.touches[0].position.x;
                iPhoneInput.touches[0].positionDelta.y = mousePosition.y - iPhoneInput.touches[0].position.y;
                iPhoneInput.touches[0].position = mousePosition;
                iPhoneInput.touches[0].timeDelta = Time.time;
				scroll_flag = true;
            } else {
                //input pos not changed - set stationary state
                iPhoneInput.touches[0].positionDelta = new Vector2(0, 0);
                iPhoneInput.touches[0].timeDelta = Time.time;
                iPhoneInput.touches[0].phase = iPhoneTouchPhase.Stationary;
            }
			
			//if mouse button released then ended state
            if (Input.GetMouseButtonUp(0)) {
                iPhoneInput.touches[0].timeDelta = Time.time;
                iPhoneInput.touches[0].phase = iPhoneTouchPhase.Ended;
				scroll_flag = false;
            }
			
			break;
		
		case iPhoneTouchPhase.Ended:
			
			iPhoneInput.touches[0].timeDelta = Time.time;
            iPhoneInput.touches[0].phase = iPhoneTouchPhase.Canceled;
            // Dropping touchCount to 0 is what lets DoTouchSimScroll start coasting on the
            // following frames.
            iPhoneInput.touchCount = 0;
			scroll_flag = false;
			break;
		
		}
		
		
	}
	
	
	
	
	void DoTouchSimScroll() {
        iPhoneTouch t = iPhoneInput.touches[0];
		
		
		if (t.phase == iPhoneTouchPhase.Began) {
			// A new press stops any coasting, because touchCount is 1 again and the coast branch
			// is skipped.
			scrollVelocity = 0;	//stop the coasting
		} else if(t.phase == iPhoneTouchPhase.Canceled) {
            selected = -1;
        }
		else if (t.phase == iPhoneTouchPhase.Moved) {
			selected = -1;	//deselect
			scrollPosition.y += t.positionDelta.y;	//vertical scroll
		}
		//Fling
		else if (t.phase == iPhoneTouchPhase.Ended) {
			// selected is only ever set to -1 in this class, so this branch runs on every release.
			if (selected <= -1) {	//nothing else to do if the scrollview was fling-scrolled
			
				//Otherwise let's add some inertia to improve the fling
				scrollVelocity = (int)t.positionDelta.y *50; //how velocity is applied
				
				//Acumulate the time so we can average
				timeTouchPhaseEnded = Time.time;
			}
		}
				
		// True only when no emulated touch is down, i.e. from the frame after Ended until the next
		// press.
		if (iPhoneInput.touchCount != 1) {
			
			selected  = -1; //deselect
			
			if (scrollVelocity != 0) {
				timeTouchPhaseEnded -= 0.020f;
				// The factor runs from 0 to 1 over inertiaDuration; with a release delta of 7.6,
				// (int)7.6 × 50 = 350, and at t_d = 0.5 the frame adds 175 × 0.02 = 3.5 to the
				// scroll.
				float t_d = (Time.time - timeTouchPhaseEnded)/inertiaDuration;
				
				float frameVelocity = Mathf.Lerp(scrollVelocity, 0, t_d);
				scrollPosition.y += frameVelocity * 0.020f; //Apply the frame's velocity front and back in time thus the "average"
				
				//Stop the inertia - go into Zen mode (until you click again)
				if (t_d >= 1)
					scrollVelocity = 0;
				
			}
			
			// Mathf.Lerp clamps t_d to 1, so the last frame adds nothing before scrollVelocity is
			// zeroed.
			return;
		}		
	}//ends Do TouchSimScroll
}
