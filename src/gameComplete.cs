/*
 * Loads the scene named after the saved highest level, or scene 10 when none is saved.
 */
using UnityEngine;

public class gameComplete : MonoBehaviour 
{
	
	void Start () 
	{
		int highestLevel = PlayerPrefs.GetInt("highestLevel");
		if(highestLevel == 0)
			highestLevel = 10;
		UnityEngine.SceneManagement.SceneManager.LoadScene(highestLevel.ToString());
	}
}
