/*
 * Static front for the soundManager on the same object, used to switch background music. Asking
 * for the previous track with start time 0 resumes it from the point StopMusic last saved while it
 * was playing.
 */
using UnityEngine;

public class musicManager : MonoBehaviour {
	private static soundManager music;
	private static float startPoint;
	private static int previousMusic;
	void Awake() {
		music = GetComponent<soundManager>();
	}

	public static void changeMusic(int toMusic, float startTime, float timeToPlay) {
		StopMusic();
		if (startTime == 0 && toMusic == previousMusic)
			music.StartMusic(toMusic, startPoint, timeToPlay);
		else
			music.StartMusic(toMusic, startTime, timeToPlay);
		previousMusic = toMusic;
	}
	public static void StopMusic() {
		if (music.IsPlaying()) {
			startPoint = music.GetPoint();
		}
		music.StopMusic();
	}
	public static void SetVolume(float vol) {
		music.SetVolume(vol);
	}
}
