/*
 * Drives a pressure button in state 3. Once its interaction turns active, the button lights and
 * sinks. When nothing rests on it, it stays forced active for deactivationTime frames while its
 * lit mesh shrinks, and then pops back up. State 5 at time zero, or state 7, returns it to its
 * raised, unlit form.
 */
using UnityEngine;

public class buttonInteraction : MonoBehaviour 
{
	private bool materialSet;
	public int deactivationTime = 5;
	private int time;
	private interaction interact;
	private MeshRenderer mr;


	void Awake()
	{
		interact = GetComponent<interaction>();
		mr      = transform.Find("switchOnMesh").GetComponent<MeshRenderer>();
		// -1 means idle, positive values count frames down, and 0 is the frame it switches off.
		time    = -1;
		materialSet	= false;
	}

	void Update()
	{
		if(stateManager.CompareState(3))	//Paused
		{
			if(time > 0)
			{
				time--;
				// With deactivationTime 5, the lit mesh scales through 0.8, 0.6, 0.4, 0.2, 0.
				SetScale((float)time/deactivationTime);
				if(time > 0)
				{
					interact.SetActiveState(true);
				}
				if(interact.GetDirectionUpState())
				{
					if(materialSet)
						SwitchOff();
					time = -1;
				}
			}
			else if(time == 0)
			{
				if(materialSet)
				{
					SwitchOff();
					time = -1;
				}
			}
			else if(interact.GetActiveState())
			{
				if(!materialSet)
					SwitchOn();
				interact.SetActiveState(true);
					
				if(!interact.GetDirectionUpState())
				{
					time = deactivationTime;
				}
			}
		}
		else if(stateManager.CompareState(5))	//TIMEBACKWARDS
		{
			if(stateManager.GetTime() == 0)
			{
				if(materialSet)
					SwitchOff();
				time = -1;
			}
		}
		else if(stateManager.CompareState(7))
		{
			if(materialSet)
				SwitchOff();
			time = -1;
		}
	}

	private void SwitchOn()
	{
		materialSet = true;
		mr.enabled = true;
		transform.position += Vector3.down * 0.06f;
		SetScale(1f);
	}

	private void SwitchOff()
	{
		materialSet = false;
		mr.enabled = false;
		transform.position += Vector3.up * 0.06f;
		SetScale(1);
	}

	private void SetScale(float scale)
	{
		mr.transform.localScale = new Vector3(1.01f*scale, 1, 1.01f*scale);
	}

}
