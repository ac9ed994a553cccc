/*
 * Hides the wall pieces of a tile that border stationary floor, once at load. From just below the
 * object's centre it casts a 0.6-unit ray in each horizontal direction, and when the hit
 * collider's parent name contains floorStationary it deactivates the child named for that side.
 */
using UnityEngine;

public class disableWalls : MonoBehaviour {
	
	
	void Awake () {
		DisableWalls();
	}

	void DisableWalls() {
		RaycastHit hit;
		if (Physics.Raycast(transform.position + .1f * Vector3.down, Vector3.forward, out hit, .6f)) {
			if (hit.transform.parent.name.Contains("floorStationary"))
				transform.Find("front").gameObject.SetActive(false);
		}

		if (Physics.Raycast(transform.position + .1f * Vector3.down, Vector3.back, out hit, .6f)) {
			if (hit.transform.parent.name.Contains("floorStationary"))
				transform.Find("back").gameObject.SetActive(false);
		}

		if (Physics.Raycast(transform.position + .1f * Vector3.down, Vector3.left, out hit, .6f)) {
			if (hit.transform.parent.name.Contains("floorStationary"))
				transform.Find("left").gameObject.SetActive(false);
		}

		if (Physics.Raycast(transform.position + .1f * Vector3.down, Vector3.right, out hit, .6f)) {
			if (hit.transform.parent.name.Contains("floorStationary"))
				transform.Find("right").gameObject.SetActive(false);
		}
	}
}
