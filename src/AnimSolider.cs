/*
 * Drives the player character's animation and death. LateUpdate aims the body each frame at the
 * point under the input cursor. Fire1, Damage and SetHideInHammer fire animator triggers. Death
 * goes through two paths: Dead, which is called from Update once SetDead(true) has been set, and
 * CarDead, which is called directly. Each path runs once. Each reports to the scene manager, plays
 * a death or explosion animation, and disables this component, the in-car position controller and
 * AIM.
 */
using UnityEngine;

[RequireComponent(typeof(AIM))]
[RequireComponent(typeof(PlayerInCarPostionController))]
public class AnimSolider : MonoBehaviour {

    private const string HAMMER_ANIMATOR_STATE_INT = "anim_change";

    private const string PLAYER_ANIMATOR_HAMMER_STATE_INT = "Hammer";
    private const string PLAYER_ANIMATOR_SHOOT_ANIM_NAME = "Shoot01";

    private const int HAMMER_ANIMATOR_STATE_VALUE_EXPLOISON_FIRST = -1;
    private const int HAMMER_ANIMATOR_STATE_VALUE_EXPLOISON_SECOND = -2;

    [SerializeField] private Transform spine;
    [SerializeField] private Transform body;
    [SerializeField] private Animator hammerAnimator;
    [SerializeField] private Animator soldierAnimator;
    [SerializeField] private ManagedChaseScene managedChaseScene;
    [SerializeField] private GameObject blood;
    [SerializeField] private Transform transformForRotate;
    [SerializeField] private AnimChange animChange;

    

    private PlayerInCarPostionController playerPlayerInCarPostionController;
    private AIM aimController;
    private RaycastHit hit;
    private Vector3 aim;
    private bool dead = false;
    /// <summary>
    /// live guards against a second death. dead is the request that Update turns into a Dead call.
    /// </summary>
    private bool live = true;

    // Use this for initialization
    public void Start ()
    {
        playerPlayerInCarPostionController = GetComponent<PlayerInCarPostionController>();
        aimController = GetComponent<AIM> ();
    }

    // Update is called once per frame
    public void Update ()
    {
        CheckDead();
    }

    public void SetHideInHammer(bool hide)
    {
        soldierAnimator.SetTrigger(hide ? "Hide" : "Unhide");
    }

    public void CheckDead()
    {
        if (dead)
            Dead();
    }
    /// <summary>
    /// Disabling happens only in the death paths, so a disabled component reads as dead.
    /// </summary>
    public bool IsDead()
    {
        return !enabled;
    }

    public void SetDead(bool isDead)
    {
        dead = isDead;
    }

    /// <summary>
    /// fake skips the report to the scene manager, but still plays the first explosion state and
    /// the BOOM trigger and disables everything. Setting dead has no effect afterwards, because
    /// live is already false and Update stops.
    /// </summary>
    public void CarDead(bool fake = false)
    {
        if (!live)
            return;

        animChange.enabled = false;

        live = false;
        dead = true;
        playerPlayerInCarPostionController.HideinCar();
        if(!fake)
            managedChaseScene.SetPlayerDeadWithCar(true);
        hammerAnimator.SetInteger(HAMMER_ANIMATOR_STATE_INT, HAMMER_ANIMATOR_STATE_VALUE_EXPLOISON_FIRST);
        hammerAnimator.SetTrigger("BOOM");
        playerPlayerInCarPostionController.enabled = false;
        aimController.enabled = false;
        enabled = false;

    }

    /// <summary>
    /// When hidden in the car, one of two explosion states is picked at random. Otherwise Death0 or
    /// Death1 fires. Disabling this component stops Update, so CheckDead does not run again.
    /// </summary>
    public void Dead()
    {
        if (!live)
            return;
        live = false;

        
        if (playerPlayerInCarPostionController.GetHide())
        {
            
            managedChaseScene.SetPlayerDeadWithCar(true);
            playerPlayerInCarPostionController.HideinCar();
            int random = Random.Range(0, 2);
            if (random == 0)
            {
                hammerAnimator.SetInteger(HAMMER_ANIMATOR_STATE_INT, HAMMER_ANIMATOR_STATE_VALUE_EXPLOISON_FIRST);
            }
            else
            {
                hammerAnimator.SetInteger(HAMMER_ANIMATOR_STATE_INT, HAMMER_ANIMATOR_STATE_VALUE_EXPLOISON_SECOND);
            }
        }
        else
        {
            managedChaseScene.SetPlayerDeadWithCar(false);
            soldierAnimator.SetTrigger("Death" + Random.Range(0, 2)); 
        }
        enabled = false;
        playerPlayerInCarPostionController.enabled = false;
        aimController.enabled = false;
    }

    public void Fire1()
    {
        if (enabled)
        {
            soldierAnimator.SetTrigger("Shoot" + Random.Range(0, 2));
        }
    }

    

    /// <summary>
    /// Rays use the raw input cursor, not AIM's smoothed cursor. A hit tagged donttouch is treated
    /// like a miss, and the aim falls back to the point 47 units along the ray.
    /// </summary>
    private void LateUpdate()
    {

        Ray objectRay = Camera.main.ScreenPointToRay(DorvoTec.InputManager.cursor);
        if (Physics.Raycast(objectRay, out hit, 47.0f) && !hit.transform.gameObject.tag.Equals("donttouch"))
        {
            aim = hit.point;
        }
        else
        {
            aim = objectRay.GetPoint(47.0f);
        }

        HorizontalRotate();
    }

    /// <summary>
    /// Yaw comes from the flattened direction to the aim, and the x and z Euler angles are kept.
    /// The spine pitch comes from the height difference: a difference of 15.5 gives rotparam 1, so
    /// spine Y is -11.5 and Z is 24.8. This runs in LateUpdate, so it overrides the animated pose.
    /// </summary>
    private void HorizontalRotate()
    {
        Vector3 dir = aim - transform.position;
        float rotparam = (dir.y - 3.5f) / 12f;
        dir.y = 0f;      
        var needRotation = Quaternion.LookRotation(dir, Vector3.up);

        transformForRotate.rotation = Quaternion.Euler(transformForRotate.rotation.eulerAngles.x, needRotation.eulerAngles.y, transformForRotate.rotation.eulerAngles.z);
        spine.localRotation =  Quaternion.Euler(-2.804f, -1.5f - rotparam * 10f, 17.8f + rotparam * 7f);
    }

    public void Damage()
    {
        soldierAnimator.SetTrigger("Damage" + Random.Range(0, 3));
    }
}
