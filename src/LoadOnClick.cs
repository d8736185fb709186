/*
 * Loads a scene by build index, for use from UI button events.
 */
using UnityEngine;

public class LoadOnClick : MonoBehaviour
{
	public void LoadScene(int level)
	{
		Application.LoadLevel(level);
	}
}
