/*
 * Plays back a scripted route for a hint figure, one move per step, parsed from a string by
 * AddSteps. Update runs one coroutine at a time, guarded by the moving flag. It decrements the
 * current step's repeat count and moves to the next step when the count reaches zero. Past the
 * last step it hides the figure, plays its particles and destroys its parent. ShouldRewind waits
 * for the route to end before calling rewindTime.Rewind. Pushable blocks touched along the way are
 * shifted in the current step's direction.
 */
using UnityEngine;
using System.Collections;

public class hintQubeMovement : MonoBehaviour
{

    public Animator anim;
    bool moving;
    /// <summary>
    /// Index into the step arrays; -1 once every step is done.
    /// </summary>
    int currentStep;
    /// <summary>
    /// Degrees of roll per frame in Walk. With 9, one walk takes 90/9 = 10 frames.
    /// </summary>
    float speed;
    Vector3[] directions;
    int[] numberOfSteps;
    int[] moves;
    Transform floorBelow;

    /// <summary>
    /// Sampled by JumpDrop. Each entry's x gives the height and y gives the distance along the move
    /// direction, both halved before use.
    /// </summary>
    Vector2[] jumpPositions = new Vector2[]{
        new Vector2(0, 0), new Vector2(0, 0), new Vector2(0, 0),
        new Vector2(0, 0), new Vector2(0, 0), new Vector2(0, 0),
        new Vector2(0.07748f, 0.00153f), new Vector2(0.30462f, 0.01475f),
        new Vector2(0.62019f, 0.05566f), new Vector2(0.91254f, 0.13409f),
        new Vector2(1.10097f, 0.24657f), new Vector2(1.21345f, 0.40939f),
        new Vector2(1.29188f, 0.64304f), new Vector2(1.33278f, 0.91928f),
        new Vector2(1.34601f, 1.18593f), new Vector2(1.34754f, 1.40488f),
        new Vector2(1.26359f, 1.60947f), new Vector2(1.17377f, 1.81384f),
        new Vector2(1.04806f, 1.95499f), new Vector2(1, 2)};

    Vector2[] dropPositions = new Vector2[]{
        new Vector2(0, 0), new Vector2(0, 0), new Vector2(0, 0),
        new Vector2(0, 0), new Vector2(0, 0), new Vector2(0, 0),
        new Vector2(0.02966f, 0.07808f), new Vector2(0.11321f, 0.31118f),
        new Vector2(0.22048f, 0.64588f), new Vector2(0.30403f, 0.97545f),
        new Vector2(0.33369f, 1.21765f), new Vector2(0.29459f, 1.39633f),
        new Vector2(0.17393f, 1.55270f), new Vector2(-0.00922f, 1.68046f),
        new Vector2(-0.20678f, 1.78245f), new Vector2(-0.37672f, 1.86860f),
        new Vector2(-0.55867f, 1.93918f), new Vector2(-0.77559f, 1.98204f),
        new Vector2(-0.94301f, 1.99781f), new Vector2(-1, 2)
    };

    void Start()
    {
        moving = false;
        speed = 9;
        FindFloorBelow();
    }

    /// <summary>
    /// Steps are comma separated. In each token the first letter is the direction (R, L, B or F),
    /// the second is the move (W walk, J jump, D drop, S stay), and the rest is the repeat count.
    /// For example "RW2,FJ1" gives directions right then forward, moves 0 then 1, and counts 2 then
    /// 1.
    /// </summary>
    public void AddSteps(string steps)
    {
        // One more entry than there are commas.
        int length = 1;
        foreach (char ch in steps)
        {
            if (ch == ',')
            {
                length++;
            }
        }
        directions = new Vector3[length];
        numberOfSteps = new int[length];
        moves = new int[length];
        for (int i = 0; i < length; i++)
        {
            string step;
            if (steps.Contains(","))
            {
                // Takes the text before the first comma as this token and removes it, with its
                // comma, from the remaining string.
                step = steps.Remove(steps.IndexOf(','));
                steps = steps.Remove(0, steps.IndexOf(',') + 1);
            }
            else
            {
                step = steps;
                steps = string.Empty;
            }
            if (step[0] == 'R')
            {
                directions[i] = Vector3.right;
            }
            else if (step[0] == 'L')
            {
                directions[i] = Vector3.left;

            }
            else if (step[0] == 'B')
            {
                directions[i] = Vector3.back;

            }
            else if (step[0] == 'F')
            {
                directions[i] = Vector3.forward;
            }
            step = step.Remove(0, 1);
            if (step[0] == 'W')
            {
                moves[i] = 0;
            }
            else if (step[0] == 'J')
            {
                moves[i] = 1;
            }
            else if (step[0] == 'D')
            {
                moves[i] = 2;
            }
            else if (step[0] == 'S')
            {
                moves[i] = 3;
            }
            numberOfSteps[i] = int.Parse(step.Remove(0, 1));
        }
    }

