/*
 * Moves the camera smoothly each frame, either following the player at the offset it had at start
 * or easing toward a fixed glancing pose. Whether it is glancing and how fast it eases are static,
 * so SetGlance changes them for every instance.
 */
using UnityEngine;

public class cameraMovement : MonoBehaviour
{
    public Vector3 startPosition;

    Vector3 playerPosition;
    Vector3 relCameraPos;
    Vector3 finalPosition;
    Vector3 glancingPosition;
    Vector3 glancingPoint;
    static bool glancing;
    static float smooth = 2;
    static float smoothRotation = 2;

    void Awake()
    {
        playerPosition = GameObject.FindGameObjectWithTag("Player").transform.position;
        // Offset between the configured start position and the player's first position, kept for
        // the rest of the follow.
        relCameraPos = startPosition - playerPosition;
        glancingPosition = transform.position;
        glancingPoint = transform.forward;
        SetGlance(true);
    }

    void Update()
    {
        if (!glancing)
        {
            playerPosition = stateManager.FindPlayer().transform.position;

            if (stateManager.CompareState(3))
            {
                SmoothTranslate(playerPosition + relCameraPos);
                SmoothLookAt(playerPosition);
            }
            else if (!stateManager.CompareState(8))
            {
                SetGlance(true);
            }
        }
        else
        {
            SmoothTranslate(glancingPosition);
            SmoothLookAt(transform.position + glancingPoint);
        }
    }

    void SmoothTranslate(Vector3 pos)
    {
        // Moves a fraction smooth·deltaTime of the remaining gap each frame. At 2.0 and 30 fps
        // that is about 6.7%, so the camera slows as it nears its target.
        finalPosition = pos - transform.position;
        transform.position += Vector3.Lerp(Vector3.zero, finalPosition, smooth * Time.deltaTime);
    }

    void SmoothLookAt(Vector3 pos)
    {
        pos -= transform.position;
        Quaternion finalRot = Quaternion.LookRotation(pos, Vector3.up);
        transform.rotation = Quaternion.Lerp(transform.rotation, finalRot, smoothRotation * Time.deltaTime);
    }

    public static void SetGlance(bool set)
    {
        glancing = set;
        // Glancing uses slower turning and faster travel than following.
        if (set)
        {
            smoothRotation = 0.5f;
            smooth = 2.5f;
        }
        else
        {
            smoothRotation = 1.0f;
            smooth = 2.0f;
        }
    }

    public static bool GetGlance()
    {
        return glancing;
    }
}
