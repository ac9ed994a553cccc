/*
 * Replays a scripted hint by spawning ghost copies of the player, blocks and turrets. ShowHint
 * enters resetting, or reset when no time has passed. The coroutine waits for the rewind to reach
 * time zero, then runs time forward with player input blocked through inputManager.showingHint.
 * The listed hideObjects lose their renderers and halos a frame after spawning, and get them back
 * only once time has run backward and then stopped.
 */
using UnityEngine;
using System.Collections;

public class hints : MonoBehaviour {
	[System.Serializable]
	public struct HintInfo {
		public string[] steps;
		public Vector3[] initialPosition;
		public Vector3[] blockPositions;
		public Vector3[] turretPositions;
		public Vector3[] turretRotations;
		public GameObject[] hideObjects;
	}
	public HintInfo hintInfo;
	public GameObject hintQube;
	public GameObject hintBlock;
	public GameObject hintTurret;
	
	public void ShowHint() {
		if (stateManager.GetTime() > 0) stateManager.SetState(stateManager.resetting);
		else stateManager.SetState(stateManager.reset);
		StartCoroutine(ShowHintCoroutine());
	}

	IEnumerator ShowHintCoroutine() {
		yield return null;
		while (stateManager.CompareState(stateManager.resetting)) {
			// stateManager.Update counts time down while resetting. At zero the state is switched
			// to reset, which Update applies before the next check ends this loop.
			if (stateManager.GetTime() != 0) yield return null;
			else {
				stateManager.SetState(stateManager.reset);
				yield return null;
			}
		}
		stateManager.SetState(stateManager.timeForward);
		inputManager.showingHint = true;
		int i = 0;
		foreach (Vector3 initPos in hintInfo.initialPosition) {
			// Each cube starts 0.4 above its listed position and takes the step string at the same
			// index, so steps needs an entry for every initial position.
			GameObject gObj = Instantiate(hintQube, initPos + .4f * Vector3.up, Quaternion.identity) as GameObject;
			gObj.GetComponentInChildren<hintQubeMovement>().AddSteps(hintInfo.steps[i]);
			if (i == 0)
				gObj.GetComponentInChildren<hintQubeMovement>().ShouldRewind();
			i++;
		}
		foreach (Vector3 blockPos in hintInfo.blockPositions) {
			Instantiate(hintBlock, blockPos, Quaternion.identity);
		}
		// Turret rotations are read by the same index as positions, as Euler angles.
		for (i = 0; i < hintInfo.turretPositions.Length; i++) {
			Instantiate(hintTurret, hintInfo.turretPositions[i], Quaternion.Euler(hintInfo.turretRotations[i]));
		}
		yield return null;
		foreach (GameObject g in hintInfo.hideObjects) {
			foreach (Renderer r in g.GetComponentsInChildren<Renderer>()) {
				r.enabled = false;
			}
			Transform t = g.transform.Find("halo");
			if (t) {
				(t.GetComponent("Halo") as Behaviour).enabled = false;
			}
		}
		while (!stateManager.CompareState(stateManager.timeReverse)) {
			yield return null;
		}
		while (stateManager.CompareState(stateManager.timeReverse)) {
			yield return null;
		}
		foreach (GameObject g in hintInfo.hideObjects) {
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
