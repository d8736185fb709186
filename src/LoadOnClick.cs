using UnityEngine;

public class LoadOnClick : MonoBehaviour
{
	public LoadOnClick(){}

	public void LoadScene(int level)
	{
		Application.LoadLevel(level);
	}
}
