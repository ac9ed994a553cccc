/*
 * Makes a head object trail its sibling named "body". Each frame the head eases toward the body's
 * position plus its starting local offset. While it moves it turns toward the body, and when still
 * it eases back to a fixed rest rotation. Shake runs a short scripted turn left and right and
 * holds off the look-at logic until it ends.
 */
using UnityEngine;
using System.Collections;

public class headMovement : MonoBehaviour
{

    /// <summary>
    /// Euler angles of the rest rotation that the head returns to when it is still.
    /// </summary>
    public Vector3 rotation = new Vector3(90, 180, 0);

    float smooth = 10;
    float smoothRotation = 10;
    bool shaking;
    Vector3 headPos;
    /// <summary>
    /// The head's position at the end of the previous frame, used to tell whether it moved this
    /// frame.
    /// </summary>
    Vector3 previousPosition;
    Quaternion initialRotation;
    Transform body;

    void Awake()
    {
        shaking = false;
        body = transform.parent.Find("body");
        headPos = transform.localPosition;
        previousPosition = body.position;
        initialRotation = Quaternion.Euler(rotation);
    }

    void Update()
    {
        SmoothTranslate(body.position);
        if (!shaking)
            SmoothLookAt(body.position);
        // Stored after the move so the next frame's SmoothLookAt compares against this frame.
        previousPosition = transform.position;
    }

    void SmoothTranslate(Vector3 pos)
    {
        // The target is the body position plus the head's starting local offset, added as a world
        // vector.
        Vector3 finalPos = pos - transform.position + headPos;
        transform.position += Vector3.Lerp(Vector3.zero, finalPos, smooth * Time.deltaTime);
    }

    void SmoothLookAt(Vector3 pos)
    {
        // The tiny threshold treats any real movement this frame as moving.
        if ((previousPosition - transform.position).magnitude > 0.00001f)
        {
            pos -= transform.position;
            Quaternion finalRot = Quaternion.LookRotation(pos, Vector3.up);
            transform.rotation = Quaternion.Lerp(transform.rotation, finalRot, smoothRotation * Time.deltaTime);
        }
        else
        {
            transform.rotation = Quaternion.Lerp(transform.rotation, initialRotation, smoothRotation * Time.deltaTime);
        }
    }

    public void Shake()
    {
        if (!shaking)
            StartCoroutine(ShakeHead());
    }

    /// <summary>
    /// Turns by at most 5 degrees per frame toward yaw 90, then -90, then 90, then -90, for 5, 8, 6
    /// and 3 frames, which is up to 25, 40, 30 and 15 degrees.
    /// </summary>
    IEnumerator ShakeHead()
    {
        float speed = 5;
        shaking = true;
        Quaternion finalRot = Quaternion.Euler(90, 90, 0);
        for (int i = 0; i < 5; i++)
        {
            transform.rotation = Quaternion.RotateTowards(transform.rotation, finalRot, speed);
            yield return null;
        }
        finalRot = Quaternion.Euler(90, -90, 0);
        for (int i = 0; i < 8; i++)
        {
            transform.rotation = Quaternion.RotateTowards(transform.rotation, finalRot, speed);
            yield return null;
        }
        finalRot = Quaternion.Euler(90, 90, 0);
        for (int i = 0; i < 6; i++)
        {
            transform.rotation = Quaternion.RotateTowards(transform.rotation, finalRot, speed);
            yield return null;
        }
        finalRot = Quaternion.Euler(90, -90, 0);
        for (int i = 0; i < 3; i++)
        {
            transform.rotation = Quaternion.RotateTowards(transform.rotation, finalRot, speed);
            yield return null;
        }
        shaking = false;
    }
}
