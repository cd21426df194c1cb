using UnityEngine;
using ThinksquirrelSoftware.Fluvio.Emitters;

[AddComponentMenu("Fluvio Example Project/Particle Count Slider")]
public class FluvioParticleCountSlider : MonoBehaviour
{
    public Rect rect; // configure width and height in the editor
    public FluidEmitter emitter; // configure in the editor
    // configure limits in the editor
    public float min;
    public float max = 800;

    // get the Gui Rect
    public Rect guiRect { get; private set; }

    // Expose slider on the screen
    void OnGUI()
    {
        // Position Rect in the same position as version (from right side), counting for the width of the slider
        guiRect = new Rect(Screen.width - rect.width - rect.x, rect.y, rect.width, rect.height);

        // x counts from the right edge: screen 1024, width 200, x 10 puts the area at 814.
        GUILayout.BeginArea(guiRect);
        // For information, show max particles
        GUILayout.Label("Max Particles: " + emitter.maxParticles.ToString());
        // Set max emitter particles equal to value of slider
        emitter.maxParticles = (int)GUILayout.HorizontalSlider(emitter.maxParticles, min, max);
        GUILayout.EndArea();
    }
}
