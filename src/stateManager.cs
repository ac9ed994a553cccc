/*
 * Holds the game's global phase and a frame counter as statics. SetState only records the next
 * state, and Update applies it on its next run, so CompareState sees the old state until then. In
 * timeForward time gains 1 per frame. In timeReverse or resetting it falls in growing steps down
 * to 1, then 0. Awake also records level progress in PlayerPrefs from a numeric scene name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class stateManager : MonoBehaviour {
	public const int intro = 0;
	public const int wait = 1;
	public const int startingTimeForward = 2;
	public const int timeForward = 3;
	public const int startingTimeReverse = 4;
	public const int timeReverse = 5;
	public const int resetting = 6;
	public const int reset = 7;
	public const int outro = 8;
	public const int pause = 9;
	private static bool setState;
	private static bool setTime;
	private static int currentState;
	private static int nextState;
	private static int setTimeTo;
	private static int time;
	private static int FPS;
	private static int reverseSpeed;
	private static int calculatedSpeed;
	private static movePlayer tempCurrentPlayer;

	void Awake() {
		int tempInt;
		// A non-numeric scene name parses to 0.
		int.TryParse(SceneManager.GetActiveScene().name, out tempInt);
		int highestLevel = PlayerPrefs.GetInt("highestLevel");
		// Scene numbers divisible by 10, such as 20, are not saved as previousLevel.
		if (tempInt % 10 != 0)
			PlayerPrefs.SetInt("previousLevel", tempInt);
		if (highestLevel < tempInt)
			PlayerPrefs.SetInt("highestLevel", tempInt);
		currentState = 0;
		time = -1;
	}

	void Start() {
		// Read in Start, after Awake calls, so a rate set by settings.Awake is seen.
		FPS = Application.targetFrameRate;
		reverseSpeed = 1;
		calculatedSpeed = 1;
	}
	
	void Update() {
		if(setState) {
			currentState = nextState;
			setState = false;
			if (setTime) {
				setTime = false;
				// Leaving a reverse phase sets time to -1, so the increment below gives 0 in the
				// same frame when the new state is timeForward.
				time = -1;
			}
		}
		if (currentState == timeForward) {
			time++;
		}
		else if (currentState == timeReverse || currentState == resetting) {
			if (time == 1)
				time = 0;
			else {
				// Example at 30 FPS with time 900: calculatedSpeed is 900/30/3 = 10, so steps run
				// 10, 11, 12, and so on, until time clamps at 1 and then drops to 0.
				reverseSpeed = Mathf.Max(reverseSpeed + 1, calculatedSpeed);
				time = Mathf.Max(time - reverseSpeed, 1);
			}
		}
	}

	public static void SetState(int set) {
		setState = true;
		nextState = set;
		locatePlayers();
		if (set == timeReverse || set == resetting) {
			reverseSpeed = 1;
			// Integer division, with a minimum of 1, so rewinds of under about 3 seconds start
			// with step 2.
			calculatedSpeed = Mathf.Max(time / FPS / 3, 1);
		}
		if (currentState == timeReverse || currentState == resetting) {
			setTime = true;
		}
	}

	public static bool CompareState(int compare) {
		return currentState == compare;
	}

	public static int GetState() {
		return currentState;
	}

	public static int GetTime() {
		return time;
	}

	public static int GetFPS() {
		return FPS;
	}

	public static movePlayer FindPlayer() {
		// The player is looked up again only when the cached reference is missing or destroyed.
		if (!tempCurrentPlayer)
			locatePlayers();
		return tempCurrentPlayer;
	}

	private static void locatePlayers() {
		foreach (GameObject g in GameObject.FindGameObjectsWithTag("Player")) {
			if (g.GetComponent<movePlayer>() && g.GetComponent<movePlayer>().IsCurrentPlayer()) {
				tempCurrentPlayer = g.GetComponent<movePlayer>();
				return;
			}
		}
		print("Could Not Locate Current Player");
		return;
	}
}
