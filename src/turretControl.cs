/*
 * Casts the turret's beam forward from 0.77 above its base, no farther than the current beam
 * length, and sizes the laser line to match. A player in the beam is burst at the end of the
 * frame. Otherwise the beam shrinks to the first obstacle or grows 1 unit per frame up to 30.
 */
using UnityEngine;
using System.Collections;

public class turretControl : MonoBehaviour {
	float distance;
	blockPushing blockControl;
	LineRenderer laser;
	MeshRenderer head;
	RaycastHit hit;
	// Use this for initialization
	void Start () {
		blockControl = GetComponent<blockPushing>();
		laser = GetComponentInChildren<LineRenderer>();
	}
	
	// Update is called once per frame
	void Update () {
		if (!blockControl.isDead()) {
			if (Physics.Raycast (transform.position + .77f * Vector3.up, transform.forward, out hit, distance)) {
				if (hit.collider.CompareTag("Player")) {
					StartCoroutine(WaitBurst ());
				}
				else {
					distance = hit.distance;
					// The line end sits 0.2 past the hit point, measured in the laser's local
					// forward direction.
					laser.SetPosition(1, Vector3.forward * (hit.distance + .2f) + Vector3.up * .2f);
				}
			}
			else {
				distance = Mathf.Min(distance + 1f, 30f);
				laser.SetPosition (1, Vector3.forward * distance + Vector3.up * .2f);
			}
		}
	}

	IEnumerator WaitBurst() {
		yield return new WaitForEndOfFrame();
		hit.collider.transform.GetComponent<movePlayer>().Burst();
	}
}
