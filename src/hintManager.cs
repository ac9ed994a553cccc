/*
 * Holds static ad state shared with the hint button and shows the rewarded video. A finished ad
 * adds one to numberOfAds. A failed ad, or one not ready, sets adFailed. numberOfAds starts from
 * the level's saved hint flag.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

public class hintManager : MonoBehaviour {
	public static bool showingAd;
	public static bool adFailed;
	public static int numberOfAds;
	void Awake() {
		showingAd = false;
		numberOfAds = PlayerPrefs.GetInt("hint" + SceneManager.GetActiveScene().name);
	}

	public static void ShowRewardedAd() {
		if (Advertisement.IsReady("rewardedVideo")) {
			ShowOptions options = new ShowOptions {
				resultCallback = HandleShowResult
			};
			Advertisement.Show("rewardedVideo", options);
		} else {
			HandleShowResult(ShowResult.Failed);
		}
	}

	static void HandleShowResult(ShowResult result) {
		switch (result) {
			case ShowResult.Finished:
				numberOfAds += 1;
				break;
			case ShowResult.Failed:
				adFailed = true;
				break;
		}
	}
}
