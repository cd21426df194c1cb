/*
 * On wake, writes a version label from the library's version constant into the required GUIText.
 */
using UnityEngine;

[AddComponentMenu("Fluvio Example Project/Version Display")]
[RequireComponent(typeof(GUIText))]
public class FluvioDisplayVersion : MonoBehaviour
{
    void Awake()
    {
        guiText.text = "Fluvio v. "+ ThinksquirrelSoftware.Fluvio.VersionInfo.version;
    }
}
