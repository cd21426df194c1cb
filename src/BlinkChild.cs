/*
 * Toggles the first child, the skin, while this object is enabled: shown for blink_speed seconds,
 * then hidden for 0.9 of that, so 1.1 s on and 0.99 s off by default. StopBlink ends the loop and
 * leaves the child hidden, and the object needs at least one child.
 */
using UnityEngine;
using System.Collections;

public class BlinkChild : MonoBehaviour {
    
    public float blink_speed = 1.1f;
    private Transform _transform;
    
    void Awake()
    {
        _transform = transform;
    }
    
    void OnEnable()
    {
        StartCoroutine("BlinkAnimation");
    }

    void OnDisable()
    {
        StopCoroutine("BlinkAnimation");
    }

    public void StopBlink()
    {
        StopCoroutine("BlinkAnimation");
        _transform.GetChild(0).gameObject.SetActive(false);
    }

    public IEnumerator BlinkAnimation()
    {
        while (true)
        {
            _transform.GetChild(0).gameObject.SetActive(true); // skin
            yield return new WaitForSeconds(blink_speed);
            _transform.GetChild(0).gameObject.SetActive(false);
            yield return new WaitForSeconds(blink_speed * 0.9f);
        }

    }
}
