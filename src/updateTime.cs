/*
 * Shows the state manager's time count divided by its FPS value each frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class updateTime : MonoBehaviour 
{
	private Text timeText;

	void Start () 
	{
		timeText = GetComponent<Text>();
	}

	void Update () 
	{
		timeText.text = (stateManager.GetTime()/stateManager.GetFPS()).ToString();
	}
}
