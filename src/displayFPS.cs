/*
 * Shows the frame rate each frame as the rounded reciprocal of Time.deltaTime.
 */
using UnityEngine;
using UnityEngine.UI;

public class displayFPS : MonoBehaviour 
{
	private Text FPSText;

	void Awake () 
	{
		FPSText = GetComponent<Text>();
	}

	void Update () 
	{
		FPSText.text = "FPS: " + Mathf.RoundToInt(1/Time.deltaTime);
	}
}
