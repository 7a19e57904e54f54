/*
 * Runs the player's shooting. Input events call Shoot, which spends ammo, plays sound and effects,
 * kicks the on-screen cursor with recoil and works out what the bullet hits. Update keeps the
 * cursor following the input position plus the recoil offsets that the GivingUpWeapon coroutine
 * animates. It counts the fire cooldown down only while firing is enabled. The scene manager found
 * in Start receives bullet counts and the end-of-scene request. AimCursor and AnimSolider on the
 * same object show the ammo sprite and the shoot animation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AIM : MonoBehaviour {

    private const float GIVING_HORISONTAL   = 45f;
    private const float GIVING_VERTICAL     = 120f;

    [SerializeField] private Transform casePoint;
    [SerializeField] private GameObject shell;
    [SerializeField] private float timeFire;
    [SerializeField] private Transform weaponAim;
    [SerializeField] private GameObject bangCar;
    [SerializeField] private GameObject bangFire;
    [SerializeField] private GameObject trackFromHit;
    [SerializeField] private Material[] materials;
    [SerializeField] private GameObject blood;
    [SerializeField] private RectTransform cursor;

    [SerializeField] private AudioClip[] shoots;


    private AnimSolider soldierAnimatorController;
    private RaycastHit hit;
    private Vector3 aimVec;
    private int curBulletCount;
    private AimCursor aimCursor;
    private bool inTheCar;


    private float givingForceY;
    private float weaponPositionY;
    private float givingForceX;
    private float weaponPositionX;
    private Coroutine givingUpWeapon;
    private ManagedChaseScene managedChaseScene;

    /// <summary>
    /// Set by BlockFire. The next shot that passes the cooldown brings countBlock to 0 and starts
    /// EndScene2 instead of firing.
    /// </summary>
    private bool blockFire;
    private int countBlock;

    private bool givingStart;
    private bool givingLeft;

    private AudioSource audioSource;

    /// <summary>
    /// Firing starts held, with a one-second cooldown. No shot fires until SetFireOn is called and
    /// Update has counted the timer down to zero.
    /// </summary>
    private int maxBulletCount = 20;
    private bool fireHeld = true;
    private float timer = 1;

    public void SetHide(bool h)
    {
        inTheCar = h;
    }

    public void ReloadFull()
    {
        curBulletCount = maxBulletCount;
        managedChaseScene.CountBullet(curBulletCount);
    }

    // Use this for initialization
    void Start () {
        managedChaseScene = GameObject.Find("Canvas_5475269").GetComponent<ManagedChaseScene>();

        soldierAnimatorController = GetComponent<AnimSolider>();
        curBulletCount = maxBulletCount;
        aimCursor = GetComponent<AimCursor>();

        audioSource = gameObject.AddComponent<AudioSource>();

        // Shoot handles both the shoot and the use events. Start runs only once, so once OnDisable
        // has unsubscribed, enabling the component again does not restore them.
        DorvoTec.InputManager.onShoot   += Shoot;
        DorvoTec.InputManager.onUse     += Shoot;

        DorvoTec.InputManager.DropCursor();
    }

    private void OnDisable()
    {
        DorvoTec.InputManager.onShoot   -= Shoot;
        DorvoTec.InputManager.onUse     -= Shoot;
    }

    /// <summary>
    /// While givingStart is set, both offsets lerp toward the recoil targets. At 60 fps the
    /// vertical factor is about 0.67, so Y goes from 0 to 80, 107 and then 116, and passing 110
    /// ends the kick. After that, both offsets ease back toward zero more slowly, and the cursor
    /// scale eases back to 1.
    /// </summary>
    private IEnumerator GivingUpWeapon()
    {
        do
        {
            if(givingStart)
            {
                givingForceY = Mathf.Lerp(givingForceY, GIVING_VERTICAL, Time.deltaTime * 40f);
                givingForceX = Mathf.Lerp(givingForceX, givingLeft ? -GIVING_HORISONTAL : GIVING_HORISONTAL, Time.deltaTime * 20f);

                givingStart = givingForceY < GIVING_VERTICAL - 10f;
            }
            else
            {
                givingForceX = Mathf.Lerp(givingForceX, 0f, Time.deltaTime * 3f);
                givingForceY = Mathf.Lerp(givingForceY, 0f, Time.deltaTime * 6f);
            }

            weaponPositionY = givingForceY;
            weaponPositionX = givingForceX;

            cursor.localScale = Vector3.Lerp(cursor.localScale, Vector3.one, Time.deltaTime * 5f);

            yield return null;

        }while (weaponPositionY > 0.0f && Mathf.Abs(weaponPositionX) > 0.05f);

        // The loop ends when the vertical offset reaches zero or the horizontal one falls within
        // 0.05. Both are then snapped to zero, and clearing the handle lets the next shot start a
        // new coroutine.
        weaponPositionX = 0f;
        weaponPositionY = 0f;

        givingUpWeapon = null;
    }

    private void SetCursorPosition()
    {
        Vector3 cursorPos = DorvoTec.InputManager.cursor;
        cursorPos.y = cursorPos.y + weaponPositionY;
        cursorPos.x = cursorPos.x + weaponPositionX;

        cursor.position = Vector3.Lerp(cursor.position, cursorPos, Time.deltaTime * 4f);
    }


    public void SetFireOn()
    {
        fireHeld = false;
    }

    public void OffFire()
    {
        fireHeld = true;
    }

    public void BlockFire()
    {
        countBlock = 1;
        blockFire = true;
    }

    void Shoot()
    {
        // Does anything only once the cooldown has elapsed.
        if (timer <= 0)
        {

            if (blockFire)
            {
                countBlock--;
                if(countBlock == 0)
                {
                    StartCoroutine(managedChaseScene.EndScene2());
                    OffFire();
                    return;
                }
            }

            // The cooldown restarts before the ammo and hidden checks, so an empty or hidden
            // trigger pull still has to wait timeFire before the next try.
            timer = timeFire;

            if (curBulletCount <= 0)
                return;

            if (inTheCar)
                return;

            Instantiate(shell, casePoint.position, casePoint.rotation);
            curBulletCount--;
            managedChaseScene.CountBullet(curBulletCount);
            managedChaseScene.RecoveryWaiting();

            aimCursor.UpdateCursorImage(curBulletCount);

            soldierAnimatorController.Fire1();

            givingStart = true;
            givingLeft = Random.Range(0, 2) == 0;

            cursor.localScale = new Vector3(1.3f, 1.3f, 1.3f);

            // Only one recoil coroutine runs at a time. A shot during recovery just sets
            // givingStart again, which restarts the kick from the current offsets.
            if (givingUpWeapon == null)
                givingUpWeapon = StartCoroutine(GivingUpWeapon());

            audioSource.PlayOneShot(shoots[Random.Range(0, shoots.Length)]);

            GameObject effect = Instantiate(bangFire, weaponAim.position, weaponAim.rotation);
            effect.transform.SetParent(weaponAim);
            // The first ray goes from the camera through the cursor to find the aim point: the
            // first hit within 100 units, or the point 47 units along the ray on a miss. The
            // second ray goes from the muzzle to that point, so whatever lies between the weapon
            // and the target is what gets hit.
            Ray objectRay = Camera.main.ScreenPointToRay(cursor.position);
            if (Physics.Raycast(objectRay, out hit, 100.0f))
            {
                aimVec = hit.point;
            }
            else
            {
                aimVec = objectRay.GetPoint(47.0f);
            }

            objectRay = new Ray(weaponAim.position, aimVec - weaponAim.position);
            if (Physics.Raycast(objectRay, out hit, 100.0f))
            {

                if(hit.transform.gameObject.CompareTag("Metal"))
                {
                    // Layer 12 metal also takes window damage. Every metal hit spawns a spark that
                    // is destroyed after 2 seconds, and a decal with a random material that is
                    // parented so it moves with the object.
                    if (hit.transform.gameObject.layer == 12)
                    {
                        hit.transform.gameObject.GetComponent<Window_Car>().DamageWindow();
                    }
                        Destroy(Instantiate(bangCar, hit.point, Quaternion.Euler(-90f, 180f, 0f)), 2);
                    GameObject obj = Instantiate(trackFromHit, hit.point, Quaternion.FromToRotation(Vector3.up, hit.normal));
                    obj.GetComponent<MeshRenderer>().material = materials[Random.Range(0, materials.Length)];
                    obj.transform.SetParent(hit.transform);

                }
                else if(hit.transform.gameObject.CompareTag("Body"))
                {
                    GameObject vfx = Instantiate(blood, hit.point, Quaternion.FromToRotation(Vector3.forward, hit.normal));
                    vfx.transform.parent = hit.transform;
                    // Damage depends on the layer of the hit collider and is scaled by the scene
                    // coefficient. Integer Random.Range excludes the maximum, so layer 9 rolls
                    // 110–149, and a roll of 120 at coefficient 1.5 deals 180. Other layers get
                    // blood only.
                    switch (hit.transform.gameObject.layer)
                    {
                        case 8:
                            hit.transform.gameObject.GetComponentInParent<TalibanDamage>().DamageHead(Mathf.RoundToInt(Random.Range(700, 1500) * managedChaseScene.GetPlayerDamageCoefficient()));
                            break;
                        case 9:
                            hit.transform.gameObject.GetComponentInParent<TalibanDamage>().Damage(Mathf.RoundToInt(Random.Range(110, 150) * managedChaseScene.GetPlayerDamageCoefficient()), false);
                            break;
                        case 10:
                            hit.transform.gameObject.GetComponentInParent<TalibanDamage>().Damage(Mathf.RoundToInt(Random.Range(80, 110) * managedChaseScene.GetPlayerDamageCoefficient()), false);
                            break;
                    }
                    vfx.transform.SetParent(hit.transform);



                }
                else if(hit.transform.gameObject.CompareTag("Light"))
                {
                    hit.transform.gameObject.GetComponent<BackSpotlight>().HitSpotlight();
                    Instantiate(bangCar, hit.point, Quaternion.Euler(180f, 0f, 0f));
                }
            }  
        }
    }

    // Update is called once per frame
    void Update()
    {
        SetCursorPosition();

        if (fireHeld)
            return;

        if (timer > 0)
        {
            timer -= Time.deltaTime;
        }
    }

    
}
