/*
 * Switches global fog and skybox between an underwater look and an above-water look, based on this
 * object's height against a water level. OnEnable runs Init, which reads the level and applies
 * underwater settings, then polls MyUpdate four times a second. A game cleanup event stops the
 * polling. ForceDisable restores above-water settings and disables the component.
 */
using UnityEngine;


public class Underwater : MonoBehaviour
{
    /// <summary>
    /// Static, so every instance shares the level that the most recent Init found.
    /// </summary>
    public static float underwaterLevel = 50f;
    private bool defaultFog;
    private Color defaultFogColor;
    private float defaultFogDensity;

    public Material underwaterSkybox;
    public Material abovewaterSkybox;
    private Material noSkybox;

    public float fogDensity = 0.007f;
    private Transform _transform;

    void Awake()
    {
        _transform = transform;
    }

    // On each enable, not once at Start: the camera outlives the level, and each game's cleanup cancels the checks.
    void OnEnable()
    {
        Init();
        // Removing before adding keeps repeated enables from registering the handler twice.
        GameEventManager.GameCleanUp -= OnCleanUp;
        GameEventManager.GameCleanUp += OnCleanUp;
        // Clears any earlier schedule so only one MyUpdate repeat is running.
        CancelInvoke();
        InvokeRepeating("MyUpdate", 0.0f, 0.25f);

    }

    private void OnCleanUp()
    {
        // The handler unsubscribes itself, and the next OnEnable subscribes it again.
        GameEventManager.GameCleanUp -= OnCleanUp;
        CancelInvoke();
        RenderSettings.fogDensity = 0.009426777f;
    }

    public void ForceDisable()
    {
        RenderSettings.fog = false;
        RenderSettings.fogColor = defaultFogColor;
        RenderSettings.fogDensity = 0.009426777f;
        RenderSettings.skybox = abovewaterSkybox;
        enabled = false;
    }

    public void Init()
    {
        //Find the water level
        GameObject go = GameObject.FindGameObjectWithTag("WaterLevel");
        // Without a tagged object, the level is 1000, so any position below that counts as
        // underwater.
        if (go != null)
        {
            underwaterLevel = go.transform.position.y;
        }
        else
        {
            underwaterLevel = 1000;
        }

        defaultFog = RenderSettings.fog;
        defaultFogColor = RenderSettings.fogColor;
        defaultFogDensity = 0.009426777f;

        camera.backgroundColor = new Color(0.1f, 0.3f, 0.4f, 0.1f);
        RenderSettings.fog = true;
        RenderSettings.fogColor = new Color(0.1f, 0.3f, 0.4f, 0.6f);
        RenderSettings.fogDensity = 0.009426777f;
        RenderSettings.skybox = noSkybox;
    }

    void MyUpdate()
    {
        // Invokes keep firing while the component is disabled, for example after ForceDisable, so
        // this branch keeps the above-water settings in place.
        if (enabled)
        {
            if (_transform.position.y < underwaterLevel)
            {
                RenderSettings.fog = true;
                RenderSettings.fogColor = new Color(0.1f, 0.3f, 0.4f, 0.6f);
                RenderSettings.fogDensity = AdjustFogToHeight();
                RenderSettings.skybox = noSkybox;
            }
            else
            {
                RenderSettings.fog = false;
                RenderSettings.fogColor = defaultFogColor;
                RenderSettings.fogDensity = fogDensity;
                RenderSettings.skybox = abovewaterSkybox;
            }
        }
        else
        {
            RenderSettings.fog = false;
            RenderSettings.fogColor = defaultFogColor;
            RenderSettings.fogDensity = fogDensity;
            RenderSettings.skybox = abovewaterSkybox;
        }
    }

    private float AdjustFogToHeight()
    {
        // Fraction of the depth below the level, measured toward y = 0. For example, level 50 and
        // y 25 give 0.5, then 50 after scaling, so density is 0.0046 + 0.0000005 × 2500 = 0.00585.
        float distToWater = 1 - (_transform.position.y / underwaterLevel);

        // Clamping to 0.01–1 bounds the result: at or below y = 0 it is 0.0096, and just under the
        // surface it is about 0.0046.
        if (distToWater > 1)
        { distToWater = 1; }
        else if (distToWater < 0.01f)
        {
            distToWater = 0.01f;
        }

        distToWater *= 100;
        return 0.0046f + (.0000005f * (distToWater*distToWater));
    }
}
