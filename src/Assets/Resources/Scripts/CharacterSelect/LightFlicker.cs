/*
 * Once, at Start, tweens the attached light's intensity from 8 down to 0 over one second with a
 * bouncing ease, leaving it at 0.
 */
using UnityEngine;


public class LightFlicker : MonoBehaviour
{
	private Light light;
	
	void Start()
	{
		light = GetComponent<Light>();
		Flicker();
	}
	
	void Update()
	{
		
	}
	
	private void Flicker()
	{
		iTween.ValueTo(gameObject, iTween.Hash(
			"from", 8f, 
			"to", 0f, 
			"time", 1f,
			"onupdate", "LightChange",
			"onupdatetarget", gameObject,
			"easetype", "easeInBounce"
		));
	}
	
	private void LightChange(float brightness)
	{
		light.intensity = brightness;
	}
}
