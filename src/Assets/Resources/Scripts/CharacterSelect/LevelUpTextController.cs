/*
 * Shows a level-up banner with the multiplier as a whole number, for example "3X".
 */
using UnityEngine;

public class LevelUpTextController : MonoBehaviour
{
	public UnityEngine.UI.Text levelUpText;
	
	public void SetMultiplier(float multiplier)
	{
		levelUpText.text = "LEVEL UP!\n" + multiplier.ToString("N0") + "X";
	}
}
