using UnityEngine;

/// <summary>
/// Screen that shows and hides the leaderboard panel, lists every stage's best score and place
/// from LeaderboardManager, and leaves through its Play button: to the main menu when opened from
/// the menu, back to the previous game screen when opened in a game.
/// </summary>
public class LeaderboardScreen : GenericScreen
{
    public GUISkin mySkin;

    //Prefab
    private GameObject panel;

    private UIButton playButton;
    private UITextInstance playText;
    private UITextInstance windowTitleLabelText;

    private bool isInGame = false;

    public Vector2 scrollPosition = Vector2.zero;

    public void OnActivateFromMainMenu()
    {
        isInGame = false;
        OnActivate();
    }

    public void OnActivateFromGame()
    {
        isInGame = true;
        OnActivate();
    }

    /// <summary>
    /// The panel and skin are looked up on first use, since a screen that starts disabled gets no
    /// Start before it is first shown.
    /// </summary>
    public override void OnActivate()
    {
        enabled = true;

        if (panel == null)
        {
            panel = transform.FindChild("PANEL_DEFAULT").gameObject;
        }
        if (mySkin == null)
        {
            mySkin = Resources.Load(Managers.Screen.GetSkinPath() + "LeaderboardScreen") as GUISkin;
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

    /// <summary>
    /// Only valid during OnGUI, because GUI.skin can be set only there.
    /// </summary>
    public void Display()
    {
        GUI.skin = mySkin;
    }

    private void DrawWindow()
    {
        UIText text = new UIText(Managers.Screen.textToolkit, "action_font", "action_font.png");

        playButton = UIButton.create(Managers.Screen.buttonsToolkit, "play.png", "play_highlighted.png", 0, 0);
        playButton.highlightedTouchOffsets = new UIEdgeOffsets(30);
        playButton.scale = new Vector3(0.75f, 0.75f, 0.75f) * Managers.Screen.scaleToResolution;
        playButton.pixelsFromBottomRight(20, 20);
        playButton.onTouchUp += HandlePlayButton_onTouchUp;

        playText = text.addTextInstance(Managers.LocalizationText.Get("play_label"), 0, 0, 0.2f * Managers.Screen.scaleToResolution, 1, Color.white, UITextAlignMode.Center, UITextVerticalAlignMode.Middle);
        playText.pixelsFromBottomRight(20 + (int)playButton.height + 20, 20 + (int)(playButton.width * 0.5f - playText.width * 0.5f));

        windowTitleLabelText = text.addTextInstance(Managers.LocalizationText.Get("leaderboard_title_label"), 0, 0, 0.4f * Managers.Screen.scaleToResolution, 1, Color.white, UITextAlignMode.Center, UITextVerticalAlignMode.Middle);
        windowTitleLabelText.pixelsFromTop((int)windowTitleLabelText.height, -(int)(Screen.width * 0.04f));
    }

    private void ClearWindow()
    {
        playButton.onTouchUp -= HandlePlayButton_onTouchUp;
        playButton.destroy();
        playText.destroy();
        windowTitleLabelText.destroy();
    }

    private void HandlePlayButton_onTouchUp(UIButton obj)
    {
        Managers.Audio.PlayBtnSound();

        if (isInGame)
        {
            Managers.Screen.GameScreen.GoBack();
        }
        else
        {
            Managers.Screen.EnterMainMenuScreen();
        }
    }

    /// <summary>
    /// One row per stage, world by world: "level w-s", its best score and its place, or "----"
    /// for a stage without a result.
    /// </summary>
    private void OnGUI()
    {
        if (mySkin != null)
        {
            Display();
        }

        int worldCount = Managers.Data.Stages.GetWorldCount();
        int rowCount = 0;
        for (int w = 0; w < worldCount; w++)
        {
            rowCount += Managers.Data.Stages.GetWorldStageCount(w);
        }

        float rowHeight = Screen.height * 0.08f;
        Rect scrollFrame = new Rect(Screen.width * 0.1f, Screen.height * 0.2f, Screen.width * 0.72f, Screen.height * 0.55f);
        Rect scrollContent = new Rect(0, 0, Screen.width * 0.68f, rowCount * rowHeight);
        scrollPosition = GUI.BeginScrollView(scrollFrame, scrollPosition, scrollContent, false, true);

        Rect rowRect = new Rect(0, 0, scrollContent.width, rowHeight);
        for (int w = 0; w < worldCount; w++)
        {
            for (int s = 0; s < Managers.Data.Stages.GetWorldStageCount(w); s++)
            {
                string row = Managers.LocalizationText.Get("level_label") + " " + (w + 1) + "-" + (s + 1) + "   ";
                int position = Managers.Data.Leaderboard.FindLeaderboardPosition(w, s);

                if (position < 0)
                {
                    row += "----";
                }
                else
                {
                    row += Utils.IntToString(Managers.Data.Leaderboard.GetStageScore(w, s)) + "   " + Utils.FormatOrdinalNumber(position + 1) + " " + Managers.LocalizationText.Get("goal_leaderboard_rank_sufix");
                }

                GUI.Label(rowRect, row, "ItemText_Credits");
                rowRect.y += rowHeight;
            }
        }

        GUI.EndScrollView();
    }
}
