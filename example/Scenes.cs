// Host program: the game's five scenes in build order, each built with only the objects, names, tags, components
// and inspector values that the scripts look up (see ../shared/inventory.md).
using UnityEngine;

static class HostScenes
{
	public static void Register()
	{
		Host.RegisterScene("00_Splash", BuildSplash);
		Host.RegisterScene("01_RunnerBootstrapper", BuildBootstrapper);
		Host.RegisterScene("MainMenu", BuildMainMenu);
		Host.RegisterScene("EmptyScene", null);      // the level is spawned from JSON by GameManager
		Host.RegisterScene("CreditsScene", null);    // the credits screen lives on the persistent GUI object
	}

	static void BuildSplash()
	{
		GameObject splash = new GameObject("Splash");
		splash.SetActive(false);
		splash.AddComponent<LoadBootstrapper>().screenTexture = new Texture2D(2, 2);
		splash.SetActive(true);
	}

	// The Managers object and everything under it persist (Managers.Awake calls DontDestroyOnLoad). The tree is built
	// inactive and then activated, so that, as in a scene load, every object exists before the first Awake runs.
	static void BuildBootstrapper()
	{
		GameObject managers = new GameObject("Managers");
		managers.SetActive(false);
		managers.AddComponent<Managers>();                 // its RequireComponents add the other managers
		managers.GetComponent<LevelManager>().fadeTextures = new Texture[] { new Texture2D(2, 2) };
		GameObject touchControl = Host.NewPrefab("TouchControl");   // the steering controller ControlsManager instantiates
		touchControl.AddComponent<TouchControl>();
		managers.GetComponent<ControlsManager>().touchControlPrefab = touchControl;
		managers.AddComponent<AdsScreenManager>();
		managers.AddComponent<TapjoyManager>();
		managers.AddComponent<LeaderboardManager>();
		managers.AddComponent<InAppsManager>();
		managers.AddComponent<IAPTest>();
		Child(managers, "PlayerAbilities");

		GameObject camera = Child(managers, "Main Camera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		camera.AddComponent<GameCamera>().enabled = false;     // CameraManager turns these on for the game
		camera.AddComponent<Underwater>().enabled = false;
		camera.AddComponent<Vignetting>().enabled = false;     // TutorialScreen turns it on
		Child(camera, "AUDIO");

		GameObject gui = Child(camera, "GUI");
		BuildGui(gui);

		managers.SetActive(true);

		// GoalScreen's skin is an inspector value; it is the skin of the current screen size.
		gui.GetComponent<GoalScreen>().mySkin = Resources.Load(Managers.Screen.GetSkinPath() + "GoalScreen") as GUISkin;
	}

	static void BuildGui(GameObject gui)
	{
		// The toolkits are found by tag; the buttons toolkit comes first, so it is the default toolkit.
		foreach (string tag in new[] { "ButtonsToolkit", "TextToolkit", "TutorialToolkit" })
		{
			GameObject toolkit = Child(gui, "UIToolkit " + tag);
			toolkit.tag = tag;
			toolkit.AddComponent<UIToolkit>();
		}

		// Menu screens, then GameScreenManager (its RequireComponents add the in-game screens), then the tutorial overlay.
		gui.AddComponent<MainMenuScreen>();
		gui.AddComponent<SettingsScreen>();
		gui.AddComponent<AchievementsScreen>();
		gui.AddComponent<LeaderboardScreen>();
		gui.AddComponent<InGameShopScreen>();
		gui.AddComponent<CharacterSelectionScreen>();
		gui.AddComponent<StageSelectionScreen>();
		gui.AddComponent<AboutCreditsScreen>();
		gui.AddComponent<OutOfCoinsScreen>();
		gui.AddComponent<GameScreenManager>();
		gui.AddComponent<TutorialScreen>();
		// Every screen waits disabled until it is activated: several draw with OnGUI, and ConfigScreen's guard
		// (PauseScreen toggles it) needs it off.
		foreach (MonoBehaviour screen in gui.GetComponents<MonoBehaviour>())
			if (!(screen is UIToolkit)) screen.enabled = false;

		GameObject menuCamera = Child(gui, "CAMERA_MENU");
		menuCamera.tag = "CAMERA_MENU";
		Child(menuCamera, "PANEL_MENU").SetActive(false);

		Child(gui, "PANEL_DEFAULT").SetActive(false);
		Child(gui, "PANEL_DEFAULT2").SetActive(false);
		Child(gui, "PANEL_START").SetActive(false);

		GameObject pause = Child(gui, "PANEL_PAUSE");
		Child(pause, "TTF GAME PAUSED");
		pause.SetActive(false);

		GameObject goal = Child(gui, "PANEL_GOAL");
		AddClips(goal.AddComponent<Animation>(), "PanelGoal_NewRecordAnim");
		Child(Child(goal, "NewRecordStamp"), "New Text").AddComponent<TextMesh>();
		GameObject stars = Child(goal, "stars");
		Child(stars, "star1");
		Child(stars, "star2");
		Child(stars, "star3");
		Child(goal, "stars_bg");
		AddClips(Child(goal, "ShellAndPearlAnimated").AddComponent<Animation>(), "shellAndPearl_open");
		goal.SetActive(false);

		GameObject failed = Child(gui, "PANEL_FAILED");
		AddClips(Child(failed, "ShellAndPearlAnimated").AddComponent<Animation>(), "shellAndPearl_close");
		Child(failed, "PlaneFull");
		Child(failed, "Plane");
		failed.SetActive(false);

		GameObject charMenu = Child(gui, "PANEL_CHAR_MENU");
		Child(charMenu, "CharacterHolder");
		charMenu.SetActive(false);

		// StageSelectionScreen never shows or hides its panel, so it stays active.
		GameObject rank = Child(Child(gui, "PANEL_STAGE_MENU"), "RANK");
		foreach (string star in new[] { "star", "star2", "star3" })
			Child(Child(rank, star), "default2");

		Child(Child(gui, "EVENT_INFO_LABELS"), "TTF TIME UP").SetActive(false);
	}

	static void BuildMainMenu()
	{
		new GameObject("MENU_SCENARIO_LP");
		new GameObject("PANEL_APP_TITLE").tag = "PanelAppTitle";
	}

	static GameObject Child(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go;
	}

	// The animation's default clip is its first one; the scripts sample it and play the named ones.
	static void AddClips(Animation animation, params string[] names)
	{
		foreach (string name in names)
		{
			AnimationClip clip = new AnimationClip { name = name, length = 1f };
			animation.AddClip(clip, name);
			if (animation.clip == null) animation.clip = clip;
		}
	}
}
