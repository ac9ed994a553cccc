using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Records position and rotation by frame while time runs forward and sets them back while it runs back.
/// With replay set it plays the recording forward instead, as a past self does.
/// </summary>
public class timeDependentTransform : MonoBehaviour {
	public bool replay;
	private Dictionary<int, Vector3> positions;
	private Dictionary<int, Quaternion> rotations;

	void Awake () {
		positions = new Dictionary<int, Vector3>();
		rotations = new Dictionary<int, Quaternion>();
	}

	void Update () {
		int time = stateManager.GetTime();
		// Waiting, the pose is time 0's; the first forward frame may already be a step into a move.
		if (!replay && stateManager.CompareState(stateManager.wait))
			Record(0);
		else if (!replay && stateManager.CompareState(stateManager.timeForward)) {
			if (time > 0)
				Record(time);
		}
		else if (stateManager.CompareState(stateManager.timeForward) || stateManager.CompareState(stateManager.timeReverse) || stateManager.CompareState(stateManager.resetting)) {
			if (positions.ContainsKey(time)) {
				transform.position = positions[time];
				transform.rotation = rotations[time];
			}
		}
	}

	void Record(int time) {
		positions[time] = transform.position;
		rotations[time] = transform.rotation;
	}
}
