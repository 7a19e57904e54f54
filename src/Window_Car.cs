/*
 * Breaks a car window in stages as it is hit. Each DamageWindow call resets the chase scene's
 * driver timer. On the left window it also counts hits and raises a damage level whenever the hits
 * exceed that level's threshold. Each raise animates the window toward the level's stored offset
 * and tilt. Reaching level four destroys the window and calls the driver's OnShoot.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Window_Car : MonoBehaviour
{
    int level_damage = 0;
    int max_level_damage = 4;
    int[,] level_damage_array;
    Vector3[,] damage_array;

    [SerializeField]
    Transform window;
    int damage = 0;

    [SerializeField] TalibDriverAnim driver_anim;
    Coroutine show_damage = null;
    [SerializeField] bool left;
    ManagedChaseScene managedChaseScene;
    private void Start()
    {
        // Finds the chase scene manager by the object name "Canvas_5475269".
        managedChaseScene = GameObject.Find("Canvas_5475269").GetComponent<ManagedChaseScene>();

        damage_array = new Vector3[max_level_damage, 2];
        level_damage_array = new int[max_level_damage, 1];

        // Each level has a hit threshold (1 to 4) and two table columns: a target local position
        // and an Euler tilt. The two sides mirror the X sign, and some Y values differ.
        level_damage_array[0, 0] = 1;
        if (!left)
            damage_array[0, 0] = new Vector3(-2.3f, -6.64f, -0.8f);
        else
            damage_array[0, 0] = new Vector3(2.3f, -6.64f, -0.8f);
        damage_array[0, 1] = new Vector3(0.77f, 0, 0);

        level_damage_array[1, 0] = 2;
        if (!left)
            damage_array[1, 0] = new Vector3(-2.3f, -7.61f, -0.83f);
        else
            damage_array[1, 0] = new Vector3(2.3f, -8.61f, -0.83f);
        damage_array[1, 1] = new Vector3(1.18f, 0, 0);

        level_damage_array[2, 0] = 3;
        if (!left)
            damage_array[2, 0] = new Vector3(-2.3f, -8.5f, -0.85f);
        else
            damage_array[2, 0] = new Vector3(2.3f, -10.1f, -0.85f);
        damage_array[2, 1] = new Vector3(1.61f, 0, 0);

        level_damage_array[3, 0] = 4;
        if (!left)
            damage_array[3, 0] = new Vector3(-2.3f, -14.55f, -0.9f);
        else
            damage_array[3, 0] = new Vector3(2.3f, -14.55f, -0.9f);
        damage_array[3, 1] = new Vector3(1.61f, 0, 0);
       
    }

    public void DamageWindow()
    {
        managedChaseScene.RecoveryDriverTimer();
        // Only the left window counts hits; the other one only resets the driver timer.
        if (!left)
            return;
        damage++;
        // Trace: hit 1 doesn't exceed 1, and hit 2 raises the level to 1. Hits 3 and 4 raise it to
        // 2 and 3. Hit 5 exceeds 4 and reaches level 4, which destroys the window.
        if(damage > level_damage_array[level_damage,0])
        {
            level_damage++;
            if(level_damage == max_level_damage)
            {
                Destroy(window.gameObject);
                driver_anim.OnShoot();
                return;
            }
            if (level_damage >= max_level_damage)
                level_damage = max_level_damage-1;
            // Only one animation runs at a time. A raise during it changes level_damage, which the
            // running loop reads every frame, so the motion retargets mid-way.
            if (show_damage == null)
                show_damage = StartCoroutine(ShowDamage());
        }
    }

    IEnumerator ShowDamage()
    {

        Vector3 start_position = window.localPosition;
        Quaternion start_rotation = window.localRotation;
        float progress = 0;
        do
        {
            yield return null;
            // Progress reaches 1 after half a second.
            progress += 2 * Time.deltaTime;
            if(progress > 1)
                progress = 1;
            try
            {
                window.localPosition = Vector3.LerpUnclamped(start_position, damage_array[level_damage, 0], progress);
                window.localRotation = Quaternion.LerpUnclamped(start_rotation, Quaternion.Euler(damage_array[level_damage, 1]), progress);
            }
            catch (System.IndexOutOfRangeException)
            {
            }

        } while (progress < 1);
        // Cleared so the next level raise can start a new animation.
        show_damage = null;
    }
}
