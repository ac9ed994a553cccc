/*
 * Holds an active state that other components read and force, updated each frame in state 3. Each
 * update first publishes the value computed last time, then computes the next one. A forced value
 * wins once. Otherwise the state is on if a linked body is active, or if a Player, Block or
 * HintBlock sits above a directionUp switch. State 7, or state 5 at time zero, clears everything.
 */
using UnityEngine;

public class interaction : MonoBehaviour 
{
	public interaction[] interactionBodies;	
	public bool directionUp; //only used for switches

	//Switch
	private bool previousActiveState;
	private bool activeState;

	//Switch
	private bool settingActiveStateManually;
	private bool setActiveStateTo;
	
	//Used to detect the floor for switches
	private bool directionUpState;
	private RaycastHit hit;

	void Awake () 
	{
		settingActiveStateManually = false;
		setActiveStateTo = false;
	}
	
	void Update () 
	{
		if(stateManager.CompareState(3))	//PAUSED
		{
			TimeForward();
		}
		else if(stateManager.CompareState(7))
		{
			Reset();
		}
		else if(stateManager.CompareState(5))
		{
			TimeReverse();
		}
	}

	private void TimeForward()
	{	
		// Because the result is published a frame late, changes reach GetActiveState one state-3
		// frame after they happen, and linked bodies read each other's published values.
		activeState = previousActiveState;

		if(directionUp)
		{
			if(Physics.Raycast(transform.position+Vector3.down*0.2f, Vector3.up, out hit, 0.5f)) 
			{
				if(hit.collider.CompareTag("Player") || hit.collider.CompareTag("Block") || hit.collider.CompareTag("HintBlock"))
				{
					directionUpState = true;
				}
			}
			else
			{
				directionUpState = false;
			}
		}
		
		//called in update but set in fixed update
		//by external code
		if(!settingActiveStateManually)
		{
			if(interactionBodies.Length > 0)
			{
				// The first active body sets the state on and returns, skipping the floor check.
				foreach(interaction i in interactionBodies)
				{
					if(i.activeState)
					{
						previousActiveState = true;
						return;
					}
					else
					{
						previousActiveState = false;
					}
				}
			}

			if(directionUpState)
			{
				previousActiveState = true;
			}
			else
			{
				previousActiveState = false;
			}
		}
		else
		{
			settingActiveStateManually = false;
			previousActiveState = setActiveStateTo;
		}			
	}

	private void Reset()
	{
		settingActiveStateManually = false;
		setActiveStateTo = false;
		previousActiveState = false;
		activeState = false;
	}

	private void TimeReverse()
	{
		//Sets back to original values
		if(stateManager.GetTime() == 0)
		{
			settingActiveStateManually = false;
			setActiveStateTo = false;
			previousActiveState = false;
			activeState = false;
		}			
	}

	public bool GetActiveState()
	{
		return activeState;
	}

	public void SetActiveState(bool set)
	{
		// The forced value lasts for one TimeForward only, so callers repeat it each frame to hold
		// it.
		settingActiveStateManually = true;
		setActiveStateTo = set;
	}

	public bool GetDirectionUpState()
	{
		return directionUpState;
	}
}
