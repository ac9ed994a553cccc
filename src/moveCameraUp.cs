/*
 * In state 0, raises the object from below its start back into place, then enters state 1 and
 * enables the main camera's cameraMovement. In state 8 it counts waitTime down and sets a target
 * two units up at zero. It then rises and loads the next scene once within 0.1 of that height.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class moveCameraUp : MonoBehaviour 
{
	//THIS SCRIPT HELPS WITH THE TRANSITIONS BETWEEN SCENES, e.g. from the chapter select to the stage
	public int waitTime;
	private string sceneToLoad;
	private Vector3 finalPosition;

	void Awake()
	{
		finalPosition = transform.position;
	}

	void Start () 
	{
		int tempScene;
		int.TryParse(SceneManager.GetActiveScene().name, out tempScene);
		// The default next scene is the numeric scene name plus one, so scene 23 leads to "24".
		sceneToLoad = (tempScene + 1).ToString();
		transform.position += Vector3.down*(transform.position.y + 3);
	}

	public void SetSceneToLoad(string input)
	{
		sceneToLoad = input;
	}
		
	void Update () 
	{
		if(stateManager.CompareState(0))	//Fade
		{
			transform.position += Vector3.up/10;
			if(finalPosition.y - transform.position.y < 0.03f)
			{
				stateManager.SetState(1);
				Camera.main.GetComponent<cameraMovement>().enabled = true;
			}
		}
		else if(stateManager.CompareState(8))	//levelComplete
		{
			waitTime--;
			if(waitTime < 0)
			{
				if(finalPosition.y - transform.position.y < 0.1f)
				{
					// Scene 40 loads directly, and any other loads its "name" scene.
					if(sceneToLoad == "40")
						SceneManager.LoadScene("40");
					else
					{
						SceneManager.LoadScene(sceneToLoad+"name");
					}
				}

				transform.position += Vector3.up/10;
			}
			else if(waitTime == 0)
			{
				GetComponent<cameraMovement>().enabled = false;
				finalPosition = transform.position + Vector3.up*2;
			}
			
		}
	}
}
