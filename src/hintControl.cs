/*
 * Drives a level's hint button. The first press plays a rewarded ad and unlocks the hint, and
 * later presses replay it directly. The unlock is kept in PlayerPrefs under "hint" plus the scene
 * name, so each level remembers it. RewardHint polls hintManager.numberOfAds until it reaches 1,
 * then saves the unlock, restyles the button and shows the hint.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;

public class hintControl : MonoBehaviour {
	public slideIn noHint;
	public RectTransform restingPosition;
	public RectTransform finalPosition;
	private int hintsTaken;
	private Transform hintWatch;
	private hints hintObject;

	void Start() {
		hintObject = GameObject.Find("hintManager").GetComponent<hints>();
		hintsTaken = PlayerPrefs.GetInt("hint" + SceneManager.GetActiveScene().name);
		hintWatch = transform.Find("hintWatch");
		hintWatch.gameObject.SetActive(true);
		ViewOrWatch();
	}

	public void WantHint() {
		hintManager.showingAd = true;
		StartCoroutine(DisableShowinAds());
		// A locked hint shows an ad and waits for its reward, in place of any earlier wait. An
		// unlocked hint replays directly.
		if (hintsTaken == 0) {
			hintManager.ShowRewardedAd();
			StopCoroutine("RewardHint");
			StartCoroutine("RewardHint");
		}
		else {
			hintObject.ShowHint();
		}
	}

	IEnumerator DisableShowinAds() {
		// StartCoroutine runs up to this yield before ShowRewardedAd is called in WantHint, so
		// waiting one frame lets a failure reported synchronously there be seen below. A failure
		// slides the notice in for 90 frames, then back.
		for (int i = 0; i < 1; i++)
			yield return null;

		hintManager.showingAd = false;
		if (hintManager.adFailed) {
			hintManager.adFailed = false;
			noHint.MoveTo(finalPosition);
			for (int i = 0; i < 90; i++)
				yield return null;
			noHint.MoveTo(restingPosition);
		}
	}

	IEnumerator RewardHint() {
		while (hintManager.numberOfAds < 1) {
			yield return null;
		}
		hintsTaken = 1;
		PlayerPrefs.SetInt("hint" + SceneManager.GetActiveScene().name, hintsTaken);
		ViewOrWatch();
		hintObject.ShowHint();
	}

	/// <summary>
	/// Unlocked, the button reads VIEW HINT on a dark translucent colour. Locked, it uses an opaque
	/// reddish colour for both normal and disabled.
	/// </summary>
	void ViewOrWatch() {
		ColorBlock watchHintColors = hintWatch.GetComponent<Button>().colors;
		ColorBlock viewHintColors = watchHintColors;
		viewHintColors.normalColor = new Color(.07450981f, .101960786f, .1254902f, .78431374f);
		viewHintColors.disabledColor = viewHintColors.normalColor;
		watchHintColors.disabledColor = new Color(.3764706f, .21960784f, .21960784f, 1f);
		watchHintColors.normalColor = watchHintColors.disabledColor;

		if (hintsTaken == 1) {
			hintWatch.GetComponentInChildren<Text>().text = "VIEW HINT";
			hintWatch.GetComponent<Button>().colors = viewHintColors;
		} else {
			hintWatch.GetComponent<Button>().colors = watchHintColors;
		}
	}
}
