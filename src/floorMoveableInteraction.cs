/*
 * Moves a floor block between its start position and finalPosition, with an optional Y turn, as
 * its interaction's active state changes in state 3. playedSound records which way it last went,
 * so each change stops the old MoveTo, plays sound 0 and starts one new MoveTo. MoveTo ends by
 * snapping and clearing moving for IsMoving. At time zero, outside states 3 and 1, coroutines
 * stop.
 */
using UnityEngine;
using System.Collections;

public class floorMoveableInteraction : MonoBehaviour 
{
	public Vector3 finalPosition;
	public float finalYRotation;
	public float speed = 4;
	private bool playedSound;
	private bool moving;

	private Vector3 restingPosition;
	private interaction interact;
	private soundManager sounds;

	void Awake () 
	{
		interact		 	 = GetComponent<interaction>();
		restingPosition  	 = transform.position;
		sounds				 = GetComponent<soundManager>();
		playedSound			 = false;
		moving				 = false;
	}

	void Update () 
	{
		if(stateManager.CompareState(3))	//PAUSED
		{
			TimeForward();
		}
		else if(stateManager.CompareState(1))//PLAY
		{
			// Clearing playedSound lets the next state-3 frame start a forward move again if the
			// interaction is still active.
			playedSound		 = false;
		}
		else if(stateManager.GetTime() == 0)
		{
			StopAllCoroutines();
			moving = false;
		}	
	}

	private void TimeForward()
	{
		if(interact.GetActiveState())
		{
			if(!playedSound)
			{
				playedSound = true;
				sounds.PlaySound(0);
				StopAllCoroutines();
				moving = true;
				StartCoroutine(MoveTo(finalPosition, finalYRotation));
			}
		}
		else
		{
			if(playedSound)
			{
				playedSound = false;
				sounds.PlaySound(0);
				StopAllCoroutines();
				moving = true;
				StartCoroutine(MoveTo(restingPosition, 0));
			}
		}
	}

	public bool IsMoving()
	{
		return moving;
	}

	private IEnumerator MoveTo(Vector3 position, float rotation)
	{
		// sign comes from finalYRotation even on the return trip, so the block turns back in the
		// same sense.
		int sign = (int)Mathf.Sign(finalYRotation);

		//These two bits of code just makes sure everything is done properly
		//If rotating anticlockwise, it needs to be a negative number
		//This is only a problem when the block is rotated 360 degrees or more
		//360 - x =/= -x
		float rot;
		if(transform.rotation.eulerAngles.y > 0)
		{
			if(sign < 0)
				rot = 360 - transform.rotation.eulerAngles.y;
			else
				rot = transform.rotation.eulerAngles.y;
		}
		else
			rot = 0;
		// This makes rotation a magnitude: finalYRotation -90 gives sign -1 and rotation 90, which
		// is applied negated.
		rotation *= sign;

		WaitForEndOfFrame wait = new WaitForEndOfFrame();

		while(true)
		{
			yield return wait;

			if((transform.position - position).magnitude < 0.03)
			{
				moving = false;
				transform.position = position;
				transform.rotation = Quaternion.Euler(Vector3.up * rotation * sign);
				break;
			}
			else if((position - transform.position).magnitude < 2)
			{
				// Within two units, each frame closes speed/30 of the gap: with speed 4, 1 unit
				// left becomes about 0.87.
				transform.position += (position - transform.position) * speed/30;
				if(finalYRotation != 0)
				{
					if(sign < 0)
					{
						float currentRot;
						if(transform.rotation.eulerAngles.y > 0)
							currentRot = 360 - transform.rotation.eulerAngles.y;
						else
							currentRot = 0;
						rot += (rotation - currentRot) * speed/30;
						transform.rotation = Quaternion.Euler(Vector3.up * -rot);
					}
					else
					{
						rot += (rotation - transform.rotation.eulerAngles.y) * speed/30;
						transform.rotation = Quaternion.Euler(Vector3.up * rot);
					}
				}
			}
			else
			{
				// Farther out, it moves a fixed speed/15 per frame, about 0.27 units with speed 4.
				transform.position += (position - transform.position).normalized * speed/15;
				if(finalYRotation != 0)
				{
					if(sign < 0)
					{
						
						float currentRot;
						if(transform.rotation.eulerAngles.y > 0)
							currentRot = 360 - transform.rotation.eulerAngles.y;
						else
							currentRot = 0;
						rot += (rotation - currentRot) * speed/30;
						transform.rotation = Quaternion.Euler(Vector3.up * -rot);
					}
					else
					{
						rot += (rotation - transform.rotation.eulerAngles.y) * speed/30;
						transform.rotation = Quaternion.Euler(Vector3.up * rot);
					}
				}
			}
		}
	}
}
