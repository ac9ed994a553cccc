/*
 * Reset enters state 6 with sound when time has passed, or state 7 otherwise. A coroutine waits
 * through state 6, switching to state 7 at time zero, then stops the sound and returns to state 1.
 */
using UnityEngine;
using System.Collections;

public class resetTime : MonoBehaviour 
{
	private soundManager sounds;

	void Awake()
	{
		sounds = GetComponent<soundManager>();
	}
	
	public void Reset()
	{
		if(stateManager.GetTime()>0)
		{
			sounds.PlaySound(0);
			stateManager.SetState(6);
		}
		else
		{
			stateManager.SetState(7);
		}
		
		StartCoroutine(StopResetting());
	}

	private IEnumerator StopResetting()
	{
		yield return null;	//Needed to stop the instantaneous check
		while(stateManager.CompareState(6))
		{
			if(stateManager.GetTime() != 0)
				yield return null;
			else
			{
				stateManager.SetState(7);
				yield return null;
			}	
		}
		sounds.StopSound(0);
		stateManager.SetState(1);
	}
}
