/*
 * Turns touch or keyboard and mouse input into shared static values read by other scripts:
 * inputState for the phase of a press, and four direction flags for a swipe or held key. On
 * Android one finger drives a swipe detector, two fingers pinch to switch cameraMovement's glance
 * mode, and more are ignored. Elsewhere WASD takes priority over the left mouse button, and z
 * toggles glance. Nothing is updated while showingHint is set, so the last values before a hint
 * stay in place.
 */
using UnityEngine;

public class inputManager : MonoBehaviour {
	public static short inputState; // inputState types: 0 = touchDown, 1 = touchRead, 2 = touchUp, 3 = nothing, 4 = ignore
	public static bool inputLeft;
	public static bool inputUp;
	public static bool inputRight;
	public static bool inputDown;
	public static bool showingHint;
	private static int inputMode; // inputMode types: 0 = mobile (android), 1 = other platforms
	public static Vector3 inputPosition;
	private static float originalDistance;
	
	// ignore these
	private static Vector3 startInputPosition;
	private static Vector3 tempInputPosition;
	private static Vector3 tempStartInputPosition;
	private static Camera UICamera;
	void Awake() {
		showingHint = false;
		if (Application.platform == RuntimePlatform.Android)
			inputMode = 0;
		else
			inputMode = 1;
		UICamera = GetComponent<Camera>();
	}
	
	// Update is called once per frame
	void Update () {
		if (inputMode == 0 && !showingHint) {
			if (Input.touchCount == 1) {
				Touch touch = Input.GetTouch(0);
				// Touch points are converted to world space with z flattened, so all thresholds
				// below are in world units.
				inputPosition = UICamera.ScreenToWorldPoint(new Vector3(touch.position.x, touch.position.y, 0));
				inputPosition.z = 0;
				// A new touch, or the finger left after a pinch or more touches, starts from here.
				if (touch.phase == TouchPhase.Began || inputState > 2) {
					inputState = 0;
					tempInputPosition = inputPosition;
					startInputPosition = inputPosition;
					tempStartInputPosition = inputPosition;
				}
				else if (touch.phase == TouchPhase.Stationary || touch.phase == TouchPhase.Moved) {
					inputState = 1;
				}
				else if (touch.phase == TouchPhase.Ended) {
					inputState = 2;
				}
			}
			
			// zoom in and out on two fingers
			else if (Input.touchCount == 2) {
				Vector3 pos0 = UICamera.ScreenToWorldPoint(new Vector3(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y, 0));
				pos0.z = 0;
				Vector3 pos1 = UICamera.ScreenToWorldPoint(new Vector3(Input.GetTouch(1).position.x, Input.GetTouch(1).position.y, 0));
				pos1.z = 0;
				// The start distance is sampled when a pinch begins. A triggered pinch sets state
				// 4, so the next two-finger frame takes a fresh start distance.
				if (inputState != 3) {
					inputState = 3;
					originalDistance = (pos0 - pos1).magnitude;
				}
				float currentDistance = (pos0 - pos1).magnitude;
				// Fingers spreading more than 1.5 units apart from the start turn glance off.
				// Closing by more than 1.5 turns it on.
				if (currentDistance - originalDistance > 1.5) {
					inputState = 4;
					cameraMovement.SetGlance(false);
				}
				else if (currentDistance - originalDistance < -1.5) {
					inputState = 4;
					cameraMovement.SetGlance(true);
				}
			}
			
			// if more than 2 touches at once, ignore them
			else {
				inputState = 4;
			}
			
			// Direction flags are cleared every touch frame, so each is true only on frames where
			// the test below passes.
			inputLeft = false;
			inputRight = false;
			inputUp = false;
			inputDown = false;
			
			if (inputState == 0) {
				startInputPosition = inputPosition;
			}
			
			else if (inputState == 1) {
				// tempInputPosition is last frame's point. A move under 0.1 counts as resting, and
				// that point becomes a candidate origin. Once the finger is more than 0.8 from the
				// candidate, the swipe origin jumps there, so a change of direction mid-drag is
				// measured from where the finger paused.
				if ((tempInputPosition - inputPosition).magnitude < .1f) {
					tempStartInputPosition = inputPosition;
				}
				else if ((tempStartInputPosition - inputPosition).magnitude  > .8f) {
					startInputPosition = tempStartInputPosition;
				}
				
				// Direction follows the larger axis of the offset. For an origin of (0,0) and a
				// finger at (0.6,0.2), the offset of about 0.63 exceeds 0.5 and x dominates, so
				// inputRight is set.
				if ((startInputPosition - inputPosition).magnitude > .5f) {
					if (Mathf.Abs(startInputPosition.x - inputPosition.x) > Mathf.Abs(startInputPosition.y - inputPosition.y))
						if (inputPosition.x > startInputPosition.x)
							inputRight = true;
						else
							inputLeft = true;
					else
						if (inputPosition.y > startInputPosition.y)
							inputUp = true;
						else
							inputDown = true;
				}
			}
			tempInputPosition = inputPosition;
		}

		else if (inputMode == 1 && !showingHint) {
			// GetKeyDown is tested before GetKey, so a press reports 0 on its first frame and 1
			// while held. inputPosition is zeroed because keys have no position.
			if (Input.GetKeyDown("w") || Input.GetKeyDown("a") || Input.GetKeyDown("s") || Input.GetKeyDown("d")) {
				inputState = 0;
				inputPosition = Vector3.zero;
			}
			else if (Input.GetKey("w") || Input.GetKey("a") || Input.GetKey("s") || Input.GetKey("d")) {
				inputState = 1;
			}
			else if (Input.GetKeyUp("w") || Input.GetKeyUp("a") || Input.GetKeyUp("s") || Input.GetKeyUp("d")) {
				inputState = 2;
			}
			else {
				inputState = 3;
			}

			// The mouse is read only on frames where no WASD key is down, held or released.
			if (inputState == 3) {
				if (Input.GetMouseButtonDown(0)) {
					inputState = 0;
					inputPosition = UICamera.ScreenToWorldPoint(Input.mousePosition);
					inputPosition.z = 0;
				}
				else if (Input.GetMouseButton(0)) {
					inputState = 1;
				}
				else if (Input.GetMouseButtonUp(0)) {
					inputState = 2;
				}
				else
					inputState = 3;
					
			}

			else {
				inputLeft = false;
				inputRight = false;
				inputUp = false;
				inputDown = false;

				// Toggles once per press of z.
				if (Input.GetKeyDown("z"))
					cameraMovement.SetGlance(!cameraMovement.GetGlance());

				if (inputState == 1) {
					// With several keys held, d wins over a, then w, then s.
					if (Input.GetKey("d"))
						inputRight = true;
					else if (Input.GetKey("a"))
						inputLeft = true;
					else if (Input.GetKey("w"))
						inputUp = true;
					else if (Input.GetKey("s"))
						inputDown = true;
				}
			}
		}
	}
}
