/*
 * When the player touches it in state 3 with identity rotation, it hides its mesh, collider and
 * halo and calls rewindTime.TravelTime. State 7 shows them again.
 */
using UnityEngine;

public class tesseractInteraction : MonoBehaviour 
{
	void Update()
	{
		if(stateManager.CompareState(7))
		{
			Reset();
		}
	}

	private void Reset()
	{
		transform.GetComponentInChildren<MeshRenderer>().enabled = true;
		GetComponent<Collider>().enabled = true;
		transform.Find("halo").gameObject.SetActive(true);
	}

	void OnTriggerStay(Collider other)
	{
		if(stateManager.CompareState(3))
		{
			if(other.CompareTag("Player"))
			{
				if(other.transform.rotation == Quaternion.identity)
				{
					transform.Find("halo").gameObject.SetActive(false);
					transform.GetComponentInChildren<MeshRenderer>().enabled = false;
					GetComponent<Collider>().enabled = false;
					rewindTime.TravelTime();
				}
			}
		}
	}
}
