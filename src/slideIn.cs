using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class slideIn : MonoBehaviour 
{
	RectTransform rectTrans;
	
	void Start () 
	{
		rectTrans = GetComponent<RectTransform>();
	}

	public void MoveTo(RectTransform toHere)
	{
		// Panels only move in play, forward time or ad states; a call at other times is ignored.
		if(stateManager.CompareState(9) || stateManager.CompareState(3) || stateManager.CompareState(1))	//When paused or adShowing
		{
			// A new move replaces any slide still running.
			StopAllCoroutines();
			StartCoroutine(MoveToCoroutine(toHere));
		}
	}

	public void DelayedMoveTo(RectTransform toHere)
	{
		StartCoroutine(DelayedMoveToCoroutine(toHere));
	}

	public void SetVolume(float vol)
	{
		musicManager.SetVolume(vol);
	}

	private IEnumerator DelayedMoveToCoroutine(RectTransform toHere)
	{
		// Waits a frame so Start on slideIn has set rectTrans before it is used.
		yield return null;

		while(!stateManager.CompareState(1))
			yield return null;

		MoveTo(toHere);
	}

	private IEnumerator MoveToCoroutine(RectTransform toHere)
	{
		//Only if the hint button is actually shown to the user should you animate it back in
		int hintsTaken = PlayerPrefs.GetInt("hint"+UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
		// The hint panel is held back while an ad is showing unless an ad is ready or this level's
		// hint was already taken.
		if(!hintManager.showingAd || Advertisement.IsReady() || hintsTaken == 1)
		{
			//so you can wait a set amount of time before hint uis move back in
			yield return new WaitForSeconds(toHere.anchoredPosition3D.z);

			while((rectTrans.anchoredPosition - toHere.anchoredPosition).magnitude > 0.01f)
			{
				// Eases the panel over, covering a share of the gap each frame tied to frame time,
				// then snaps once closer than 0.01.
				rectTrans.anchoredPosition = Vector3.Lerp(rectTrans.anchoredPosition, toHere.anchoredPosition, Time.deltaTime*20);
				yield return null;
			}

			rectTrans.anchoredPosition = toHere.anchoredPosition;

		}

	}
}
