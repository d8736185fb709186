/*
 * Dims or brightens two ammo icons to show how many shots are loaded. SetAmmo sets each icon's
 * Image to full or half alpha, using colours built in Start, so Start must run before the first
 * call.
 */
using UnityEngine;
using UnityEngine.UI;

public class AmmoUIController : MonoBehaviour {

	public GameObject ammo1;
	public GameObject ammo2;

	Color inactiveColor;
	Color activeColor;

	void Start () 
	{
		inactiveColor = new Color(1f, 1f, 1f, 0.5f);
		activeColor = new Color(1f, 1f, 1f, 1f);
	}

	public void SetAmmo(int ammo)
	{
		// Counts outside 0 to 2 match no case and leave both icons unchanged.
		switch (ammo)
		{
		case 0:
		{
			ammo1.GetComponent<Image>().color = inactiveColor;
			ammo2.GetComponent<Image>().color = inactiveColor;
			break;	
		}

		case 1:
		{
			ammo1.GetComponent<Image>().color = activeColor;
			ammo2.GetComponent<Image>().color = inactiveColor;
			break;		
		}

		case 2:
		{
			ammo1.GetComponent<Image>().color = activeColor;
			ammo2.GetComponent<Image>().color = activeColor;
			break;
		}

		}
	}
}
