/*
 * Highlights the current chapter's button and lets the UI choose a chapter and a stage. The two
 * strings join into a level number that must not exceed the saved highest level. State 8 then
 * starts the camera's move to that scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class stageSelect : MonoBehaviour 
{
	private int highestLevel;
	private string chapter = "1";
	
	void Awake () 
	{	
		// Scene 23 gives chapter 2, so "chapter2" is highlighted.
		int currentChapter = int.Parse(SceneManager.GetActiveScene().name)/10;
		ColorBlock tempColor = new ColorBlock();
		Button temp = transform.Find("chapter"+currentChapter.ToString()).GetComponent<Button>();
		tempColor = temp.colors;
		tempColor.normalColor = new Color(96f/255f, 56f/255f, 56f/255f, 1);
		temp.colors = tempColor;
		chapter = currentChapter.ToString();
		highestLevel = PlayerPrefs.GetInt("highestLevel");
	}

	public void SetChapter(string set)
	{
		chapter = set;
	}

	public void LoadStage(string thisStage)
	{
		int tempCheck;
		// Chapter "2" and stage "3" give 23, which is compared with highestLevel.
		int.TryParse(chapter+thisStage, out tempCheck);

		if(tempCheck <= highestLevel)
		{
			GetComponent<AudioSource>().Play();
			stateManager.SetState(8);
			Camera.main.GetComponent<moveCameraUp>().SetSceneToLoad(chapter+thisStage);
		}
	}

	public void LoadScene(string thisScene)
	{
		stateManager.SetState(8);
		Camera.main.GetComponent<moveCameraUp>().SetSceneToLoad(thisScene);
	}
}
