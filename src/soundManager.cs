/*
 * Creates one AudioSource per configured Sound and plays them by index, as one-shot effects or as
 * fading music. currentAudio is the last index played, and SetVolume, GetPoint, IsPlaying and the
 * fade-out act on it. A positive timeToPlay schedules StopMusic after that many seconds; otherwise
 * the track loops.
 */
using UnityEngine;
using System.Collections;

public class soundManager : MonoBehaviour {
	[System.Serializable]
	public struct Sound {
		public AudioClip audio;
		public float spatialBlend;
		public float maxDistance;
		public float volume;
	}
	private int currentAudio;
	private AudioSource[] source;
	public Sound[] sounds;
	
	void Awake() {
		int i = 0;
		source = new AudioSource[sounds.Length];
		foreach (Sound s in sounds) {
			source[i] = gameObject.AddComponent<AudioSource>();
			source[i].clip = s.audio;
			source[i].minDistance = .5f;
			source[i].maxDistance = s.maxDistance;
			source[i].spatialBlend = s.spatialBlend;
			source[i].rolloffMode = AudioRolloffMode.Logarithmic;
			source[i].volume = s.volume;
			i++;
		}
	}

	public void PlaySound(int audioNumber, float vol = 1f) {
		// Playing an effect also moves currentAudio, which changes the source that later music
		// volume and stop calls reach.
		currentAudio = audioNumber;
		source[audioNumber].pitch = 1f;
		source[audioNumber].PlayOneShot(sounds[audioNumber].audio, vol);
	}

	public void PlaySound(int audioNumber, float pich, float vol) {
		currentAudio = audioNumber;
		source[audioNumber].pitch = pich;
		source[audioNumber].PlayOneShot(sounds[audioNumber].audio, vol);
	}
	public void StopSound(int audioNumber) {
		source[audioNumber].Stop();
	}
	public void StopMusic() {
		StartCoroutine(StoppingMusic());
	}

	public void StartMusic(int audioNumber, float startTime, float timeToPlay) {
		// A stop scheduled by an earlier start is dropped.
		CancelInvoke("StopMusic");
		// Asking for the current track cancels any running fade and sets its volume to 0.25. It is
		// restarted only if it is not playing, so a playing track keeps its position.
		if (audioNumber == currentAudio) {
			StopAllCoroutines();
			source[audioNumber].volume = .25f;
			if (!source[audioNumber].isPlaying) {
				StartCoroutine(StartingMusic(audioNumber, startTime));
				if (timeToPlay > 0)
					Invoke("StopMusic", timeToPlay);
				else
					source[audioNumber].loop = true;
			}
		}
		else {
			currentAudio = audioNumber;
			StartCoroutine(StartingMusic(audioNumber, startTime));
			if (timeToPlay > 0)
				Invoke("StopMusic", timeToPlay);
			else
				source[audioNumber].loop = true;
		}
	}
	public void SetVolume(float vol) {
		source[currentAudio].volume = vol;
	}
	public float GetPoint() {
		return source[currentAudio].time;
	}
	public bool IsPlaying() {
		return source[currentAudio].isPlaying;
	}

	/// <summary>
	/// The index is captured at the start, so the fade keeps going on this source even if
	/// currentAudio changes. From 0.25 it falls 0.01 per frame, about 25 frames, before stopping.
	/// </summary>
	IEnumerator StoppingMusic() {
		int audioNumber = currentAudio;
		while (source[audioNumber].volume > .01f) {
			source[audioNumber].volume -= .01f;
			yield return null;
		}
		source[audioNumber].volume = 0;
		source[audioNumber].Stop();
	}

	IEnumerator StartingMusic(int audioNumber, float startTime) {
		// Playback starts before the time is set. The volume then rises 0.005 per frame, so a
		// Sound volume of 0.5 takes 100 frames to reach.
		source[audioNumber].PlayDelayed(0);
		source[audioNumber].time = startTime;
		source[audioNumber].volume = 0f;
		while (source[audioNumber].volume < sounds[audioNumber].volume) {
			source[audioNumber].volume += .005f;
			yield return null;
		}
		source[audioNumber].volume = sounds[audioNumber].volume;
	}
}
