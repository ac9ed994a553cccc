using UnityEngine;
using System.Collections;

/// <summary>
/// The player's cube: rolls, jumps and drops from cell to cell on input, pushes blocks and bursts. After
/// touching a tesseract it becomes its own past self, which replays its path while a copy plays on.
/// </summary>
public class movePlayer : MonoBehaviour
{
    bool current = true;
    // Made by travelling: reset destroys it.
    bool travelled;
    bool pastSelf;
    bool moving;
    bool exiting;
    bool shown = true;
    int travelTime;
    /// <summary>
    /// -2 means alive; otherwise the time at which the player burst.
    /// </summary>
    int deathTime = -2;
    Vector3 direction;
    Vector3 lastPosition;
    Transform floorBelow;
    soundManager sounds;
    headMovement head;
    timeDependentTransform recorder;

    void Awake()
    {
        sounds = GetComponent<soundManager>();
        head = transform.parent.Find("head").GetComponent<headMovement>();
        recorder = GetComponent<timeDependentTransform>();
    }

    void Start()
    {
        FindFloorBelow();
    }

    void Update()
    {
        if (stateManager.CompareState(stateManager.reset))
        {
            Reset();
            return;
        }
        if (stateManager.CompareState(stateManager.timeReverse) || stateManager.CompareState(stateManager.resetting))
        {
            // A move in progress is cut short; the recorder puts the player back.
            if (moving)
            {
                StopAllCoroutines();
                moving = false;
            }
            if (stateManager.GetTime() == 0)
                FindFloorBelow();
        }
        // Time run back before the burst brings the player back.
        if (deathTime != -2 && stateManager.GetTime() < deathTime)
            deathTime = -2;
        Show(deathTime == -2 && !(pastSelf && stateManager.GetTime() >= travelTime));
        if (current && stateManager.CompareState(stateManager.startingTimeForward))
            stateManager.SetState(stateManager.wait);

        if (pastSelf)
        {
            // The replayed step gives the direction that a push takes.
            Vector3 step = transform.position - lastPosition;
            if (Mathf.Abs(step.x) + Mathf.Abs(step.z) > 0.01f)
                direction = Mathf.Abs(step.x) > Mathf.Abs(step.z) ? Mathf.Sign(step.x) * Vector3.right : Mathf.Sign(step.z) * Vector3.forward;
            lastPosition = transform.position;
            return;
        }

        if (!stateManager.CompareState(stateManager.wait) && !stateManager.CompareState(stateManager.timeForward))
            return;
        // Standing still, the player rides the floor below it.
        if (!moving && floorBelow)
            transform.position = floorBelow.position + 0.4f * Vector3.up;

        floorMoveableInteraction floor = floorBelow ? floorBelow.parent.GetComponent<floorMoveableInteraction>() : null;
        if (!current || moving || exiting || deathTime != -2 || inputManager.showingHint || (floor && floor.IsMoving()))
            return;
        if (inputManager.inputUp)
            TryMove(Vector3.forward);
        else if (inputManager.inputDown)
            TryMove(Vector3.back);
        else if (inputManager.inputLeft)
            TryMove(Vector3.left);
        else if (inputManager.inputRight)
            TryMove(Vector3.right);
    }

    public bool IsCurrentPlayer()
    {
        return current;
    }

    public void SetExiting()
    {
        exiting = true;
    }

    public void Burst()
    {
        // Once a life.
        if (deathTime != -2)
            return;
        deathTime = stateManager.GetTime();
        shown = false;
        GetComponent<deathAnimation>().KillPlayer();
    }

    /// <summary>
    /// Leaves a copy as the current player where this one stands, and runs time back; this one replays its path.
    /// </summary>
    public void ReverseTimeStep()
    {
        GameObject copy = Instantiate(transform.parent.gameObject);
        copy.GetComponentInChildren<movePlayer>().travelled = true;
        current = false;
        pastSelf = true;
        travelTime = stateManager.GetTime();
        recorder.replay = true;
        lastPosition = transform.position;
        stateManager.SetState(stateManager.timeReverse);
    }

