/*
 * Gives scripted control over a character by forwarding turn, pose, healing, gesture and action
 * requests to the MovementController on the same object, and weapon state to an optional
 * EquipmentProvider. Movement is a flag: MoveOnAI and StopOnAI only set isMoving, and Update eases
 * the controller's speed toward defaultMovingSpeed or toward zero every frame. Each turn request
 * is resolved from the current facing into a 90 or 180 degree turn on the controller. Timed
 * sequences such as picking up an item or toggling the radio run as coroutines that switch the
 * controller's auto movement on or off around triggered animations.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(MovementController))]
public class AutoMovement : MonoBehaviour
{
    private MovementController movementController;
    /// <summary>
    /// May be null when no EquipmentProvider is attached; SetArmed and StopAnyAction check for
    /// that.
    /// </summary>
    private EquipmentProvider equipmentProvider;

    /// <summary>
    /// Set only by MoveOnAI and cleared by StopOnAI and StopMovementImidiately; Update reads it
    /// every frame.
    /// </summary>
    private bool isMoving;

    private float defaultMovingSpeed = 1.0f;

    /// <summary>
    /// Counts Heal(true) calls since the last StopAnyAction; steps 0, 1 and 2 select the start,
    /// middle and end of the sit-heal animation.
    /// </summary>
    private int sitHealingLevel;

    private void Awake()
    {
        movementController = GetComponent<MovementController>();
        equipmentProvider = GetComponent<EquipmentProvider>();
    }

    private void Update()
    {
        // Lerp with t = deltaTime * 3 closes a fraction of the remaining gap each frame: at 60 fps
        // t is about 0.05, so from speed 0 toward 1 the first frame gives 0.05 and the next about
        // 0.0975. Stopping uses the larger factor 4, so speed falls off faster than it rises.
        movementController.SetSpeed(isMoving ? Mathf.Lerp(movementController.GetSpeed(), defaultMovingSpeed, Time.deltaTime * 3f) : Mathf.Lerp(movementController.GetSpeed(), 0, Time.deltaTime * 4f));
    }

    public bool IsTurning()
    {
        return movementController.IsTurning();
    }

    public bool IsTurnedToPlayer()
    {
        GameObject player = GameObject.FindWithTag("Player");

        // Only x positions are compared: a player to the right requires facing right, otherwise
        // facing left, whatever the vertical facing.
        return player.transform.position.x > transform.position.x ? movementController.IsTurnedRight() : movementController.IsTurnedLeft();
    }

    public bool IsTurnedVertically()
    {
        return movementController.IsTurnedVertically();
    }

    public bool IsTurnedUp()
    {
        return movementController.IsTurnedUp();
    }

    public bool IsTurnedRight()
    {
        return movementController.IsTurnedRight();
    }

    public bool IsTurnedLeft()
    {
        return movementController.IsTurnedLeft();
    }

    public bool IsTurnedDown()
    {
        return movementController.IsTurnedDown();
    }

    public bool IsGesturing()
    {
        return movementController.IsGesturing();
    }

    public bool IsMoving()
    {
        return isMoving;
    }

    public bool IsMovingInFact()
    {
        // Unlike IsMoving, which reports the request, this checks the eased speed, which lags the
        // flag by several frames; 0.1 is the threshold.
        return movementController.GetSpeed() > 0.1f;
    }

    public void SetArmed(bool armed)
    {
        if(equipmentProvider != null)
        {
            equipmentProvider.SetArmed(armed);
        }
    }

    public void SetAutoMovement(bool on)
    {
        // Re-fetches the controller when the field is still null, as it is before Awake has run.
        if(movementController == null)
        {
            movementController = GetComponent<MovementController>();
        }
        movementController.SetAutoMovement(on);
    }

    public bool IsAutoMovement()
    {
        return movementController.IsAutoMovement();
    }

    public void SetRunning(bool run)
    {
        movementController.SetRunning(run);
    }

    public void SetCrouching(bool isCrouching)
    {
        if (isCrouching)
        {
            SitDown();
        }
        else
        {
            StandUp();
        }
    }

    public void SitDown()
    {
        movementController.SitDown();
    }

    public void StandUp()
    {
        movementController.StandUp();
    }

    public void OpenDoor()
    {
        movementController.OpenDoor();
    }

    public void Heal(bool sit)
    {
        if (sit)
        {
            // Levels above 2 match no case, so a fourth call before StopAnyAction only increments
            // the counter.
            switch (sitHealingLevel)
            {
                case 0:
                    movementController.SetSitHealStart(true);
                    break;
                case 1:
                    movementController.SetSitHealMiddle();
                    break;
                case 2:
                    movementController.SetSitHealEnd();
                    break;
            }

            sitHealingLevel++;
        }
        else
        {
            movementController.SetHealStand(true);
        }
    }

    /// <summary>
    /// Clears both heal states and restarts the sit-heal sequence at its first step; the weapon is
    /// shown again when there is a provider.
    /// </summary>
    public void StopAnyAction()
    {
        if (equipmentProvider != null)
        {
            equipmentProvider.ShowWeapon();
        }
        movementController.SetHealStand(false);
        movementController.SetSitHealStart(false);
        sitHealingLevel = 0;
    }

    public void TriggerGesture(string animatorTriggerName)
    {
        movementController.SetTrigger(animatorTriggerName);
    }

    /// <summary>
    /// The turn is chosen from the current facing: left and right need a 90 degree turn in opposite
    /// directions, down needs 180, and already facing up does nothing.
    /// </summary>
    public void TurnUpAI()
    {
        if (movementController.IsTurnedLeft())
        {
            movementController.TurnTo90(false);
        }
        else if (movementController.IsTurnedRight())
        {
            movementController.TurnTo90(true);
        }
        else if (movementController.IsTurnedDown())
        {
            movementController.TurnTo180();
        }
    }

    public void TurnDownAI()
    {
        if (movementController.IsTurnedLeft())
        {
            movementController.TurnTo90(true);
        }
        else if (movementController.IsTurnedRight())
        {
            movementController.TurnTo90(false);
        }
        else if (movementController.IsTurnedUp())
        {
            movementController.TurnTo180();
        }
    }

    /// <summary>
    /// withMove is handed to the controller before the turn; facing right needs 180, down and up a
    /// 90 degree turn, and already facing left leaves only the move flag set.
    /// </summary>
    public void TurnLeftAI(bool withMove = false)
    {
        movementController.SetMoveForTurn(withMove);
        if (movementController.IsTurnedRight())
        {
            movementController.TurnTo180();
        }
        else if (movementController.IsTurnedDown())
        {
            movementController.TurnTo90(false);
        }
        else if (movementController.IsTurnedUp())
        {
            movementController.TurnTo90(true);
        }
    }

    public void TurnRightAI(bool withMove = false)
    {
        movementController.SetMoveForTurn(withMove);
        if (movementController.IsTurnedLeft())
        {
            movementController.TurnTo180();
        }
        else if (movementController.IsTurnedDown())
        {
            movementController.TurnTo90(true);
        }
        else if (movementController.IsTurnedUp())
        {
            movementController.TurnTo90(false);
        }
    }

    /// <summary>
    /// Facing left delegates to TurnRightAI, vertical facing turns 180 directly, and any other
    /// facing goes through TurnLeftAI, which turns 180 from right.
    /// </summary>
    public void Turn180(bool withMove = false)
    {
        if (movementController.IsTurnedLeft())
        {
            TurnRightAI(withMove);
        }
        else if (movementController.IsTurnedVertically())
        {
            movementController.SetMoveForTurn(withMove);
            movementController.TurnTo180();
        }
        else
        {
            TurnLeftAI(withMove);
        }
    }

    public void Turn180WithoutAnimation()
    {
        if (movementController.IsTurnedVertically())
        {
            // Sets the target angle directly with no turn animation: up becomes 180 and down 0,
            // left becomes 90 and right 270, and the controller then faces it.
            movementController.DeclareAngle(movementController.IsTurnedUp() ? 180 : 0);
        }
        else
        {
            movementController.DeclareAngle(movementController.IsTurnedLeft() ? 90 : 270);
        }
        movementController.TurnToDeclaredAngle();
    }

    public void TurnToPlayer(bool withMove = false)
    {
        // A character tagged Player does not turn toward or away from itself, so the call returns
        // at once.
        if (CompareTag("Player"))
            return;

        GameObject player = GameObject.FindWithTag("Player");

        if (player.transform.position.x > transform.position.x)
        {
            TurnRightAI(withMove);
        }
        else
        {
            TurnLeftAI(withMove);
        }
    }

    public void TurnOutPlayer(bool withMove = false)
    {
        if (CompareTag("Player"))
            return;

        GameObject player = GameObject.FindWithTag("Player");

        if (player.transform.position.x > transform.position.x)
        {
            TurnLeftAI(withMove);
        }
        else
        {
            TurnRightAI(withMove);
        }
    }

    public void MoveOnAI(bool run = false)
    {
        // The current running state is ORed in, so a walk request never stops a run already under
        // way; only SetRunning and StopMovementImidiately clear it.
        movementController.SetRunning(run || movementController.IsRunning());
        isMoving = true;
    }

    public void SetDefaultMovingSpeed(float speed)
    {
        // Clamped to 0..2, so 3.5 becomes 2 and -1 becomes 0; the same value is passed on to the
        // controller.
        defaultMovingSpeed = Mathf.Clamp(speed, 0f, 2f);
        movementController.SetDefaultSpeed(defaultMovingSpeed);
    }

    public void StopOnAI()
    {
        // Only clears the flag; Update then eases the speed down over the following frames.
        isMoving = false;
    }

    public void StopMovementImidiately()
    {
        isMoving = false;
        movementController.SetSpeed(0f);
        movementController.SetRunning(false);
    }

    public bool IsInAction()
    {
        return movementController.IsInAction();
    }

    public void PickUpItem(ItemBehaviour.ItemPosition itemPosition, GameObject itemObject)
    {
        StartCoroutine(TurnUpAndPickUpItem(itemPosition, itemObject));
    }

    private IEnumerator TurnUpAndPickUpItem(ItemBehaviour.ItemPosition itemPosition, GameObject itemObject)
    {
        SetAutoMovement(true);
        // The character turns up only when within 0.5 units of the item on x; otherwise the pickup
        // plays in the current facing.
        if (Mathf.Abs(transform.position.x - itemObject.transform.position.x) < 0.5f)
        {
            TurnUpAI();
            // IsTurning is polled only after two frame ends, giving the turn started by TurnUpAI
            // time to register before the loop can see it as finished.
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
            while (IsTurning())
            {
                yield return null;
            }
        }
        switch (itemPosition)
        {
            case ItemBehaviour.ItemPosition.Top:
                movementController.SetTrigger("PickUpTop");
                break;
            case ItemBehaviour.ItemPosition.Mid:
                movementController.SetTrigger("PickUpMid");
                break;
            case ItemBehaviour.ItemPosition.Bot:
                movementController.SetTrigger("PickUpBot");
                break;
        }
        // The item is destroyed 0.8 s after the trigger, while auto movement is released at 0.5 s,
        // so control returns before the item disappears.
        Destroy(itemObject, 0.8f);
        yield return new WaitForSeconds(0.5f);
        SetAutoMovement(false);
    }

    public void UnlockDoor(bool success)
    {
        movementController.SetTrigger(success ? "UnlockDoor" : "LockedDoor");
    }

    public void ShootReaction()
    {
        movementController.SetTrigger("ReactionShoot");
    }

    public void SetRadio()
    {
        // With auto movement on, the coroutine plays RadioOff and turns auto movement off after 1
        // s; with it off, it plays RadioOn and turns it on with no delay.
        StartCoroutine(DelayedAutoMovement(movementController.IsAutoMovement() ? 1f : 0f, !movementController.IsAutoMovement()));
    }

    private IEnumerator DelayedAutoMovement(float delay, bool auto)
    {
        // Runs synchronously inside StartCoroutine, before SetAutoMovement, so the state read here
        // matches the one SetRadio saw.
        movementController.SetTrigger(!movementController.IsAutoMovement() ? "RadioOn" : "RadioOff");
        yield return new WaitForSeconds(delay);
        SetAutoMovement(auto);
    }

    public void SetFalling()
    {
        movementController.SetTrigger("ReactionBoom");
    }

    public void SetSurprised()
    {
        movementController.SetTrigger("Surprise");
    }

    public void SetBool(string moveindoor, bool b)
    {
        movementController.SetBool(moveindoor, b);
    }
}
