using UnityEngine;

/// <summary>
/// Screen that shows and hides the leaderboard panel.
/// </summary>
public class InGameLeaderboardScreen : GenericScreen
{
    public GUISkin mySkin;

    //Prefab
    private GameObject panel;
    
    private void Start()
    {
        panel = transform.FindChild("PANEL_DEFAULT").gameObject;

        if (panel == null)
        {
            return;
        }
    }

    /// <summary>
    /// Depends on Start having already found the panel.
    /// </summary>
    public override void OnActivate()
    {
        panel.SetActive(true);
    }

    public override void OnDeactivate()
    {
        panel.SetActive(false);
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
}
