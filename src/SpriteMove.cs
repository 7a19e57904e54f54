/*
 * Moves a sprite in a straight line once per fixed-update step and respawns it when it leaves a
 * bounding area. The first Initialize uses a fixed rectangle around a given center. The second
 * follows a target transform, respawning around it and optionally aiming new movement away from
 * it. Both start the same UpdateState loop, which moves the sprite, tests BorderOut and
 * repositions it. In hide mode, an off-screen renderer is switched off for the step in which it
 * jumps.
 */
using UnityEngine;
using System.Collections;

//this is the component that handles the sprites movement 
//If we declare the components we need this makes it clear in the inspector what we need to attach this script to
[AddComponentMenu("Sprite/SpriteMove")]
[RequireComponent(typeof(SpriteRenderer))]

public class SpriteMove : MonoBehaviour
{
    /// <summary>
    /// Shared by UpdateState and BorderOut, so BorderOut tests the position just computed.
    /// </summary>
    Vector3 pos;
    /// <summary>
    /// Fixed-mode bounds, set by the first Initialize and tested by BorderOut when local is false.
    /// </summary>
    float deltaXP;
    float deltaXN;
    float deltaYP;
    float deltaYN;

    Transform myTransform;
    Transform target;
    SpriteRenderer mySpriteRenderer;

    Vector2 center; // the center of the screen, or whatever location you want the sprite to be placed within
    Vector2 size; //the size of the area around the targetPos that the background can be moved around in.
    /// <summary>
    /// Not normalized, with each axis in -1..1, so the distance per step ranges from 0 up to about
    /// 1.41 times speed until a moveFromCenter respawn sets a unit direction.
    /// </summary>
    Vector2 direct;
    float speed;

    bool local;
    bool hide = true;
    bool moveFromCenter;
    float spawnRad;

    /// <summary>
    /// One instance is reused on every loop pass instead of allocating a new one each step.
    /// </summary>
    WaitForFixedUpdate wait = new WaitForFixedUpdate();

    public void Initialize(float spawnRadius, Vector2 newCenter, Vector2 newSize, bool hideOut, float newSpeed)
    {
        // Stopping first lets Initialize be called again without two loops moving the same sprite.
        StopAllCoroutines();
        spawnRad = spawnRadius;
        hide = hideOut;
        local = false;
        center = newCenter;
        size = newSize;
        direct = new Vector2(Random.Range(-1f, 1f), Random.Range(-1f, 1f));
        speed = newSpeed;

        // The 1.3 factor scales the sums, not only the size. Center (0,0) with size (10,5) gives x
        // in -13..13 and y in -6.5..6.5, while center (10,0) with size (2,0) gives x in
        // 10.4..15.6.
        deltaXP = 1.3f * (center.x + size.x);
        deltaXN = 1.3f * (center.x - size.x);
        deltaYP = 1.3f * (center.y + size.y);
        deltaYN = 1.3f * (center.y - size.y);


        myTransform = transform;
        mySpriteRenderer = gameObject.GetComponent<SpriteRenderer>();
        StartCoroutine(UpdateState());
    }

    public void Initialize(float spawnRadius, Vector2 newSize, float newSpeed, bool hideOut, Transform newTarget, bool fromCenter = false)
    {
        StopAllCoroutines();
        spawnRad = spawnRadius;
        hide = hideOut;
        moveFromCenter = fromCenter;
        target = newTarget;
        local = true;
        size = newSize;
        direct = new Vector2(Random.Range(-1f, 1f), Random.Range(-1f, 1f));
        speed = newSpeed;


        myTransform = transform;
        mySpriteRenderer = gameObject.GetComponent<SpriteRenderer>();
        StartCoroutine(UpdateState());
    }

    IEnumerator UpdateState()
    {
        while (true) {
            // Turns a renderer that was hidden at the previous respawn back on.
            if (hide && !mySpriteRenderer.enabled && !mySpriteRenderer.isVisible) {
                mySpriteRenderer.enabled = true;
            }

            pos = myTransform.position;
            // Movement is per fixed step and is not scaled by time.
            pos.x += speed * direct.x;
            pos.y += speed * direct.y;
            myTransform.position = pos;
            if (BorderOut()) {
                if (hide && !mySpriteRenderer.isVisible) {
                    mySpriteRenderer.enabled = false;
                }

                // Relies on BorderOut having just stored the target's position.
                if (local) {
                    center = targetPos;
                }
                // Respawns anywhere in a square of half-width spawnRad around the center.
                pos.x = Random.Range(center.x - spawnRad, center.x + spawnRad);
                pos.y = Random.Range(center.y - spawnRad, center.y + spawnRad);
                myTransform.position = pos;

                if (moveFromCenter) {
                    // Points from the target to the new position and is normalized, so the sprite
                    // drifts outward at exactly speed per step.
                    direct = -((Vector2)(target.position - myTransform.position)).normalized;
                }
            }
            yield return wait;
        }
    }

    Vector2 targetPos;
    bool BorderOut()
    {
        if (local) {
            // In local mode the bounds are a box of half-extent size around the target. With the
            // target at (5,0) and size (20,20), x beyond 25 or below -15 counts as out.
            targetPos = (Vector2)target.position;

            if (pos.x > size.x + targetPos.x) {
                return true;
            }

            if (pos.x < -size.x + targetPos.x) {
                return true;
            }

            if (pos.y > size.y + targetPos.y) {
                return true;
            }

            if (pos.y < -size.y + targetPos.y) {
                return true;
            }
        } else { 
            if (pos.x > deltaXP) {
                return true;
            }

            if (pos.x < deltaXN) {
                return true;
            }

            if (pos.y > deltaYP) {
                return true;
            }

            if (pos.y < deltaYN) {
                return true;
            }
        }
        return false;
    }
}
