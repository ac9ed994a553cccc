/*
 * Moves a cube through a script parsed from the steps string at Start into three parallel arrays:
 * direction, move kind and repeat count. Update goes to the next step when makeNextStep is set and
 * the current count is used up. It starts one Walk or JumpDrop coroutine per frame, and only while
 * no move is running. The coroutines share the moving flag with Update: they set it before their
 * first yield and clear it after snapping the cube to its end position.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class qubeMovement : MonoBehaviour
{

	public string steps;
	public bool makeNextStep;
	public string sceneToLoad;
	public bool loadScene;
	public Animator anim;

	private bool moving;
	private int currentStep;
	private float speed;
	private Vector3[] directions;
	private int[] numberOfSteps;
	private int[] moves;

	/// <summary>
	/// JumpDrop keyframes: x becomes height and y distance along dir, both halved when applied; the
	/// leading zeros hold the cube still at first.
	/// </summary>
	private Vector2[] jumpPositions = new Vector2[] { Vector2.zero, Vector2.zero, Vector2.zero, Vector2.zero, Vector2.zero, Vector2.zero, new Vector2 (0.07748f, 0.00153f), new Vector2 (0.30462f, 0.01475f), new Vector2 (0.62019f, 0.05566f), new Vector2 (0.91254f, 0.13409f), new Vector2 (1.10097f, 0.24657f), new Vector2 (1.21345f, 0.40939f), new Vector2 (1.29188f, 0.64304f), new Vector2 (1.33278f, 0.91928f), new Vector2 (1.34601f, 1.18593f), new Vector2 (1.34754f, 1.40488f), new Vector2 (1.26359f, 1.60947f), new Vector2 (1.17377f, 1.81384f), new Vector2 (1.04806f, 1.95499f), new Vector2 (1.0f, 2.0f) };
	private Vector2[] dropPositions = new Vector2[] { Vector2.zero, Vector2.zero, Vector2.zero, Vector2.zero, Vector2.zero, Vector2.zero, new Vector2(0.02966f, 0.07808f), new Vector2(0.11321f, 0.31118f), new Vector2(0.22048f, 0.64588f), new Vector2(0.30403f, 0.97545f), new Vector2(0.33369f, 1.21765f), new Vector2(0.29459f, 1.39633f), new Vector2(0.17393f, 1.5527f), new Vector2(-0.00922f, 1.68046f), new Vector2(-0.20678f, 1.78245f), new Vector2(-0.37672f, 1.8686f), new Vector2(-0.55867f, 1.93918f), new Vector2(-0.77559f, 1.98204f), new Vector2(-0.94301f, 1.99781f), new Vector2(-1.0f, 2.0f) };
	private Vector2[] surprisePositions = new Vector2[] { Vector2.zero, Vector2.zero, Vector2.zero, Vector2.zero, Vector2.zero, Vector2.zero, new Vector2(0.07748f, 0.00153f), new Vector2(0.30462f, 0.01475f), new Vector2(0.62019f, 0.05566f), new Vector2(0.91254f, 0.13409f), new Vector2(1.10097f, 0.24657f), new Vector2(1.21345f, 0.40939f), new Vector2(1.29188f, 0.64304f), new Vector2(1.21345f, 0.91928f), new Vector2(1.10097f, 1.18593f), new Vector2(0.91254f, 1.40488f), new Vector2(0.62019f, 1.60947f), new Vector2(0.30462f, 1.81384f), new Vector2(0.07748f, 1.95499f), new Vector2(0.0f, 2.0f) };

	void Start ()
	{

		moving = false;
		speed = 9f;
		currentStep = -1;

		// Steps are commas plus one, e.g. "RW3,FJ1" gives two; each token needs a direction letter
		// (R, L, B, F), a move letter (W, J, D, S) and an integer count, or the indexing or
		// int.Parse below throws.
		int numberOfSteps_ = 1;
		foreach (char c in steps)
		{
			if (c == ',')
			{
				numberOfSteps_ += 1;
			}
		}
		directions = new Vector3[numberOfSteps_];
		numberOfSteps = new int[numberOfSteps_];
		moves = new int[numberOfSteps_];
		for (int i=0;i<numberOfSteps_;i++)
		{

			string currentStep;
			// Takes the first token off the front of steps, so the public field is empty after
			// Start.
			if (steps.Contains(","))
			{
				currentStep = steps.Remove (steps.IndexOf (','));
				steps = steps.Remove (0, steps.IndexOf (',') + 1);
			}
			else
			{
				currentStep = steps;
				steps = string.Empty;
			}

			if (currentStep [0] == 'R')
			{
				directions [i] = Vector3.right;
			}
			else if (currentStep [0] == 'L')
			{
				directions [i] = Vector3.left;
			}
			else if (currentStep [0] == 'B')
			{
				directions [i] = Vector3.back;
			}
			else if (currentStep [0] == 'F')
			{
				directions [i] = Vector3.forward;
			}

			currentStep = currentStep.Remove (0, 1);

			if (currentStep [0] == 'W')
			{
				moves [i] = 0;
			}
			else if (currentStep [0] == 'J')
			{
				moves [i] = 1;
			}
			else if (currentStep [0] == 'D')
			{
				moves [i] = 2;
			}
			else if (currentStep [0] == 'S')
			{
				moves [i] = 3;
			}

			numberOfSteps [i] = int.Parse (currentStep.Remove (0, 1));

		}

		stateManager.SetState (3);

	}

	void Update ()
	{

		if (makeNextStep)
		{
			// -1 means no step has begun. After that, a step is left only when its count is 0 and
			// another step exists; makeNextStep is never cleared here, so keeping it true chains
			// the steps.
			if (currentStep != -1)
			{
				if (numberOfSteps [currentStep] == 0 && numberOfSteps.Length > currentStep+1)
				{
					currentStep += 1;
				}
			}
			else
			{
				currentStep += 1;
			}
		}

		// StartCoroutine runs a move up to its first yield at once, and that code sets moving, so
		// moves never overlap; the count drops when a move starts, not when it ends.
		if (currentStep >= 0 && numberOfSteps[currentStep] > 0 && !moving)
		{
			if (moves [currentStep] == 0)
			{
				StartCoroutine (Walk (directions[currentStep]));
			}
			else if (moves [currentStep] == 1)
			{
				StartCoroutine (JumpDrop ("jump", directions[currentStep]));
			}
			else if (moves [currentStep] == 2)
			{
				StartCoroutine (JumpDrop ("drop", directions[currentStep]));
			}
			else if (moves [currentStep] == 3)
			{
				StartCoroutine (JumpDrop ("surprise", directions[currentStep]));
			}
			numberOfSteps [currentStep] -= 1;
		}

		if (loadScene)
		{
			loadScene = false;
			// In scene "10", a saved highestLevel of 10 loads sceneToLoad; otherwise it loads
			// previousLevel followed by "name".
			if (SceneManager.GetActiveScene().name == "10")
			{
				if (PlayerPrefs.GetInt("highestLevel") == 10)
				{
					SceneManager.LoadScene (sceneToLoad);
				}
				else
				{
					SceneManager.LoadScene (PlayerPrefs.GetInt("previousLevel").ToString()+"name");
				}
			}
			else
			{
				SceneManager.LoadScene (sceneToLoad);
			}
		}

	}

	IEnumerator Walk (Vector3 dir)
	{

		moving = true;
		Vector3 axis = Vector3.forward;
		Vector3 initPos = transform.position;

		// The axis is horizontal and perpendicular to dir, so the cube tips over its leading edge;
		// e.g. moving right rolls around Vector3.back.
		if (dir == Vector3.left)
		{
			axis = Vector3.forward;
		}
		else if (dir == Vector3.forward)
		{
			axis = Vector3.right;
		}
		else if (dir == Vector3.right)
		{
			axis = Vector3.back;
		}
		else if (dir == Vector3.back)
		{
			axis = Vector3.left;
		}

		// With speed 9 this runs 10 frames, each turning 9 degrees and moving 0.1 along dir; the
		// cube rises 0.04 per frame for 5 frames, then sinks by the same.
		for (float i=1f;i<=90f/speed;i++)
		{
			transform.Rotate (axis, speed);
			transform.position += dir / 90f * speed;
			if (i <= 45f / speed)
			{
				transform.position += Vector3.up * 0.2f / 45f * speed;
			}
			else
			{
				transform.position += Vector3.down * 0.2f / 45f * speed;
			}
			yield return null;
		}

		for (int i=0;i<2;i++)
		{
			yield return null;
		}

		// Snapping discards drift from the per-frame increments, so the cube stays on whole units.
		transform.position = initPos + dir;
		transform.rotation = Quaternion.identity;
		moving = false;

	}

	IEnumerator JumpDrop (string m, Vector3 dir)
	{

		if (m == "jump" || m == "surprise")
		{
			anim.SetTrigger ("jump");
		}
		else
		{
			anim.SetTrigger ("drop");
		}

		moving = true;
		Vector3 initPos = transform.position;

		if (dir == Vector3.left)
		{
			transform.rotation = Quaternion.Euler (0f, 0f, 0f);
		}
		else if (dir == Vector3.forward)
		{
			transform.rotation = Quaternion.Euler (0f, -90f, 0f);
		}
		else if (dir == Vector3.right)
		{
			transform.rotation = Quaternion.Euler (0f, 180f, 0f);
		}
		else if (dir == Vector3.back)
		{
			transform.rotation = Quaternion.Euler (0f, 90f, 0f);
		}

		// i runs 0, 1.8, 3.6 … to about 18, so indices 0, 1, 3, 5 come first (all zero) and index
		// 19 is never read.
		for (float i=0;i<=19f;i+=1.8f)
		{
			int p = (int)i;
			if (m == "jump")
			{
				transform.position = initPos + new Vector3 (dir.x * jumpPositions [p].y, jumpPositions [p].x, dir.z * jumpPositions [p].y) / 2f;
			}
			else if (m == "drop")
			{
				transform.position = initPos + new Vector3 (dir.x * dropPositions [p].y, dropPositions [p].x, dir.z * dropPositions [p].y) / 2f;
			}
			else if (m == "surprise")
			{
				transform.position = initPos + new Vector3 (dir.x * surprisePositions [p].y, surprisePositions [p].x, dir.z * surprisePositions [p].y) / 2f;
			}
			yield return null;
		}

		// These end points match each table's last entry halved: jump ends 0.5 higher, drop 0.5
		// lower, surprise level, each one unit along dir.
		if (m == "drop")
		{
			transform.position = initPos + dir + Vector3.down*0.5f;
		}
		else if (m == "jump")
		{
			transform.position = initPos + dir + Vector3.up*0.5f;
		}
		else if (m == "surprise")
		{
			transform.position = initPos + dir;
		}

		transform.rotation = Quaternion.identity;
		yield return null;
		moving = false;

	}

}
