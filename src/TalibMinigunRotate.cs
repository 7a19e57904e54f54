/*
 * Swings a turret about its local Y axis around a 270-degree centre. Update turns toward a random
 * target angle. Resume picks a new target and speed whenever the target is reached or overshot. A
 * countdown periodically disables Update and runs FuryAtack, which turns 30 degrees one way, turns
 * fury mode on, sweeps 30 degrees past the centre the other way and re-enables the component.
 * Update does nothing while the "Father" soldier reports dead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TalibMinigunRotate : MonoBehaviour
{
    float next_angle = 0;
    [SerializeField]
    float min_angle;
    [SerializeField]
    float max_angle;
    float speed_rotate;
    [SerializeField]
    float min_speed;
    [SerializeField]
    float max_speed;
    /// <summary>
    /// Centre of the swing. The comparisons use eulerAngles.y, which Unity reports in 0 to 360, so
    /// targets stay clear of the wrap at 0 while max_angle is below 90.
    /// </summary>
    float curent_y = 270;
    [SerializeField]
    float min_fury_time;
    [SerializeField]
    float max_fury_time;

    float fury_timer;

    TalibAnimMiniGunShoot talib_anim;
    AnimSolider anim_solider;
    Talib02MiniganAnim minigun_anim;

    private void Start()
    {
        Resume();
        minigun_anim = GetComponentInParent<Talib02MiniganAnim>();
        anim_solider = GameObject.Find("Father").GetComponent<AnimSolider>();
        // The first interval adds 8 s to the minimum, so the first fury attack waits at least
        // min_fury_time + 8 seconds.
        fury_timer = Random.Range(min_fury_time+8, max_fury_time);
        print("next fury time: " + fury_timer);
        talib_anim = GetComponentInChildren<TalibAnimMiniGunShoot>();
    }

    public float GetAngle()
    {
        // Signed offset from the centre: a local Y of 285 gives 15, and 250 gives -20.
        return transform.localRotation.eulerAngles.y - curent_y ;
    }

    IEnumerator FuryAtack()
    {
        float speed_return = 10;
        float angle_rotate = 30;
        // Turns down to 240 at 20 degrees per second, then sweeps up to 300 at 10 degrees per
        // second, which takes about 6 s. The sweep ends early if Father dies or the minigun
        // reports GetMureder.
        while (transform.localRotation.eulerAngles.y > curent_y - angle_rotate)
        {
            yield return null;
            transform.localRotation = Quaternion.Euler(0, transform.localRotation.eulerAngles.y - speed_return*2 * Time.deltaTime, 0);

        }
        talib_anim.FuryOn();
        while (transform.localRotation.eulerAngles.y < curent_y + angle_rotate)
        {
            yield return null;
            transform.localRotation = Quaternion.Euler(0, transform.localRotation.eulerAngles.y + speed_return * Time.deltaTime, 0);

            if (anim_solider.IsDead() || minigun_anim.GetMureder())
                break;
        }
        talib_anim.FuryOff();
        // Restores the Update that was disabled when the attack began.
        enabled = true;
    }

    private void Update()
    {
        if (anim_solider.IsDead())
            return;
        if (fury_timer <= 0)
        {
            StartCoroutine(FuryAtack());
            fury_timer = Random.Range(min_fury_time, max_fury_time);
            print("next fury time: " + fury_timer);
            // Disabling stops Update, so the countdown and the idle swing pause during the attack.
            // The coroutine keeps running, because disabling a MonoBehaviour does not stop its
            // coroutines.
            enabled = false;
            return;
        }
        fury_timer -= Time.deltaTime;
        if (transform.localRotation.eulerAngles.y < next_angle)
        {

            transform.localRotation = Quaternion.Euler(0, transform.localRotation.eulerAngles.y + speed_rotate * Time.deltaTime, 0);
            // Once the turn passes the target, a new target is chosen.
            if (transform.localRotation.eulerAngles.y > next_angle)
            {
                Resume();
            }
        }
        else if (transform.localRotation.eulerAngles.y > next_angle)
        {
            transform.localRotation = Quaternion.Euler(0, transform.localRotation.eulerAngles.y - speed_rotate * Time.deltaTime, 0);
            if (transform.localRotation.eulerAngles.y < next_angle)
            {
                Resume();
            }
        }
        else
            Resume();
    }

    public void Resume()
    {
        speed_rotate = Random.Range(min_speed, max_speed);
        // A coin flip picks the side. For example, with min 10, max 40 and centre 270, the target
        // lands in 230 to 260 or 280 to 310. The clamps below then keep it within the centre ±
        // max_angle.
        next_angle = curent_y + Random.Range(min_angle, max_angle) * (Random.Range(0, 2) > 0 ? -1 : 1);
        if (curent_y - max_angle > next_angle)
        {
            next_angle = curent_y - max_angle;
        }
        if (curent_y + max_angle < next_angle)
        {
            next_angle = curent_y + max_angle;
        }
    }
}
