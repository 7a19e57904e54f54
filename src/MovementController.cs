/*
 * Drives a character's Animator from horizontal input or from outside calls, and keeps the
 * transform on one of four fixed yaw rotations. Each frame Update probes for walls, reads input
 * unless auto movement is on, updates the animator, then eases the rotation after a turn. Facing
 * is held as nowTurnedVertically plus nowTurnedToLeft or nowTurnedToUp, while the was* copies hold
 * the facing last applied. ApplyToAnimator compares the two sets to fire a 180 or 90 degree turn
 * trigger, and that turn blocks input facing until StopTurning's delayed coroutine releases it and
 * snaps to the final yaw.
 */
using DorvoTec;
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class MovementController : MonoBehaviour
{
    /// <summary>
    /// Animator parameter names set by this class; each has to exist in the Animator Controller
    /// with the matching parameter type.
    /// </summary>
    public const string ANIMATOR_FLOAT_SPEED = "Speed";
    public const string ANIMATOR_TRIGGER_TURN180 = "Turn180";
    public const string ANIMATOR_TRIGGER_TURN90R = "Turn90R";
    public const string ANIMATOR_TRIGGER_TURN90L = "Turn90L";
    public const string ANIMATOR_BOOL_MOVING = "Moving";
    public const string ANIMATOR_BOOL_SIT = "Sit";
    public const string ANIMATOR_BOOL_RUNNING = "Running";
    public const string ANIMATOR_BOOL_ON_STAIRS = "OnStairs";
    public const string ANIMATOR_BOOL_ON_STAIRS_UP = "OnStairsUp";
    public const string ANIMATOR_BOOL_HEAL = "Heal";
    public const string ANIMATOR_BOOL_HEAL_SIT = "HealSit";
    /// <summary>
    /// SetSitHealMiddle appends "0" or "1" to this name, so the controller uses HealSitMiddle0 and
    /// HealSitMiddle1.
    /// </summary>
    public const string ANIMATOR_TRIGGER_MIDDLE_HEALING = "HealSitMiddle";
    public const string ANIMATOR_TRIGGER_END_HEALING = "HealSitEnd";
    public const string ANIMATOR_TRIGGER_OPEN_DOOR = "OpenDoor";
    public const string ANIMATOR_BOOL_WEAPON_ARMED = "Armed";
    public const string ANIMATOR_BOOL_WEAPON_IN_HAND = "WithWeapon";
    public const string ANIMATOR_BOOL_WOUNDED = "Wounded";


    /// <summary>
    /// Horizontal facing: true means yaw 270 and false means yaw 90. It is only read as the facing
    /// while nowTurnedVertically is false.
    /// </summary>
    [SerializeField] private bool nowTurnedToLeft;
    [SerializeField] private bool isRunning;
    /// <summary>
    /// While true, Update skips ReadInput, so speed and facing change only through the public
    /// setters.
    /// </summary>
    [SerializeField] private bool isAutoMovement;
    [SerializeField] private bool isWounded;

    private Animator animator;
    /// <summary>
    /// Set when a turn trigger fires and cleared 0.3 s after StopTurning; while set,
    /// ApplyToAnimator does not snap the rotation.
    /// </summary>
    private bool isTurning;
    private bool isInAction;
    /// <summary>
    /// Enables the easing in AdditionalMovement between a StopTurning call and its delayed
    /// coroutine.
    /// </summary>
    private bool isAdditionalTurning;
    private bool onStairs;
    private bool isSit;
    private bool isGesturing;
    /// <summary>
    /// Stairs direction passed in by SetOnStairs; it is combined with the facing to set OnStairsUp.
    /// </summary>
    private bool stairsRtl;
    /// <summary>
    /// Signed axis value. In ReadInput its sign picks the facing, and its magnitude feeds the Speed
    /// parameter.
    /// </summary>
    private float horisontalAxisValue;
    /// <summary>
    /// Extra speed, eased between 0 and 1 while running and added on top of Speed.
    /// </summary>
    private float runningSpeedAddition;
    /// <summary>
    /// The was* fields hold the facing already applied to the animator; any mismatch with now*
    /// makes ApplyToAnimator fire a turn trigger.
    /// </summary>
    private bool wasTurnedToLeft;
    private bool nowTurnedToUp;
    private bool wasTurnedToUp;
    private bool nowTurnedVertically;
    private bool wasTurnedVertically;
    /// <summary>
    /// Sampled every 0.1 s by SavePreviousPositionCoroutine; Moving is true while the current
    /// position differs from this sample.
    /// </summary>
    private Vector3 previousPosition;
    /// <summary>
    /// Forces Moving to true during an auto-movement 180 turn; cleared on the next frame that has
    /// no pending turn on the same axis.
    /// </summary>
    private bool moveForTurn;
    private Quaternion leftRotation,
        rightRotation,
        topRotation,
        downRotation;

    private EquipmentProvider equipmentProvider;

    /// <summary>
    /// While true, every place that writes transform.rotation from the facing flags skips the
    /// write.
    /// </summary>
    private bool dontFixAngle;
    /// <summary>
    /// -1 means no middle healing clip has been picked in the current sit heal.
    /// </summary>
    private int lastMiddleHealing = -1;
    /// <summary>
    /// Cap on the axis magnitude used for Speed while not running.
    /// </summary>
    private float defaultSpeed = 0.7f;
    /// <summary>
    /// While false, ReadInput still updates the speed but leaves the facing unchanged.
    /// </summary>
    private bool isReadingInputRotation = true;
    private bool isRightWall = false;
    private bool isLeftWall = false;

    /// <summary>
    /// Offsets added to the left-hand weapon point for unarmed IK; Start overwrites any value set
    /// in the inspector.
    /// </summary>
    public Vector3 forUnarmedWeaponHandRight;
    public Vector3 forUnarmedWeaponHandLeft;

    private void Start()
    {
        animator = GetComponent<Animator>();
        equipmentProvider = GetComponent<EquipmentProvider>();
        // equipmentProvider is used at once, so Start throws if the GameObject has no
        // EquipmentProvider.
        equipmentProvider.InjectMovementController(this);
        animator.SetBool(ANIMATOR_BOOL_WEAPON_ARMED, equipmentProvider.IsArmed());
        this.forUnarmedWeaponHandRight = new Vector3(-19.08f, 11.73f, 13.15f);
        this.forUnarmedWeaponHandLeft = new Vector3(-14.39f, -0.99f, 3.32f);
        // Syncs the applied facing with the serialized one. Without this, nowTurnedToLeft = true
        // from the inspector against wasTurnedToLeft = false would fire Turn180 on the first
        // frame.
        wasTurnedToLeft = nowTurnedToLeft;
        InitializeConstants();
        // This sampler runs for the component's lifetime.
        StartCoroutine(SavePreviousPositionCoroutine());
    }

    private void Update()
    {
        // Walls are probed before input so this frame's clamp uses this frame's hit; the animator
        // is updated after input is read.
        CheckWalls();
        if (!isAutoMovement)
        {
            ReadInput();
        }
        ApplyToAnimator();
        AdditionalMovement();
    }

    private void CheckWalls()
    {
        RaycastHit hit;

        // The ray reaches one unit ahead and can only hit colliders on layer 18.
        if (Physics.Raycast(transform.position, transform.forward, out hit, 1, 1 << 18))
        {
            // A WallL hit sets the left flag, so ReadInput then clamps the axis to 0..1.
            if (hit.collider.CompareTag("WallL"))
            {
                isLeftWall = true;
                isRightWall = false;
                return;
            }
            if (hit.collider.CompareTag("WallR"))
            {
                isLeftWall = false;
                isRightWall = true;
                return;
            }
        }
        // No hit, or a hit with neither tag, clears both flags.
        isLeftWall = false;
        isRightWall = false;
    }

    /// <summary>
    /// Left-hand IK applies only while a weapon is in hand and the character is neither gesturing
    /// nor on stairs.
    /// </summary>
    private void OnAnimatorIK(int layerIndex)
    {
        if (!isGesturing && !onStairs && animator.GetBool(ANIMATOR_BOOL_WEAPON_IN_HAND))
        {
            // A zero grip point from the provider counts as no grip, and the IK weights are left
            // as they were.
            if (equipmentProvider.GetWeaponLeftHandPosition(IsTurnedRight()) != Vector3.zero)
            {
                // The target is lerped from the current IK position each frame, so the hand eases
                // toward the grip. With t = deltaTime*5 at 60 fps, each frame covers about 8% of
                // the gap; the rate is 2 while turning.
                animator.SetIKPositionWeight(AvatarIKGoal.LeftHand, 1f);
                animator.SetIKPosition(AvatarIKGoal.LeftHand, animator.GetBool(ANIMATOR_BOOL_WEAPON_ARMED) ?
                    Vector3.Lerp(animator.GetIKPosition(AvatarIKGoal.LeftHand), equipmentProvider.GetWeaponLeftHandPosition(IsTurnedDown() || IsTurnedRight()) - Vector3.left / 5 - Vector3.back / 5, Time.deltaTime * (isTurning ? 2 : 5)) : //вариант когда игрок вооружён
                    Vector3.Lerp(animator.GetIKPosition(AvatarIKGoal.LeftHand), equipmentProvider.GetWeaponLeftHandPosition() + (IsTurnedRight() ? forUnarmedWeaponHandRight : -forUnarmedWeaponHandLeft), Time.deltaTime * (CompareTag("Player") ? 0.4f : 0.8f))); //вариант когда игрок не вооружён
            }
        }
        else
        {
            // Outside those conditions the left hand gets no IK.
            animator.SetIKPositionWeight(AvatarIKGoal.LeftHand, 0f);
            animator.SetIKRotationWeight(AvatarIKGoal.LeftHand, 0f);
        }
    }

    private void InitializeConstants()
    {
        // IsTurnedLeft, IsTurnedRight, IsTurnedUp and IsTurnedDown test for these four yaws within
        // ±5 degrees.
        leftRotation = Quaternion.Euler(0, 270, 0);  // y = 270
        rightRotation = Quaternion.Euler(0, 90, 0);   // y = 90,
        topRotation = Quaternion.Euler(0, 0, 0);    // y = 0
        downRotation = Quaternion.Euler(0, 180, 0); // y = 180
    }

    public float GetSpeed()
    {
        return horisontalAxisValue;
    }

    public bool IsTurning()
    {
        return isTurning;
    }

    public bool IsGesturing()
    {
        return this.isGesturing;
    }

    public bool IsInAction()
    {
        return isInAction;
    }

    public bool IsTurnedLeft()
    {
        return transform.rotation.eulerAngles.y > 265 && transform.rotation.eulerAngles.y < 275;
    }

    public bool IsTurnedRight()
    {
        return transform.rotation.eulerAngles.y > 85 && transform.rotation.eulerAngles.y < 95;
    }

    public bool IsTurnedUp()
    {
        // The up window wraps around 0, so it uses OR; for example, y = 358 counts as up.
        return transform.rotation.eulerAngles.y > 355 || transform.rotation.eulerAngles.y < 5;
    }

    public bool IsTurnedDown()
    {
        return transform.rotation.eulerAngles.y > 175 && transform.rotation.eulerAngles.y < 185;
    }

    /// <summary>
    /// Returns the intended facing flag, not the actual transform angle.
    /// </summary>
    public bool IsTurnedVertically()
    {
        return nowTurnedVertically;
    }

    public bool IsAutoMovement()
    {
        return isAutoMovement;
    }

    public void SetTrigger(string triggerName)
    {
        // Marks the character as gesturing, which turns off left-hand IK until StopGesture is
        // called.
        this.isGesturing = true;
        animator.SetTrigger(triggerName);
    }

    public void SetGesturing()
    {
        this.isGesturing = true;
    }

    public void SetRunning(bool run)
    {
        isRunning = run;
    }

    public void SetMoveForTurn(bool move)
    {
        moveForTurn = move;
    }

    public void SetSpeed(float speed)
    {
        // Clamped to 0..2. ApplyToAnimator then caps the magnitude at 1 or defaultSpeed before
        // adding the running extra.
        this.horisontalAxisValue = Mathf.Clamp(speed, 0, 2);
    }

    public void SetDefaultSpeed(float speed)
    {
        this.defaultSpeed = speed;
    }

    public void SetHealStand(bool healing)
    {
        // isInAction mirrors the heal bool that was set last.
        this.isInAction = healing;
        animator.SetBool(ANIMATOR_BOOL_HEAL, healing);
    }

    public void SetSitHealStart(bool healing)
    {
        this.isInAction = healing;
        animator.SetBool(ANIMATOR_BOOL_HEAL_SIT, healing);
        if (!healing)
        {
            // Ending a sit heal resets the pick, so the next session starts at random again.
            this.lastMiddleHealing = -1;
        }
    }

    public void SetSitHealMiddle()
    {
        if (lastMiddleHealing == -1)
        {
            // The int overload of Random.Range excludes its max, so the first pick is 0 or 1.
            // Later calls alternate, for example 1, 0, 1.
            this.lastMiddleHealing = Random.Range(0, 2);
        }
        else
        {
            this.lastMiddleHealing = lastMiddleHealing == 0 ? 1 : 0;
        }
        animator.SetTrigger(ANIMATOR_TRIGGER_MIDDLE_HEALING + lastMiddleHealing);
    }

    public void SetSitHealEnd()
    {
        animator.SetTrigger(ANIMATOR_TRIGGER_END_HEALING);
    }

    public void StandUp()
    {
        // Does nothing unless sitting and the Animator is active.
        if (!isSit || !animator.isActiveAndEnabled) return;
        this.isSit = false;
        animator.SetBool(ANIMATOR_BOOL_SIT, isSit);
    }

    public void SitDown()
    {
        if (isSit) return;
        this.isSit = true;
        // SitDown may be called before Start, so it fetches the Animator itself.
        if (animator == null)
        {
            animator = GetComponent<Animator>();
        }
        animator.SetBool(ANIMATOR_BOOL_SIT, isSit);
    }

    /// <summary>
    /// Flips only the flag for the current axis; the next ApplyToAnimator sees the change and fires
    /// Turn180.
    /// </summary>
    public void TurnTo180()
    {
        if (this.nowTurnedVertically)
        {
            this.nowTurnedToUp = !nowTurnedToUp;
        }
        else
        {
            this.nowTurnedToLeft = !nowTurnedToLeft;
        }
    }

    /// <summary>
    /// Moves the facing to the other axis. From right (yaw 90), left = true gives up (yaw 0). From
    /// left (yaw 270), left = true gives down (yaw 180).
    /// </summary>
    public void TurnTo90(bool left)
    {
        if (this.nowTurnedVertically)
        {
            this.nowTurnedVertically = false;
            if (this.nowTurnedToUp)
            {
                this.nowTurnedToLeft = left;
            }
            else
            {
                this.nowTurnedToLeft = !left;
            }
            // The flag of the axis just left is zeroed, so the was/now comparisons in
            // ApplyToAnimator stay consistent.
            this.nowTurnedToUp = false;
        }
        else
        {
            this.nowTurnedVertically = true;
            if (this.nowTurnedToLeft)
            {
                this.nowTurnedToUp = !left;
            }
            else
            {
                this.nowTurnedToUp = left;
            }
            this.nowTurnedToLeft = false;
        }
    }

    public void SetAutoMovement(bool block)
    {
        isAutoMovement = block;
        // Enabling auto movement stops input from changing the facing. It also zeroes the speed
        // and resets the position sample, so Moving goes false until the body moves.
        isReadingInputRotation = !block;
        if (block)
        {
            previousPosition = transform.position;
            horisontalAxisValue = 0;
        }
    }

    /// <summary>
    /// Sets the facing from a yaw of 0, 90, 180 or 270 without a turn animation, because the was*
    /// copies are made equal. Any other value changes no flag but still copies.
    /// </summary>
    public void DeclareAngle(int y)
    {
        switch (y)
        {
            case 0:
                {
                    nowTurnedToUp = true;
                    nowTurnedVertically = true;
                    break;
                }
            case 90:
                {
                    nowTurnedToLeft = false;
                    nowTurnedVertically = false;
                    break;
                }
            case 180:
                {
                    nowTurnedToUp = false;
                    nowTurnedVertically = true;
                    break;
                }
            case 270:
                {
                    nowTurnedToLeft = true;
                    nowTurnedVertically = false;
                    break;
                }
        }
        wasTurnedToUp = nowTurnedToUp;
        wasTurnedVertically = nowTurnedVertically;
        wasTurnedToLeft = nowTurnedToLeft;
    }

    public void TurnToDeclaredAngle()
    {
        // Snaps at once to the yaw that matches the facing flags.
        if (dontFixAngle) return;
        if (nowTurnedVertically)
        {
            transform.rotation = nowTurnedToUp ? topRotation : downRotation;
        }
        else
        {
            transform.rotation = nowTurnedToLeft ? leftRotation : rightRotation;
        }
    }

    public void StopTurning()
    {
        // Starts easing toward the target yaw; 0.3 s later the coroutine ends the turn. Each call
        // starts its own coroutine.
        isAdditionalTurning = true;
        StartCoroutine(DelayedStopTurning());
    }

    public void StopGesture()
    {
        isGesturing = false;
    }


    public void SetOnStairs(bool stairs, bool rtl)
    {
        onStairs = stairs;
        stairsRtl = rtl;
    }

    private void ReadInput()
    {
        
        horisontalAxisValue = InputManager.horizontal;
        if (isLeftWall)
        {
            // Against a left wall only non-negative input is kept; against a right wall only
            // non-positive.
            horisontalAxisValue = Mathf.Clamp(horisontalAxisValue, 0, 1);
        }
        if (isRightWall)
        {
            horisontalAxisValue = Mathf.Clamp(horisontalAxisValue, -1, 0);
        }
        // While rotation input is blocked (during turns and auto movement), speed still updates.
        if (!isReadingInputRotation)
        {
            return;
        }
        if (horisontalAxisValue != 0)
        {
            // While sitting, input turns the character only if it is armed.
            if (!isSit || equipmentProvider.IsArmed())
            {
                // Any non-zero input moves the facing to the horizontal axis. The previous
                // vertical flags go into was* first, so a change from vertical to horizontal
                // reaches ApplyToAnimator as a 90 degree turn.
                this.nowTurnedToLeft = horisontalAxisValue < 0;
                wasTurnedVertically = nowTurnedVertically;
                this.nowTurnedVertically = false;
                wasTurnedToUp = nowTurnedToUp;
                this.nowTurnedToUp = false;
            }
        }
    }

    private void ApplyToAnimator()
    {
        // The axis is unchanged, so only a 180 flip is possible here.
        if (nowTurnedVertically == wasTurnedVertically)
        {
            if ((nowTurnedToLeft != wasTurnedToLeft && !nowTurnedVertically) || (nowTurnedToUp != wasTurnedToUp && nowTurnedVertically))
            {
                wasTurnedToLeft = nowTurnedToLeft;
                wasTurnedToUp = nowTurnedToUp;
                if (isAutoMovement)
                {
                    animator.SetBool(ANIMATOR_BOOL_MOVING, moveForTurn);
                }
                animator.SetTrigger(ANIMATOR_TRIGGER_TURN180);
                // Input facing stays blocked and isTurning stays set until StopTurning's coroutine
                // clears them.
                isReadingInputRotation = false;
                isTurning = true;
                runningSpeedAddition = 0;
                return;
            }
            else
            {
                moveForTurn = false;
            }
        }
        else
        {
            // The axis changed, so a 90 degree turn is picked from the old and new facing. For
            // example, right to up gives no match at the check below, so Turn90L fires (yaw 90 to
            // 0).
            if (nowTurnedToLeft != wasTurnedToLeft || wasTurnedToUp != nowTurnedToUp || !nowTurnedToUp)
            {
                if (nowTurnedVertically)
                {
                    if ((wasTurnedToLeft && nowTurnedToUp) || (!nowTurnedToLeft && wasTurnedToUp) || (!wasTurnedToLeft && !nowTurnedToUp))
                    {
                        animator.SetTrigger(ANIMATOR_TRIGGER_TURN90R);
                    }
                    else
                    {
                        animator.SetTrigger(ANIMATOR_TRIGGER_TURN90L);
                    }
                    this.wasTurnedToUp = nowTurnedToUp;
                    this.wasTurnedVertically = nowTurnedVertically;
                    // The horizontal flag is cleared while facing vertically, so it cannot linger
                    // into a later comparison.
                    this.nowTurnedToLeft = false;
                    this.wasTurnedToLeft = nowTurnedToLeft;
                }
                else
                {
                    // For example, up to left matches the first term and fires Turn90L (yaw 0 to
                    // 270).
                    if ((nowTurnedToLeft && wasTurnedToUp) || (!nowTurnedToLeft && !wasTurnedToUp))
                    {
                        animator.SetTrigger(ANIMATOR_TRIGGER_TURN90L);
                    }
                    else
                    {
                        animator.SetTrigger(ANIMATOR_TRIGGER_TURN90R);
                    }
                    this.wasTurnedToLeft = nowTurnedToLeft;
                    this.nowTurnedToUp = false;
                    this.wasTurnedToUp = nowTurnedToUp;
                    this.wasTurnedVertically = nowTurnedVertically;
                }

                isReadingInputRotation = false;
                isTurning = true;

                runningSpeedAddition = 0;
                return;
            }
        }


        // Running counts only with non-zero speed, and not while sitting unarmed.
        var shouldRun = ((!isSit || equipmentProvider.IsArmed()) && isRunning && !Mathf.Approximately(horisontalAxisValue, 0));
        // Eases toward 1 at rate deltaTime and toward 0 at three times that rate. At 60 fps the
        // first rising frame adds about 0.017.
        runningSpeedAddition = Mathf.Lerp(runningSpeedAddition, shouldRun ? 1 : 0, shouldRun ? Time.deltaTime : Time.deltaTime * 3);
        // When slowing down, values under 0.2 snap to 0.
        if (!shouldRun && runningSpeedAddition < 0.2f)
        {
            runningSpeedAddition = 0;
        }
        animator.SetBool(ANIMATOR_BOOL_ON_STAIRS, onStairs);
        animator.SetBool(ANIMATOR_BOOL_WOUNDED, isWounded);
        // True when facing left on stairs not flagged rtl, or facing right on stairs flagged rtl.
        animator.SetBool(ANIMATOR_BOOL_ON_STAIRS_UP, (nowTurnedToLeft && !stairsRtl) || (!nowTurnedToLeft && stairsRtl));
        animator.SetBool(ANIMATOR_BOOL_RUNNING, isRunning);
        // Moving holds while a turn forces it or while the body has moved since the last 0.1 s
        // sample.
        animator.SetBool(ANIMATOR_BOOL_MOVING, moveForTurn || previousPosition != transform.position);
        // For example, axis -1 while walking with defaultSpeed 0.7 gives 0.7; running with an
        // extra of 1 gives 2.
        animator.SetFloat(ANIMATOR_FLOAT_SPEED, Mathf.Clamp(Mathf.Abs(horisontalAxisValue), 0, isRunning ? 1 : defaultSpeed) + runningSpeedAddition);
        // When idle and not turning, the rotation snaps to the exact yaw, which clears any small
        // drift.
        if (!isTurning && horisontalAxisValue == 0 && !dontFixAngle)
        {
            if (nowTurnedVertically)
            {
                transform.rotation = nowTurnedToUp ? topRotation : downRotation;
            }
            else
            {
                transform.rotation = nowTurnedToLeft ? leftRotation : rightRotation;
            }
        }
    }

    private void AdditionalMovement()
    {
        // Active only between StopTurning and its coroutine; each frame lerps with t =
        // deltaTime*10.
        if (!isAdditionalTurning || dontFixAngle) return;
        if (nowTurnedVertically)
        {
            transform.rotation = Quaternion.Lerp(transform.rotation, nowTurnedToUp ? topRotation : downRotation, Time.deltaTime * 10);
        }
        else
        {
            transform.rotation = Quaternion.Lerp(transform.rotation, nowTurnedToLeft ? leftRotation : rightRotation, Time.deltaTime * 10);
        }
    }

    private System.Collections.IEnumerator DelayedStopTurning()
    {
        // After 0.3 s the turn ends. Input facing comes back only outside auto movement, then the
        // rotation snaps to the exact yaw.
        yield return new WaitForSeconds(0.3f);
        isTurning = false;
        isReadingInputRotation = !isAutoMovement;
        isAdditionalTurning = false;
        if (dontFixAngle) yield break;
        if (nowTurnedVertically)
        {
            transform.rotation = nowTurnedToUp ? topRotation : downRotation;
        }
        else
        {
            transform.rotation = nowTurnedToLeft ? leftRotation : rightRotation;
        }
    }

    private System.Collections.IEnumerator SavePreviousPositionCoroutine()
    {
        while (true)
        {
            // Samples the position every 0.1 s for as long as the component runs.
            yield return new WaitForSeconds(0.1f);
            previousPosition = transform.position;
        }
    }

    public void SetWeaponHidden()
    {
        animator.SetBool(ANIMATOR_BOOL_WEAPON_IN_HAND, false);
    }

    public void SetWeaponArmed(bool armed)
    {
        animator.SetBool(ANIMATOR_BOOL_WEAPON_ARMED, armed);
    }

    public void SetWeaponInHands()
    {
        animator.SetBool(ANIMATOR_BOOL_WEAPON_IN_HAND, true);
    }

    public void OpenDoor()
    {
        animator.SetTrigger(ANIMATOR_TRIGGER_OPEN_DOOR);
    }

    public void EnableAutoAngle()
    {
        this.dontFixAngle = false;
    }

    public void DisableAutoAngle()
    {
        // Stops every automatic rotation write in this class until EnableAutoAngle is called.
        this.dontFixAngle = true;
    }

    public bool IsRunning()
    {
        return this.isRunning;
    }

    public void SetBool(string moveindoor, bool b)
    {
        // Sets any Animator bool by name, not only the constants above.
        animator.SetBool(moveindoor, b);
    }
}
