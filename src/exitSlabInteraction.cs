/*
 * When active in state 3 with the player within one unit above, it marks the player as exiting. It
 * then counts waitTime down each frame, entering state 8 at zero and rising afterward.
 */
using UnityEngine;

public class exitSlabInteraction : MonoBehaviour 
{
	public int waitTime;
	private bool activated;
	private interaction interact;
	
	void Start () 
	{
		interact     = GetComponent<interaction>();
		activated    = false;
	}

	void Update () 
	{
		RaycastHit hit;

		if(stateManager.CompareState(3))	//Pause
		{
			if(interact.GetActiveState())
			{
				if(Physics.Raycast(transform.position, Vector3.up, out hit, 1))
				{
					if(hit.collider.gameObject.CompareTag("Player"))
					{
						stateManager.FindPlayer().SetExiting();
						activated = true;
					}
				}
			}
		}

		if(activated)
		{
			waitTime--;
			if(waitTime == 0)
				stateManager.SetState(8);
			else if(waitTime < 0)
				transform.position += Vector3.up/20;
		}
	}
}
