using UnityEngine;

public class turretHeadMove : MonoBehaviour {
	
	private Vector3 previousPosition;
	private Transform parent;
	// Use this for initialization
	void Start () {
		parent = transform.parent;
		previousPosition = transform.position + parent.forward;
	}

	// Update is called once per frame
	void Update () {
		// Turns toward where the parent faced last frame, at a rate of 4 per second. The head
		// trails the body's turns instead of snapping.
		transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(previousPosition - transform.position, Vector3.up), Time.deltaTime * 4f);
		previousPosition = transform.position + parent.forward;
	}
}
