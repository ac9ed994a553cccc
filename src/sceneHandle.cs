/*
 * Disables the button and sets its label to "." when the saved highest level is below
 * levelToUnlock.
 */
using UnityEngine;
using UnityEngine.UI;

public class sceneHandle : MonoBehaviour 
{
	public int levelToUnlock;

	void Start()
	{
		int highestLevel = PlayerPrefs.GetInt ("highestLevel");
		if(highestLevel < levelToUnlock)
		{
			GetComponentInChildren<Text>().text = ".";
			GetComponent<Button>().interactable = false;
		}
	}
}
