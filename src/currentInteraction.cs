/*
 * Polls the sibling interaction each frame and, whenever its active state changes, swaps the
 * "current" child between the switchOn material and its original one. Turning on plays sound 0,
 * but only in state 3.
 */
using UnityEngine;

public class currentInteraction : MonoBehaviour 
{
	public Material switchOn;
	private Material switchOff;

	private bool previousActiveState;
	private interaction interact;
	private MeshRenderer mr;
	private soundManager sounds;
	
	void Awake()
	{
		mr = transform.Find("current").GetComponent<MeshRenderer>();
		interact = GetComponent<interaction>();

		previousActiveState = interact.GetActiveState();
		// The starting material is kept as the off look.
		switchOff = mr.material;
		sounds = GetComponent<soundManager>();
		UpdateState();
	}

	void Update()
	{	
		if(interact.GetActiveState() != previousActiveState)
		{
			UpdateState();
		}
	}

	private void UpdateState()
	{
		previousActiveState = interact.GetActiveState();
		if(interact.GetActiveState())
		{
			if(stateManager.CompareState(3))
				sounds.PlaySound(0);
			mr.material = switchOn;
		}
		else
			mr.material = switchOff;
	}

}
