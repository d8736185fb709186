/*
 * Toggles this object's Light on and off forever, waiting timer seconds between toggles.
 */
using UnityEngine;
using System.Collections;

public class BlinkingLight : MonoBehaviour {
    public float timer = 0f;
    private float timeValue;
    public bool startSetting = false;

    void Start()
    { 
        timeValue = timer;
        this.GetComponent<Light>().enabled = startSetting;
        StartCoroutine(FlashLights());
    }

    IEnumerator FlashLights()
    {
        while (true)
        {
            // The first toggle runs inside Start, before the first wait. The light therefore
            // spends the first interval in the opposite state to startSetting.
            this.GetComponent<Light>().enabled = !this.GetComponent<Light>().enabled;
            yield return new WaitForSeconds(timer);
        }
    }
}
