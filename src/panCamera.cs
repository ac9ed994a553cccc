using UnityEngine;

public class panCamera : MonoBehaviour {
	public float speed = 0.5f;
	
	// Update is called once per frame
	void Update () {
		// Moves speed units per second along the current facing, independent of frame rate.
		transform.position += transform.forward * Time.deltaTime * speed;
	}
}
