using UnityEngine;

/// <summary>
/// While startRotation is set, turns the object up to 6 degrees per frame toward finalRotation's
/// Euler angles.
/// </summary>
public class rotateHeadUp : MonoBehaviour
{

	public bool startRotation;
	public Vector3 finalRotation;
	private Quaternion finalRot;

	void Start ()
	{
		finalRot = Quaternion.Euler (finalRotation);
	}

	void Update ()
	{
		if (startRotation)
		{
			transform.rotation = Quaternion.RotateTowards (transform.rotation, finalRot, 6f);
		}
	}

}
