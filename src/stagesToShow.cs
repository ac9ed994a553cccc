/*
 * Splits the saved highest level and the current scene number into chapter and stage digits, and
 * caches the nine stage buttons. ShowStages opens every stage for earlier chapters, none for later
 * ones, and stages up to the highest one for the highest chapter. It also colours the current
 * stage's button by whether the chapter shown is the current one. Start scrolls the panel to a
 * marker's height for chapter 1, 2 or any other.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class stagesToShow : MonoBehaviour 
{
	private int highestStage;
	private int highestChapter;
	private int currentStage;
	private int currentChapter;
	
	private Text[] stagesText;
	private Button[] stagesButton;

	void Start () 
	{
		int highestLevel = PlayerPrefs.GetInt("highestLevel");
		int current;
		int.TryParse(SceneManager.GetActiveScene().name, out current);
		// Scene 23 gives chapter 2, stage 3, and a highest level of 15 gives chapter 1, stage 5.
		currentChapter = current/10;
		highestChapter = highestLevel/10;
		highestStage = highestLevel%10;
		currentStage = current%10;
		stagesText = new Text[9];
		stagesButton = new Button[9];

		for(int i = 1; i < 10; i++)
		{
			GameObject temp = transform.FindChild("stage"+i).gameObject;
			stagesText[i-1] = temp.GetComponentInChildren<Text>();
			stagesButton[i-1] = temp.GetComponent<Button>();
		}
		
		ShowStages(currentChapter);

		if(currentChapter == 1)
			GetComponent<RectTransform>().anchoredPosition = transform.FindChild("_onePosition").GetComponent<RectTransform>().anchoredPosition.y * Vector3.up;
		else if(currentChapter == 2)
			GetComponent<RectTransform>().anchoredPosition = transform.FindChild("_twoPosition").GetComponent<RectTransform>().anchoredPosition.y * Vector3.up;
		else
			GetComponent<RectTransform>().anchoredPosition = transform.FindChild("_threePosition").GetComponent<RectTransform>().anchoredPosition.y * Vector3.up;
	}

	public void ShowStages(int chapter)
	{
		// These colours are edited and written back at the end, so currentStage must lie in 1 to
		// 9.
		ColorBlock tempColor = stagesButton[currentStage-1].colors;

		if(chapter == currentChapter)
			tempColor.normalColor = new Color(96f/255f, 56f/255f, 56f/255f, 1);
		else
			tempColor.normalColor = new Color(19f/255f, 26f/255f, 32f/255f, 200f/255f);

		if(chapter == highestChapter)
		{
			// Example: with highestStage 5, stages 1 to 5 show numbers and 6 to 9 show ".".
			for(int i = 1; i <= highestStage; i++)
			{
				SetStage(i, true);
			}
			for(int i = (highestStage + 1); i < 10; i++)
			{
				SetStage(i, false);
			}
		}
		else if(chapter > highestChapter)
		{
			for(int i = 1; i < 10; i++)
			{
				SetStage(i, false);
			}
		}
		else
		{
			for(int i = 1; i < 10; i++)
			{
				SetStage(i, true);
			}
		}

		stagesButton[currentStage-1].colors = tempColor;
	}

	private void SetStage(int i, bool active)
	{
		if(active)
		{
			stagesText[i-1].text = i.ToString();				//Sets text
			stagesButton[i-1].interactable = true;
		}
		else
		{
			stagesText[i-1].text = ".";
			stagesButton[i-1].interactable = false;
		}
	}
}
