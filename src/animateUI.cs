/*
 * On start, hands finalPosition to the sibling slideIn's delayed slide-in.
 */
using UnityEngine;
using UnityEngine.UI;

public class animateUI : MonoBehaviour 
{
	public RectTransform finalPosition;
	
	void Start () 
	{
		GetComponent<slideIn>().DelayedMoveTo(finalPosition);
	}
}
