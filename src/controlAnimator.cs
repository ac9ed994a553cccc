/*
 * Switches the Animator on or off whenever the public flag changes.
 */
using UnityEngine;

public class controlAnimator : MonoBehaviour {
	public bool set;
	bool previousSet;
	void Update() {
		if (set != previousSet) {
			previousSet = set;
			GetComponent<Animator>().enabled = set;
		}
	}
}
