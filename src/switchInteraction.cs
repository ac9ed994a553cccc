/*
 * On the first state-3 frame its interaction is active, the switch latches on and records that
 * time step. It then forces the interaction active on each later state-3 frame. In states 5 or 6,
 * it stays forced on until time drops below the recorded step, then restores the off materials.
 * State 7 only restores materials.
 */
using UnityEngine;

public class switchInteraction : MonoBehaviour 
{

	public Material switchOnButton;
	public Material switchOnCurrent;
	private Material switchOffButton;
	private Material switchOffCurrent;

	private interaction interact;

	private MeshRenderer mrButton;
	private MeshRenderer mrCurrent;
	
	private int activatedTime;

	void Awake()
	{
		interact    = GetComponent<interaction>();

		mrButton    = transform.Find("mesh").GetComponent<MeshRenderer>();
		mrCurrent   = transform.Find("current").GetComponent<MeshRenderer>();

		switchOffButton    = mrButton.material;
		switchOffCurrent   = mrCurrent.material;
	}

	void Start()
	{
		// -2 marks the switch as not latched.
		activatedTime    = -2;
	}

	void Update()
	{
		if(stateManager.CompareState(3))	//Paused
		{
			if(activatedTime == -2)
			{
				if(interact.GetActiveState())
				{
					activatedTime 	    = stateManager.GetTime();
					interact.SetActiveState(true);
					mrButton.material   = switchOnButton;
					mrCurrent.material  = switchOnCurrent;
				}
			}
			else
			{
				interact.SetActiveState(true);
			}
		}
		else if(stateManager.CompareState(5) || stateManager.CompareState(6))	//Reversing
		{
			// Example: latched at step 12, it stays on back through step 12 and unlatches at 11.
			if(stateManager.GetTime() < activatedTime)
			{
				activatedTime    = -2;
				mrButton.material   = switchOffButton;
				mrCurrent.material  = switchOffCurrent;
			}
			else
			{
				if(activatedTime != -2)
					interact.SetActiveState(true);
			}			
		}
		else if(stateManager.CompareState(7))
		{
			mrButton.material   = switchOffButton;
			mrCurrent.material  = switchOffCurrent;
		}
	}
}
