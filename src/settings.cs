/*
 * Sets a 30 fps target and, when musicNumber is above 0, starts track musicNumber minus one.
 */
using UnityEngine;

public class settings : MonoBehaviour {
	public int musicNumber;
	public float startTime;
	public float timeToPlay;

	void Awake() {
		Application.targetFrameRate = 30;
	}

	void Start() {
		if (musicNumber > 0)
			musicManager.changeMusic(musicNumber - 1, startTime, timeToPlay);
	}
	
}