    /// <summary>
    /// Floor at the same level is walked to, half a unit up jumped to and half a unit down dropped to; a block
    /// or turret with room behind it is pushed. Anything else shakes the head.
    /// </summary>
    void TryMove(Vector3 dir)
    {
        RaycastHit hit;
        float rise = 0;
        bool free;
        if (Physics.Raycast(transform.position, dir, out hit, 1f))
        {
            blockPushing block = hit.collider.GetComponent<blockPushing>();
            if (block)
                free = !block.isDead() && !block.isThereSomethingAhead(dir);
            else
                free = hit.collider.CompareTag("Floor") && FloorAhead(dir, out rise) && rise > 0;
        }
        else
            free = FloorAhead(dir, out rise) && rise <= 0;

        if (!free)
        {
            head.Shake();
            return;
        }
        if (stateManager.CompareState(stateManager.wait))
            stateManager.SetState(stateManager.timeForward);
        sounds.PlaySound(0);
        StartCoroutine(Move(dir, rise));
    }

    bool FloorAhead(Vector3 dir, out float rise)
    {
        RaycastHit hit;
        rise = 0;
        if (!Physics.Raycast(transform.position + dir + 1.5f * Vector3.up, Vector3.down, out hit, 3f) || !hit.collider.CompareTag("Floor"))
            return false;
        rise = Mathf.RoundToInt((hit.transform.position.y - transform.position.y + 0.4f) * 2) / 2f;
        return Mathf.Abs(rise) <= 0.5f;
    }

    /// <summary>
    /// A walk rolls 90 degrees over ten frames, lifting 0.2 at its middle; a jump or drop arcs over ten frames.
    /// Then it snaps to the cell.
    /// </summary>
    IEnumerator Move(Vector3 dir, float rise)
    {
        moving = true;
        direction = dir;
        Vector3 from = transform.position;
        Vector3 axis = Vector3.Cross(Vector3.up, dir);
        for (int i = 1; i <= 10; i++)
        {
            float s = i / 10f;
            if (rise == 0)
            {
                transform.Rotate(axis, 9);
                transform.position = from + dir * s + Vector3.up * 0.2f * (i <= 5 ? i : 10 - i) / 5;
            }
            else
                transform.position = from + dir * s + Vector3.up * (rise * s + 0.6f * s * (1 - s));
            yield return null;
        }
        yield return null;
        transform.position = from + dir + Vector3.up * rise;
        transform.rotation = Quaternion.identity;
        FindFloorBelow();
        moving = false;
    }

    // Blocks are pushed on contact, so a past self that replays its path pushes too.
    void OnTriggerEnter(Collider other)
    {
        // The first move's contact may come before its timeForward request lands.
        if ((stateManager.CompareState(stateManager.wait) || stateManager.CompareState(stateManager.timeForward)) && other.CompareTag("Block") && (moving || pastSelf)
            && Vector3.Dot(other.transform.position - transform.position, direction) > 0.3f)
            other.GetComponent<blockPushing>().ShiftBlock(direction, transform);
    }

    void Reset()
    {
        if (travelled)
        {
            Destroy(transform.parent.gameObject);
            return;
        }
        StopAllCoroutines();
        moving = false;
        current = true;
        pastSelf = false;
        recorder.replay = false;
        deathTime = -2;
        Show(true);
        FindFloorBelow();
    }

    void Show(bool show)
    {
        if (show == shown)
            return;
        shown = show;
        GetComponentInChildren<SkinnedMeshRenderer>().enabled = show;
        foreach (MeshRenderer r in transform.parent.GetComponentsInChildren<MeshRenderer>())
            r.enabled = show;
        GetComponent<Collider>().enabled = show;
    }

    void FindFloorBelow()
    {
        RaycastHit hit;
        Physics.Raycast(transform.position, Vector3.down, out hit, 0.7f);
        floorBelow = hit.transform;
    }
}
