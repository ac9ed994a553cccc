/*
 * Drives a pushable block that slides one unit when shifted, falls when it loses its floor, and
 * bursts into eight physics pieces on collision. Each frame Update reads the global state from
 * stateManager: in state 3 an idle block rides its floor tile, in states 5 and 6 it is reset or
 * revived according to the recorded time, and in state 7 it is fully restored. ShiftBlock starts
 * the sliding coroutine and records which transform pushed the block, and OnTriggerEnter decides
 * when to burst, land or ignore a contact. The block counts as alive while deathTime holds the
 * sentinel -2.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class blockPushing : MonoBehaviour
{

    /// <summary>
    /// Prefab cloned eight times by Burst.
    /// </summary>
    public Rigidbody miniBlock;

    /// <summary>
    /// True only while ShiftBlockCoroutine is running.
    /// </summary>
    bool moving;
    /// <summary>
    /// The stateManager time at which the block burst, or -2 while it is alive.
    /// </summary>
    int deathTime;
    /// <summary>
    /// Hash code of the transform that started the current push, or 0 when no push is active.
    /// </summary>
    int movingPlayerHashCode;
    /// <summary>
    /// Block yaw relative to the floor tile below, in multiples of 90 degrees, so the block can
    /// follow a rotating tile.
    /// </summary>
    int initialRotation;
    /// <summary>
    /// Shared by isThereSomethingAhead and FindFloorBelow, so each raycast overwrites the other's
    /// result.
    /// </summary>
    RaycastHit hit;
    Transform floorBelow;
    Rigidbody rb;
    soundManager sounds;

    void Awake()
    {
        moving = false;
        rb = GetComponent<Rigidbody>();
        sounds = GetComponent<soundManager>();
    }

    void Start()
    {
        FindFloorBelow();
        deathTime = -2;
        initialRotation = (int)transform.rotation.eulerAngles.y;
    }

    void Update()
    {
        if (stateManager.CompareState(3))
        {
            // An idle block is snapped onto its tile and turned with it, keeping the relative yaw
            // worked out by SetBlockRotation.
            if (!moving && floorBelow)
            {
                transform.position = floorBelow.position;
                var rot = (int)floorBelow.rotation.eulerAngles.y + initialRotation;
                transform.rotation = Quaternion.Euler(0, rot, 0);
            }
        }
        else if (stateManager.CompareState(5) || stateManager.CompareState(6))
        {
            // At time 0 the block forgets its pusher, stops being physical, and takes the tile and
            // yaw found where it now stands.
            if (stateManager.GetTime() == 0)
            {
                movingPlayerHashCode = 0;
                FindFloorBelow();
                StandBlockSettings();
                SetBlockRotation();
            }
            else if (stateManager.GetTime() < deathTime && deathTime != -2)
            {
                ShowBlock();
                deathTime = -2;
            }
            // Cancels a slide that is partway through so it does not carry on in these states.
            if (moving)
            {
                StopAllCoroutines();
                moving = false;
            }
        }
        else if (stateManager.CompareState(7))
        {
            FindFloorBelow();
            ShowBlock();
            SetBlockRotation();
            deathTime = -2;
            movingPlayerHashCode = 0;
        }
    }

    public bool isThereSomethingAhead(Vector3 dir)
    {
        // The ray starts 0.3 above the pivot and reaches one unit, which is the length of one
        // push.
        if (Physics.Raycast(transform.position + Vector3.up * 0.3f, dir, out hit, 1.0f))
        {
            return true;
        }
        return false;
    }

    public int WhichPlayer()
    {
        return movingPlayerHashCode;
    }

    public bool isDead()
    {
        // -2 is the alive sentinel; any other value is the time of the burst.
        if (deathTime == -2)
        {
            return false;
        }
        return true;
    }

    public void Burst()
    {
        // Recording the time lets Update revive the block once time goes back past this moment.
        deathTime = stateManager.GetTime();
        StandBlockSettings();
        HideBlock();

        // Spawns a 2x2x2 grid of pieces: x and z offsets are ±0.25, and y offsets are 0.125 or
        // 0.625 above the pivot. Each piece gets a random velocity in [-2, 2] on x and z and [0,
        // 2] on y.
        for (int x = 0; x < 2; x++)
        {
            for (int y = 0; y < 2; y++)
            {
                for (int z = 0; z < 2; z++)
                {
                    Vector3 pos = transform.position;
                    pos += new Vector3(x - 0.5f, y + 0.25f, z - 0.5f) / 2;
                    Rigidbody mini = (Instantiate(miniBlock, pos, Quaternion.identity)) as Rigidbody;
                    mini.velocity = new Vector3(Random.Range(-1.0f, 1.0f), Random.Range(0.0f, 1.0f), Random.Range(-1.0f, 1.0f)) * 2;
                }
            }
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (stateManager.CompareState(3) || stateManager.CompareState(9))
        {
            if (other.CompareTag("Player"))
            {
                // A falling block that lands on a player from above bursts both of them.
                if (rb.useGravity)
                {
                    if (transform.position.y > other.transform.position.y)
                    {
                        Burst();
                        other.GetComponent<movePlayer>().Burst();
                    }
                }
                if (moving)
                {
                    // A moving block that touches any player other than its pusher bursts.
                    if (movingPlayerHashCode != other.transform.GetHashCode())
                    {
                        Burst();
                    }
                }
            }
            else if (other.CompareTag("Plane") || other.CompareTag("Tesseract") || other.CompareTag("Block"))
            {
                Burst();
            }
            else if (other.CompareTag("Floor"))
            {
                // A falling block that reaches a floor trigger stops its physics and snaps to the
                // trigger's parent, which is taken to be the tile position.
                if (rb.useGravity)
                {
                    StandBlockSettings();
                    transform.position = other.transform.parent.position;
                    FindFloorBelow();
                }
            }
            else if (other.CompareTag("HintBlock"))
            {
                // Only another pushable block bursts this one; other objects tagged HintBlock are
                // ignored.
                if (other.GetComponent<blockPushing>())
                {
                    Burst();
                }
            }
        }
    }

    /// <summary>
    /// Gives the block non-kinematic physics with gravity. OnTriggerEnter uses useGravity to tell
    /// whether the block is falling.
    /// </summary>
    void FallBlockSettings()
    {
        rb.useGravity = true;
        rb.isKinematic = false;
    }

    void StandBlockSettings()
    {
        rb.useGravity = false;
        rb.isKinematic = true;
    }

    void ShowBlock()
    {
        GetComponent<Collider>().enabled = true;
        foreach (Transform child in transform)
        {
            child.gameObject.SetActive(true);
        }
    }

    void HideBlock()
    {
        GetComponent<Collider>().enabled = false;
        foreach (Transform child in transform)
        {
            child.gameObject.SetActive(false);
        }
    }

    void FindFloorBelow()
    {
        // Casts from 0.6 above the pivot for 0.7, so it hits only something within 0.1 below the
        // pivot. When the ray finds nothing, floorBelow is left empty.
        Physics.Raycast(transform.position + 0.6f * Vector3.up, Vector3.down, out hit, 0.7f);
        floorBelow = hit.transform;
    }

    void SetBlockRotation()
    {
        // Rounds the yaw to the nearest multiple of 90 using integer steps. For example 100 gives
        // 100/45=2, then 3, then 3/2=1, so 90, and 350 gives 7, then 8, then 4, so 360.
        var rot = (int)transform.rotation.eulerAngles.y;
        rot /= 45;
        rot++;
        rot /= 2;
        initialRotation = rot * 90;

        // Subtracting the tile's rounded yaw makes initialRotation relative to the tile. Without a
        // tile the yaw stays absolute.
        if (floorBelow)
        {
            rot = (int)floorBelow.rotation.eulerAngles.y;
            rot /= 45;
            rot++;
            rot /= 2;
            initialRotation -= rot * 90;
        }
    }

    public void ShiftBlock(Vector3 dir, Transform other)
    {
        // The pusher is recorded even when a slide is already under way, but a second slide is
        // never started.
        movingPlayerHashCode = other.GetHashCode();
        if (!moving)
            StartCoroutine(ShiftBlockCoroutine(dir));
    }

    IEnumerator ShiftBlockCoroutine(Vector3 dir)
    {
        // Covers one unit over six frames as 0.1, 0.1, 0.1, 0.2, 0.2, 0.2, then snaps to the exact
        // target to remove float drift.
        sounds.PlaySound(0, 1f);
        moving = true;
        Vector3 initialPosition = transform.position;
        transform.position += dir / 10;
        yield return null;

        transform.position += dir / 10;
        yield return null;

        transform.position += dir / 10;
        yield return null;

        transform.position += dir / 5;
        yield return null;

        transform.position += dir / 5;
        yield return null;

        transform.position += dir / 5;
        yield return null;

        transform.position = initialPosition + dir;

        FindFloorBelow();
        SetBlockRotation();
        // With no tile under its new position the block switches to gravity and falls.
        // OnTriggerEnter then catches it on a floor trigger or bursts it.
        if (!floorBelow)
        {
            FallBlockSettings();
        }

        moving = false;
        movingPlayerHashCode = 0;
    }
}
