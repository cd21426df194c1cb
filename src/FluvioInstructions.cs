/*
 * On wake, replaces the GUIText content with a fixed tap instruction; the boolean flags are only
 * exposed as inspector settings.
 */
using UnityEngine;

[AddComponentMenu("Fluvio Example Project/Instructions")]
public class FluvioInstructions : MonoBehaviour
{
    public bool showCameraControls = true;
    public bool showAltCameraControls = false;

    public bool showClickText = true;
    public bool showClickModifier = false;

    public bool showToggleInterface = true;

    void Awake()
    {
        guiText.text = "Tap - Pull fluid";
    }
}
