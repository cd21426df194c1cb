using System.Collections;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Draws a full-screen fade over scene loads and stays across scenes.
/// </summary>
public class LevelManager : SingletonObject
{
	bool isGameLevel;
	public float fadeTime=1.0f;///seconds
    //stores alpha for fading the GUI
    float m_currentGUIAlpha=1;
    public Texture[] fadeTextures;
    //dertemines fade state
    bool m_isFading=false;


    void Start()
    {
        //Since were using this as a singleton, dont destroy it when we load new scenes
        //(its not dependent on them)
        DontDestroyOnLoad(gameObject);        
    }


    //FADEIN
    IEnumerator fadeIn()
    {
        m_currentGUIAlpha = 0;
        m_isFading = true;
        // Adds 1/(fadeTime*255) per coroutine step, which is one frame; with fadeTime 1 that is
        // 255 frames to reach full alpha, about 5 s at 50 fps.
        float alphaChange = 1.0f / fadeTime / 255.0f;

        //loop function while increasing m_currentGUIAlpha
        while (m_currentGUIAlpha < 1)
        {
            m_currentGUIAlpha += alphaChange;
            // The yielded value only makes the coroutine wait one frame.
            yield return alphaChange;
        }            
    }
    
    //FADEOUT
    IEnumerator fadeOut()
    {
        //we start off at full alpha
        m_currentGUIAlpha = 1;
        // The fade-out step is five times larger, so with fadeTime 1 it takes 51 frames, about 1 s
        // at 50 fps.
        float alphaChange = 1.0f / fadeTime*5.0f / 255.0f;

        //loop function while decreasing m_currentGUIAlpha
        while (m_currentGUIAlpha > 0)
        {
            m_currentGUIAlpha -= alphaChange;
            yield return alphaChange;
        }

        //when we are done fading, deactivate the fading
        m_isFading = false;
    }

    //App Load Methods  

    //parameterless LoadLevel function for use with the GUI buttons      
    IEnumerator appLoadNewLevel()
    {
        //activate the drawing of this script
        yield return StartCoroutine(fadeIn());
        //load next level
        Application.LoadLevel(Application.loadedLevel + 1);
    }

    /// <summary>
    /// Each loader waits for the full fade-in before the scene changes, so the new scene starts
    /// under an opaque cover.
    /// </summary>
    IEnumerator appLoadNewLevel(int level)
    {
        //activate the drawing of this script
        yield return StartCoroutine(fadeIn());
        //load a specific level
        Application.LoadLevel(level);

    }

    IEnumerator appLoadNewLevel(string level)
    {
        //activate the drawing of this script
        yield return StartCoroutine(fadeIn());
        //load a specific level
        Application.LoadLevel(level);

    }

    //delayed load methods for loading with a delay parameter
    IEnumerator appLoadLevelDelayed(float delay)
    {
        //wait for delay seconds
        yield return new WaitForSeconds(delay);
        //activate drawing
        yield return StartCoroutine(fadeIn());
        //load next level
        Application.LoadLevel(Application.loadedLevel + 1);
    }

    IEnumerator appLoadLevelDelayed(int level, float delay)
    {
        //wait for delay seconds
        yield return new WaitForSeconds(delay);
        //activate drawing
        yield return StartCoroutine(fadeIn());
        //load specific level
        Application.LoadLevel(level < (Application.levelCount) ? level : 0);
    }

    IEnumerator appLoadLevelDelayed(string level, float delay)
    {
        //wait for delay seconds
        yield return new WaitForSeconds(delay);
        //activate drawing
        yield return StartCoroutine(fadeIn());
        //load specific level
        Application.LoadLevel(level);
    }

    public void loadLevel()
    {     
        StartCoroutine(appLoadNewLevel());
    }

    public void loadLevel(float delay)
    {
        StartCoroutine(appLoadLevelDelayed(delay));
    }

    public void loadLevel(int level)
    {
        StartCoroutine(appLoadNewLevel(level));
    }

    public void loadLevel(int level, float delay)
    {
        StartCoroutine(appLoadLevelDelayed(level, delay));
    }

    public void loadLevel(string level, bool isGameLevel)
    {
        // isGameLevel is stored here but is not read anywhere else in this class.
        this.isGameLevel = isGameLevel;
        StartCoroutine(appLoadNewLevel(level));
    }

    public void loadLevel(string level, float delay)
    {
        StartCoroutine(appLoadLevelDelayed(level, delay));
    }


    void OnGUI()
    {
        //if fading is on
        if (m_isFading)
        {
            //a simple fullscreen texture is drawn over th GUI element
            //with the changing alpha value, causing teh apperance of
            //a fade
            GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, m_currentGUIAlpha);
            // Uses the texture whose index matches the current level when one exists; otherwise
            // uses fadeTextures[0], which must be present.
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), (fadeTextures.Length > 1 && fadeTextures.Length > Application.loadedLevel) ? fadeTextures[Application.loadedLevel] : fadeTextures[0]);
            GUI.color = new Color(1, 1, 1, 1);
        }
    }
    
    protected void OnLevelWasLoaded(int level)
    {
        // Every scene load starts a fade-out, even when this class did not start the load.
        StartCoroutine(fadeOut());
    }
}
