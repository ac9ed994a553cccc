/*
 * Works like hints, but for a level with several hints, each tagged with hintNumber. ShowHint(n)
 * resets time the same way and waits for the rewind to reach zero before running forward with
 * input blocked. Spawning uses only the first entry whose hintNumber equals n. Hiding and
 * restoring apply to every matching entry. If nothing matches, no ghosts spawn, but time still
 * runs forward with input blocked.
 */
using UnityEngine;
using System.Collections;

public class hints2 : MonoBehaviour {
	[System.Serializable]
	public struct HintInfo {
		public int hintNumber;
		public string[] steps;
		public Vector3[] initialPosition;
		public Vector3[] blockPositions;
		public Vector3[] turretPositions;
		public Vector3[] turretRotations;
		public GameObject[] hideObjects;
	}
	public HintInfo[] hintInfo;
	public GameObject hintQube;
	public GameObject hintBlock;
	public GameObject hintTurret;

	public void ShowHint(int hintNumber) {
		if (stateManager.GetTime() > 0) stateManager.SetState(stateManager.resetting);
		else stateManager.SetState(stateManager.reset);
		StartCoroutine(ShowHintCoroutine(hintNumber));
	}

	IEnumerator ShowHintCoroutine(int hintNumber) {
		yield return null;
		while (stateManager.CompareState(stateManager.resetting)) {
			if (stateManager.GetTime() != 0) yield return null;
			else {
				stateManager.SetState(stateManager.reset);
				yield return null;
			}
		}
		stateManager.SetState(stateManager.timeForward);
		inputManager.showingHint = true;
		// The step index starts at 0 for the matched entry, since spawning stops at the first
		// match.
		int i = 0;
		foreach (HintInfo h in hintInfo) {
			if (hintNumber == h.hintNumber) {
				foreach (Vector3 initPos in h.initialPosition) {
					GameObject gObj = Instantiate(hintQube, initPos + .4f * Vector3.up, Quaternion.identity) as GameObject;
					gObj.GetComponentInChildren<hintQubeMovement>().AddSteps(h.steps[i]);
					if (i == 0)
						gObj.GetComponentInChildren<hintQubeMovement>().ShouldRewind();
					i++;
				}
				foreach (Vector3 blockPos in h.blockPositions) {
					Instantiate(hintBlock, blockPos, Quaternion.identity);
				}
				for (i = 0; i < h.turretPositions.Length; i++) {
					Instantiate(hintTurret, h.turretPositions[i], Quaternion.Euler(h.turretRotations[i]));
				}
				// Later entries with the same number are not spawned.
				break;
			}
		}
		yield return null;
		foreach (HintInfo h in hintInfo) {
			if (hintNumber == h.hintNumber) {
				foreach (GameObject g in h.hideObjects) {
					foreach (Renderer r in g.GetComponentsInChildren<Renderer>()) {
						r.enabled = false;
					}
					Transform t = g.transform.Find("halo");
					if (t) {
						(t.GetComponent("Halo") as Behaviour).enabled = false;
					}
				}
			}
		}
		// Hidden objects stay hidden through the whole forward replay. They return only after a
		// reverse phase has begun and ended.
		while (!stateManager.CompareState(stateManager.timeReverse)) {
			yield return null;
		}
		while (stateManager.CompareState(stateManager.timeReverse)) {
			yield return null;
		}
		foreach (HintInfo h in hintInfo) {
			foreach (GameObject g in h.hideObjects) {
				if (hintNumber == h.hintNumber) {
					foreach (Renderer r in g.GetComponentsInChildren<Renderer>()) {
						r.enabled = true;
					}
					Transform t = g.transform.Find("halo");
					if (t) {
						(t.GetComponent("Halo") as Behaviour).enabled = true;
					}
				}
			}
		}
	}
}
