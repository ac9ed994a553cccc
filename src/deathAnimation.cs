/*
 * Shatters a player into eight physics pieces and then calls rewindTime.Rewind. Ghost pieces are
 * used unless this player is the one stateManager.FindPlayer returns. The rewind is delayed and
 * waits for state 3.
 */
using UnityEngine;

public class deathAnimation : MonoBehaviour
{
    public Rigidbody miniPlayerGhost;
    public Rigidbody miniPlayerPresent;
    /// <summary>
    /// Multiplies the random piece velocity, so with 4 the horizontal speeds fall in [-4, 4] and
    /// the vertical ones in [0, 4].
    /// </summary>
    public float range = 4.0f;
    Rigidbody miniPlayer;

    void Rewind()
    {
        if (stateManager.CompareState(3))
        {
            rewindTime.Rewind();
        }
        else
        {
            // Retries every 0.1 s until state 3 is reached.
            Invoke("Rewind", 0.1f);
        }
    }

    public void KillPlayer()
    {
        // Hides the player's skinned mesh and every mesh under its parent, and disables its
        // collider, so only the pieces stay visible.
        GetComponentInChildren<SkinnedMeshRenderer>().enabled = false;
        foreach (MeshRenderer r in transform.parent.GetComponentsInChildren<MeshRenderer>())
        {
            r.enabled = false;
        }
        GetComponentInChildren<Collider>().enabled = false;

        if (stateManager.FindPlayer().GetHashCode() == GetComponent<movePlayer>().GetHashCode())
        {
            miniPlayer = miniPlayerPresent;
        }
        else
        {
            miniPlayer = miniPlayerGhost;
        }
        for (int x = 0; x < 2; x++)
        {
            for (int y = 0; y < 2; y++)
            {
                for (int z = 0; z < 2; z++)
                {
                    Vector3 pos = transform.position;
                    // Same 2x2x2 layout as the block burst: offsets of ±0.25 horizontally and
                    // 0.125 or 0.625 vertically.
                    pos += new Vector3(x - 0.5f, y + 0.25f, z - 0.5f) / 2;
                    Rigidbody mini = (Instantiate(miniPlayer, pos, Quaternion.identity)) as Rigidbody;
                    mini.velocity = new Vector3(Random.Range(-1.0f, 1.0f), Random.Range(0.0f, 1.0f), Random.Range(-1.0f, 1.0f)) * range;
                }
            }
        }

        Invoke("Rewind", 1.5f);
    }
}
