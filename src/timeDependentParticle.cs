/*
 * Records this object's position on each forward frame during its first 4 × FPS frames of time,
 * and replays those positions while time rewinds. Once the rewind passes its spawn time with no
 * recorded position, it destroys itself.
 */
using UnityEngine;
using System.Collections.Generic;

public class timeDependentParticle : MonoBehaviour {
	private Dictionary<int, Vector3> positions;
	private int startTime;
	// Use this for initialization
	void Awake () {
		positions = new Dictionary<int, Vector3>();
		startTime = stateManager.GetTime();
	}
	
	void Update () {
		if (stateManager.CompareState(stateManager.timeForward)) {
			if (stateManager.GetTime() - startTime < 4 * stateManager.GetFPS())
				positions[stateManager.GetTime()] = transform.position;
		}
		else if (stateManager.CompareState(stateManager.resetting) || stateManager.CompareState(stateManager.timeReverse)) {
			if (positions.ContainsKey(stateManager.GetTime()))
				transform.position = positions[stateManager.GetTime()];
			else if (stateManager.GetTime() < startTime)
				Destroy(gameObject, 0f);
		}
	}
}
