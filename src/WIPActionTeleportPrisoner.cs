/*
 * Declares Start and Update with empty bodies, so attaching it adds no behaviour.
 */
using UnityEngine;

public class WIPActionTeleportPrisoner : MonoBehaviour
{

    void Start()
    {

    }

    void Update()
    {

    }
}
