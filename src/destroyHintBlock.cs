/*
 * Removes this hint object as soon as time starts running backward.
 */
using UnityEngine;

public class destroyHintBlock : MonoBehaviour {
	void Update() {
		if (stateManager.CompareState(stateManager.timeReverse))
			Destroy(gameObject);
	}
}
