/*
 * Makes a reward button's Image cycle endlessly between a blue and a purple tint.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class RewardButtonFlash : MonoBehaviour 
{
	Color color1;
	Color color2;

	// Use this for initialization
	void Start () 
	{
		color1 = new Color(0f, 138 / 255f, 1f);
		color2 = new Color(216 / 255f, 0f, 1f);

		GetComponent<Image>().color = color1;

		// Loops of -1 repeat forever; Yoyo runs each one-second pass forward, then back, at a
		// linear rate.
		GetComponent<Image>().DOColor(color2, 1f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);
	}
}
