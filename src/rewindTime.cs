/*
 * Static calls start a rewind into state 5 or step the player back one time step, sharing one
 * soundManager and flag. Awake sets both. When state 5 reaches time zero, the sound stops and
 * state 1 follows a Rewind, or state 2 otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class rewindTime : MonoBehaviour 
{
	private static bool rewinding;

	private static soundManager sounds;

	void Awake()
	{
		sounds    = GetComponent<soundManager>();

		rewinding = false;
		
	}
	
	void Update () 
	{
		if(stateManager.CompareState(5))	//Rewind
		{
			if(stateManager.GetTime() == 0)
			{
				sounds.StopSound(0);
				if(rewinding)
				{
					rewinding = false;
					stateManager.SetState(1);
				}
				else
				{
					stateManager.SetState(2);
				}
			}
		}
			
	}

	public static void TravelTime()
	{
		sounds.PlaySound(0);
		stateManager.FindPlayer().ReverseTimeStep();
	}
		
	public static void Rewind()
	{
		if(stateManager.GetTime() > 0)
		{
			sounds.PlaySound(0);
			rewinding = true;
			stateManager.SetState(5);	//Rewind
		}
		else
		{
			stateManager.SetState(1);
		}
	}

	public void StartRewind()
	{
		Rewind();
	}
}
