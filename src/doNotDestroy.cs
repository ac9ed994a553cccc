/*
 * Keeps this object alive across scene loads, from its first frame.
 */
using UnityEngine;

public class doNotDestroy : MonoBehaviour {
	void Start() {
		DontDestroyOnLoad(gameObject);
	}
}
