using UnityEngine;
using System.Collections;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// Blurs the view when paused and ripples it while time goes back or a destination is worked out.
/// </summary>
public class effectControl : MonoBehaviour 
{
	private bool blured;
	private bool rippled;

	private Blur blurScript;
	private RippleEffect rippleScript;

	void Awake()
	{
		blurScript   = GetComponent<Blur>();
		rippleScript = GetComponent<RippleEffect>();

		blured   = false;
		rippled  = false;
	}

	void Update () 
	{
		if(stateManager.CompareState(9))	//Paused
		{
			if(!blured)
			{
				// A fade already in progress is stopped before a new one starts so the two do not
				// fight over iterations.
				if(blurScript.iterations != 0)
				{
					StopCoroutine("FadeBlur");
				}
				// String form is needed so StopCoroutine("FadeBlur") can stop it.
				StartCoroutine("FadeBlur", 5);
			}
		}
		else if(blured)
		{
			// Only a partly done fade-in is stopped early; blur is switched off so the fade-out
			// starts from a clean state.
			if(blurScript.iterations != 5)
			{
				StopCoroutine("FadeBlur");	//Stop the original coroutine before playing the new one so it doesnt clash
				blurScript.enabled = false;
			}
			StartCoroutine("FadeBlur", 0);
		}
		else if(stateManager.CompareState(4) || stateManager.CompareState(6) || stateManager.CompareState(5))//PARSE_DEST || RESET || TIMEBACKWARDS
		{
			if(!rippled)
			{
				StopCoroutine("FadeRipple");
				// Started by the method, not the name, so StopCoroutine("FadeRipple") cannot stop
				// it; the rippled flag check inside the loop ends it instead.
				StartCoroutine(FadeRipple(5.5f));
			}
			else
			{
				rippleScript.time = Time.time;
			}
		}
		else if(rippled)
		{
			StopCoroutine("FadeRipple");
			StartCoroutine(FadeRipple(0));
		}

		// Time is fed to the ripple every frame so its waves keep moving.
		rippleScript.time = Time.time;
	}

	//FinalFade: 0 blurs to an iteration of zero, or fully blurred
		//finalFade > 0 begins to fade in to an iteration of 5
	private IEnumerator FadeBlur(int finalFade)
	{
		//true fades in blur
		if(finalFade == 5)
		{
			blured = true;
			blurScript.enabled = true;

			// One blur iteration is added per frame, so a full fade-in takes five frames.
			while(blurScript.iterations != finalFade)
			{
				blurScript.iterations++;
				yield return null;
			}
		}
		else
		{
            //This fixes a problem whereby the iteration value is defaulted to 0 at the start of the game
			blurScript.enabled = true;
			blured = false;

			while(blurScript.iterations != finalFade)
			{
				blurScript.iterations--;
				yield return null;
			}
			blurScript.enabled = false;
		}
	}

	private IEnumerator FadeRipple(float finalFrequency)
	{
		// The ripple rises or falls 0.1 per frame, so 0 to 1.5 takes fifteen frames.
		float interval = 0.1f;
		
		// Any target above the current frequency means fade in; the rise always stops at 1.5,
		// whatever target is passed.
		if(finalFrequency > rippleScript.frequency)
		{
			rippled = true;
			rippleScript.enabled = true;

			while(rippleScript.frequency < 1.5f)
			{
				rippleScript.frequency = Mathf.Min(rippleScript.frequency + interval, 1.5f);
				// A fade-out starting clears rippled, which ends this fade-in early.
				if(!rippled)
					break;
				//when it gets to one and a half it was slightly delayed before dissappearing, so i changed it to one and a half and its fine.
				//This way no one notices and they're not having an issue. 
				yield return null;
			}

			rippleScript.frequency = 1.5f;
		}
		else
		{
			rippled = false;

			while(rippleScript.frequency > 0)
			{
				rippleScript.frequency = Mathf.Max(rippleScript.frequency - interval, 0);
				// A fade-in starting sets rippled, which ends this fade-out early and leaves the ripple
				// to it.
				if(rippled)
					yield break;
				yield return null;
			}
			
			rippleScript.frequency = 0;
			
			rippleScript.enabled = false;
		}
	}
}