    void Update()
    {
        if (!moving)
        {
            // While idle the figure is pinned 0.4 above its current tile.
            transform.position = floorBelow.position + 0.4f * Vector3.up;
        }

        // Skips finished steps, including ones given a count of 0, and ends the route after the
        // last one.
        if (currentStep >= 0 && numberOfSteps[currentStep] == 0)
        {
            if (numberOfSteps.Length > currentStep + 1)
            {
                currentStep++;
            }
            else
            {
                currentStep = -1;
            }
        }

        if (currentStep >= 0)
        {
            if ((numberOfSteps[currentStep] > 0) && !moving)
            {
                if (moves[currentStep] == 0)
                {
                    StartCoroutine(Walk(directions[currentStep]));
                }
                else if (moves[currentStep] == 1)
                {
                    StartCoroutine(JumpDrop("jump", directions[currentStep]));
                }
                else if (moves[currentStep] == 2)
                {
                    StartCoroutine(JumpDrop("drop", directions[currentStep]));
                }
                else
                {
                    StartCoroutine(Stay());
                }

                // The count drops when a move starts, so the step ends once its last move has been
                // launched.
                numberOfSteps[currentStep]--;
            }
        }
        else
        {
            foreach (MeshRenderer r in transform.parent.GetComponentsInChildren<MeshRenderer>())
            {
                r.enabled = false;
            }
            GetComponentInChildren<SkinnedMeshRenderer>().enabled = false;
            GetComponentInChildren<ParticleSystem>().Play();
            StartCoroutine(DelayedDestroy());
        }
    }

    public void ShouldRewind()
    {
        StartCoroutine(StartRewind());
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("HintBlock"))
        {
            blockPushing block = other.GetComponent<blockPushing>();
            // Passing its own transform makes the block record this figure as its pusher.
            block.ShiftBlock(directions[currentStep], transform);
        }
    }

    IEnumerator DelayedDestroy()
    {
        for (int i = 0; i < 5; i++)
        {
            yield return null;
        }
        Destroy(transform.parent.gameObject);
    }

    IEnumerator StartRewind()
    {
        // Polls each frame until Update has marked the route finished.
        while (currentStep != -1)
        {
            yield return null;
        }
        rewindTime.Rewind();
        for (int i = 0; i < 5; i++)
        {
            yield return null;
        }
        // Clears the hint flag five frames after the rewind.
        inputManager.showingHint = false;
    }

    void FindFloorBelow()
    {
        RaycastHit hit;
        // Layer mask 1 limits the ray to layer 0.
        Physics.Raycast(transform.position, Vector3.down, out hit, 0.7f, 1);
        floorBelow = hit.transform;
    }

    IEnumerator Walk(Vector3 dir)
    {
        moving = true;
        Vector3 axis = Vector3.forward;
        Vector3 initPos = transform.position;
        // Chooses the roll axis perpendicular to the move so the figure tips over its leading
        // edge.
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
        // Runs 10 frames at speed 9. Each frame rolls 9 degrees and moves a tenth of a unit. The
        // figure rises 0.04 per frame for the first five frames and sinks by the same amount for
        // the last five, so the net height change is zero.
        for (float i = 1; i <= (90 / speed); i++)
        {
            transform.Rotate(axis, speed);
            transform.position += dir / 90 * speed;

            if (i <= (45 / speed))
            {
                transform.position += Vector3.up * 0.2f / 45 * speed;
            }
            else
            {
                transform.position += Vector3.down * 0.2f / 45 * speed;
            }

            yield return null;
        }

        for (int i = 0; i < 2; i++)
        {
            yield return null;
        }

        // After a two-frame pause the figure is snapped to the exact tile and upright, removing
        // float drift.
        transform.position = initPos + dir;
        transform.rotation = Quaternion.identity;

        FindFloorBelow();
        moving = false;
    }

    IEnumerator JumpDrop(string m, Vector3 dir)
    {

        if (m == "jump")
        {
            anim.SetTrigger("jump");
        }
        else
        {
            anim.SetTrigger("drop");
        }
        moving = true;
        Vector3 initPos = transform.position;
        // Sets a fixed yaw for each of the four directions for the length of the move.
        if (dir == Vector3.left)
        {
            transform.rotation = Quaternion.Euler(0, 0, 0);
        }
        else if (dir == Vector3.forward)
        {
            transform.rotation = Quaternion.Euler(0, -90, 0);
        }
        else if (dir == Vector3.right)
        {
            transform.rotation = Quaternion.Euler(0, 180, 0);
        }
        else if (dir == Vector3.back)
        {
            transform.rotation = Quaternion.Euler(0, 90, 0);
        }
        // i takes the values 0, 1.8, 3.6 … 18, which is 11 frames, and sampled indices are 0, 1,
        // 3, 5, 7, 9, 10, 12, 14, 16 and 18. The leading zero entries keep the figure still for
        // its first four frames.
        for (float i = 0; i <= 19; i += 1.8f)
        {
            int p = (int)i;
            if (m == "jump")
            {
                transform.position = initPos + new Vector3(dir.x * jumpPositions[p].y, jumpPositions[p].x, dir.z * jumpPositions[p].y) / 2;
            }
            else if (m == "drop")
            {
                transform.position = initPos + new Vector3(dir.x * dropPositions[p].y, dropPositions[p].x, dir.z * dropPositions[p].y) / 2;
            }
            yield return null;
        }

        // Ends one unit along the direction and half a unit down for a drop or up for a jump, then
        // looks for the new tile.
        if (m == "drop")
        {
            transform.position = initPos + dir + Vector3.down * 0.5f;
        }
        else if (m == "jump")
        {
            transform.position = initPos + dir + Vector3.up * 0.5f;
        }
        transform.rotation = Quaternion.identity;
        FindFloorBelow();
        yield return null;
        moving = false;
    }

    /// <summary>
    /// Holds the figure in place for one frame per repeat.
    /// </summary>
    IEnumerator Stay()
    {
        moving = true;
        yield return null;

        moving = false;
    }
}
