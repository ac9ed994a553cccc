using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Pause menu toggle that brings back whichever state was active before pausing.
/// </summary>
public class pauseTime : MonoBehaviour 
{
	private int previousState;
	public Button pauseButton;

	public void PlayOrPause()
	{
		if(stateManager.CompareState(9))	//If it's paused then restore state
			stateManager.SetState(previousState);
		else if(stateManager.CompareState(1) || stateManager.CompareState(3))	//If this is on play or pause then set to pause
		{
			// Only play or forward time can be paused, so previousState is always one of those
			// two.
			previousState = stateManager.GetState();
			stateManager.SetState(9);
		}
	}

	void Update () 
	{
		//Hack - The pause button acts as a B button for UI navigation
		//Henceforth KeyCode.Escape == KeyCode.JoystickButton1
		if(Input.GetKeyUp (KeyCode.Escape))
		{
			// Escape pauses during play and quits from the pause menu.
			if(stateManager.CompareState(3) || stateManager.CompareState(1))	//play or pause
			{
				pauseButton.onClick.Invoke();
			}
			else if(stateManager.CompareState(9))	//Paused
			{
				Application.Quit();
			}
		}
	}
}
