/*
 * Hides this mesh two seconds after start. The first time state 8 is seen, the mesh is shown again
 * and moved one unit above the main camera.
 */
using UnityEngine;

public class moveFloorUp : MonoBehaviour
{
    bool activated;

    void Start()
    {
        activated = false;
        Invoke("Disable", 2);
    }

    void Update()
    {
        if (stateManager.CompareState(8) && !activated)
        {
            GetComponent<MeshRenderer>().enabled = true;
            activated = true;
            transform.position = Camera.main.transform.position + Vector3.up;
        }
    }

    void Disable()
    {
        GetComponent<MeshRenderer>().enabled = false;
    }
}
