/*
 * A door trigger that, on the use input while the player is inside, walks the player in, fades the
 * character's renderers to black, moves them to the linked secondDoor's point, turns them around
 * and fades back to white. OnTriggerEnter and OnTriggerExit track the player and the icon and
 * toggle the component's enabled flag, which adds or removes the use-input subscription through
 * OnEnable and OnDisable. workEnabled gates use and is cleared for the whole transfer.
 */
using DorvoTec;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SecondFloorDoor : MonoBehaviour
{
    public bool workEnabled;

    [SerializeField]
    private IconAction icon_in;

    [SerializeField]
    private Vector3 positionForPlayer;

    [SerializeField]
    private SecondFloorDoor secondDoor;

    [SerializeField]
    private int standartPosZNegModifier;

    private bool isExecutingNow;
    private GameObject player;

    private void OnEnable()
    {
        InputManager.onUse += Use;
    }

    public Vector3 GetPositionForPlayer()
    {
        // When positionForPlayer is left at zero, the arrival point is the door position plus
        // standartPosZNegModifier along world forward; for example, -2 gives 2 units toward -z.
        if (positionForPlayer == Vector3.zero) return transform.position + Vector3.forward * standartPosZNegModifier;
        return positionForPlayer;
    }

    private void OnDisable()
    {
       InputManager.onUse -= Use; 
    }

    private void Use()
    {
        // Also blocks a second use while UseDoor runs, because UseDoor clears workEnabled.
        if (!workEnabled) return;
        if (player != null)
        {
            StartCoroutine(UseDoor());
        }
    }

    private IEnumerator UseDoor()
    {
        isExecutingNow = true;
        workEnabled = false;

        Renderer[] meshes = player.GetComponentsInChildren<Renderer>();

        AutoMovement autoMovement = player.GetComponent<AutoMovement>();
        autoMovement.SetAutoMovement(true);
        autoMovement.TurnUpAI();
        // Checks the turn every two frames until it ends; a second TurnUpAI runs if the first did
        // not leave the character facing up.
        do
        {
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
        } while (autoMovement.IsTurning());

        if (!autoMovement.IsTurnedUp())
        {
            autoMovement.TurnUpAI();
            do
            {
                yield return new WaitForEndOfFrame();
                yield return new WaitForEndOfFrame();
            } while (autoMovement.IsTurning());
        }
        autoMovement.MoveOnAI(false);
        autoMovement.SetBool("MoveInDoor", true);

        // Each frame lerps every material toward black at 2 × deltaTime, and the first renderer's
        // red channel alone decides the stop below 0.1, so the player needs at least one renderer.
        do
        {
            foreach (Renderer mesh in meshes)
            {
                mesh.material.color = Color.Lerp(mesh.material.color, Color.black, Time.deltaTime * 2);
            }
            yield return new WaitForEndOfFrame();
        } while (meshes[0].material.color.r > 0.1f);
        // The teleport happens while the character is faded to black.
        player.transform.position = secondDoor.GetPositionForPlayer();

        autoMovement.Turn180WithoutAnimation();

        do
        {
            foreach (Renderer mesh in meshes)
            {
                mesh.material.color = Color.Lerp(mesh.material.color, Color.white, Time.deltaTime * 2);
            }
            yield return new WaitForEndOfFrame();
        } while (meshes[0].material.color.r < 0.9f);

        // Sets exact white, because the lerp loop stops at red 0.9.
        foreach (Renderer mesh in meshes)
        {
            mesh.material.color = Color.white;
        }

        autoMovement.StopOnAI();
        autoMovement.SetAutoMovement(false);
        autoMovement.SetBool("MoveInDoor", false);

        isExecutingNow = false;
        workEnabled = true;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag.Equals("Player"))
        {
            player = other.gameObject;
            icon_in.OffAnimation(false);
            if (workEnabled)
            {
                icon_in.OnAnimation();
            }
            // While the player is inside, the component, and so the use subscription, is active
            // only if workEnabled is set.
            enabled = workEnabled;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag.Equals("Player"))
        {
            // During a transfer the player reference is kept, because UseDoor still reads it for
            // the teleport.
            if (!isExecutingNow)
            {
                player = null;
            }
            icon_in.OffAnimation(false);
            enabled = false;
        }
    }
}
