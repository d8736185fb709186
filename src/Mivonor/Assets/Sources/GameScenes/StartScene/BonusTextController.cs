/*
 * Fills the two labels from a Bonus: its name, and its points shown as "+ 50" for 50 points.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class BonusTextController : MonoBehaviour
{

	public Text bonusNameText;
	public Text bonusScoreText;

	public void SetBonus (Bonus bonus)
	{

		bonusNameText.text = bonus.name;
		bonusScoreText.text = "+ " + bonus.points.ToString();
	}

}
