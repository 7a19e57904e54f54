/*
 * Flies a rocket from an RPG toward a point near the Humvee and restores it for the next shot.
 * GoRocket resets the animation state and starts MoveRocket. MoveRocket detaches the rocket and
 * moves it along a fixed direction while it grows. Once its z drops below -18, it parks the rocket
 * at z -200 and calls CarDead. ReloadRocket stops any running flight, reparents the rocket to
 * parent_rpg and resets its local transform.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FakeRocketMove : MonoBehaviour
{
    [SerializeField] private Transform rocket;
    [SerializeField] private Transform aim;
    [SerializeField] private Transform parent_rpg;
    TalibanFakeRPGanim anim;
    Transform hammer_transform;
    private float speed = 10;
    Coroutine move_rocket;
    bool dead;
    AnimSolider anim_solider;
    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<TalibanFakeRPGanim>();
        hammer_transform = GameObject.Find("Humvee").transform;
        anim_solider = GameObject.Find("Father").GetComponent<AnimSolider>();
    }

    public void GoRocket()
    {
        anim.RecoveryDefaultState();
        move_rocket = StartCoroutine(MoveRocket());
    }

    IEnumerator MoveRocket()
    {
        speed = 3;
        // The target is 2 left of the Humvee at height 2. The offset is computed once, so the
        // rocket does not track a moving Humvee, and at speed 3 it covers the whole offset in a
        // third of a second.
        Vector3 direction = hammer_transform.position;
        direction.x -= 2;
        direction.y = 2;
        direction -= rocket.position;
        dead = true;
        // After unparenting, localPosition equals world position, which matches the world-space
        // direction.
        rocket.SetParent(null);
        while(true)
        {
            yield return null;
            Vector3 pos = rocket.localPosition;
            pos += direction * speed * Time.deltaTime;
            if (!dead)
            {
                speed += 20 * Time.deltaTime;
            }
            if (pos.z < -18)
            {
                pos.z = -200;
                if (dead)
                {
                    anim_solider.CarDead(true);
                }
                rocket.localPosition = pos;
                break;
            }                        
            rocket.localPosition = pos;
            Vector3 scale = rocket.localScale;
            scale += Vector3.one * 0.05f * Time.deltaTime;
            rocket.localScale = scale;
        }
    }

    public void ReloadRocket()
    {
        if(move_rocket != null)
        {
            StopCoroutine(move_rocket);
        }
        rocket.SetParent(parent_rpg);
        rocket.localPosition = Vector3.zero;
        rocket.localRotation = Quaternion.identity;
        rocket.localScale = Vector3.one;
    }
}
