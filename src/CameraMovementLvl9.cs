/*
 * Drives a cutscene camera's local position and rotation each physics step from one-way flags that
 * the public setters raise. Most setters raise a flag and move standartPos, the target that
 * FixedUpdate eases the position toward. The rotation comes from the highest-numbered raised flag,
 * so a later shot wins by the if-else order rather than by call order. The lookAtFight flags are
 * never cleared; only lookTalib and lookBackwards are switched back and forth. Coroutines started
 * by the setters change Camera.main.fieldOfView at the same time. DelayedZoomFast ends by raising
 * a fight flag or by sending event 11 to the level manager.
 */
using System.Collections;
using UnityEngine;
using DorvoTec;
using DorvoTec.Scripting;

public class CameraMovementLvl9 : MonoBehaviour
{
    private bool lookTalib;
    private bool lookBackwards;
    private bool lookAtFight1;
    private bool lookAtFight2;
    private bool lookAtFight3;
    private bool lookAtFight4;
    private bool lookAtFight5;
    private bool lookAtFight6;
    private bool lookAtFight7;
    private bool lookAtFight8;
    private bool lookAtFight9;
    private bool lookAtFight10;
    private bool lookAtFight11;
    private bool lookAtFight12;
    private bool lookAtFight13;
    private bool lookAtFight14;
    private bool lookAtFight15;
    private bool lookAtFight16;
    private bool lookAtFight17;
    private bool lookAtFight18;
    private bool lookAtFight19;
    private bool lookAtFight20;

    /// <summary>
    /// Target position that FixedUpdate eases toward in every branch but lookAtFight20; the setters
    /// overwrite it, and DelayedZoomFast swaps it out for a while.
    /// </summary>
    private Vector3 standartPos = new Vector3(1.6f, 3.4f, -4.4f);
    /// <summary>
    /// Pitch used only by the free-look branch; SetLow lowers it.
    /// </summary>
    private float standartXRot = 3.9f;

    private void FixedUpdate()
    {
        // Shot 20 snaps to a fixed pose and returns early, so no easing runs; while the flag stays
        // set, the field of view drops by the unscaled frame time on every step.
        if (lookAtFight20)
        {
            transform.localPosition = new Vector3(-0.62f, 0.4f, 3.44f);
            transform.localRotation = Quaternion.Euler(-20.21f, 163.2f, 0f);

            Camera.main.fieldOfView -= Time.unscaledDeltaTime;

            return;
        }

        // Turns the 0–360 yaw into a signed angle so the free-look Lerp takes the short way, e.g.
        // 350 becomes -10 while 10 stays 10; any value above 16 is shifted, so 20 would become
        // -340.
        float currentY = transform.localEulerAngles.y;
        if (currentY > 16)
        {
            currentY -= 360;
        }

        // Shot 12 eases on unscaled time, so the camera keeps moving when Time.timeScale is
        // lowered; the other cases use scaled deltaTime.
        if (lookAtFight12)
        {
            transform.localPosition = Vector3.Lerp(transform.localPosition, standartPos, Time.unscaledDeltaTime * 3f);
        }
        else
        {
            transform.localPosition = Vector3.Lerp(transform.localPosition, standartPos, Time.deltaTime * 3f);
        }

        // Flags are tested from highest to lowest, and none of them is ever cleared. Lerp with t =
        // dt × k closes a fixed fraction of the remaining angle on each step: with dt 0.02 and k
        // 4, that is 8%. Shots 13–19 use unscaled time, like shot 12.
        if (lookAtFight19)
        {
            transform.localRotation = Quaternion.Lerp(transform.localRotation, Quaternion.Euler(new Vector3(16.173f, -82.82f, -9.797f)), Time.unscaledDeltaTime * 4f);
        }
        else if (lookAtFight18)
        {
            transform.localRotation = Quaternion.Lerp(transform.localRotation, Quaternion.Euler(new Vector3(10.669f, -63.416f, -9.797f)), Time.unscaledDeltaTime * 4f);
        }
        else if (lookAtFight17)
        {
            transform.localRotation = Quaternion.Lerp(transform.localRotation, Quaternion.Euler(new Vector3(8.41f, -63.096f, -9.801f)), Time.unscaledDeltaTime * 4f);
        }
        else if (lookAtFight16)
        {
            transform.localRotation = Quaternion.Lerp(transform.localRotation, Quaternion.Euler(new Vector3(12.173f, -63.63f, -9.801f)), Time.unscaledDeltaTime * 4f);
        }
        else if (lookAtFight15)
        {
            transform.localRotation = Quaternion.Lerp(transform.localRotation, Quaternion.Euler(new Vector3(12.173f, -63.635f, -9.801f)), Time.unscaledDeltaTime * 4f);
        }
        else if (lookAtFight14)
        {
            transform.localRotation = Quaternion.Lerp(transform.localRotation, Quaternion.Euler(new Vector3(12.173f, -48.614f, -9.8f)), Time.unscaledDeltaTime * 4f);
        }
        else if (lookAtFight13)
        {
            transform.localRotation = Quaternion.Lerp(transform.localRotation, Quaternion.Euler(new Vector3(12.175f, -33.724f, -9.801f)), Time.unscaledDeltaTime * 4f);
        }
        else if (lookAtFight12)
        {
            transform.localRotation = Quaternion.Lerp(transform.localRotation, Quaternion.Euler(new Vector3(-17.893f, 16.798f, -13.972f)), Time.unscaledDeltaTime * 4f);
        }
        else if (lookAtFight11)
        {
            // Shot 11 runs the same position Lerp a second time in one step, so the position
            // closes faster: with dt 0.02, two 6% steps close about 11.6% of the gap.
            transform.localRotation = Quaternion.Lerp(transform.localRotation, Quaternion.Euler(new Vector3(-18.59f, 68.459f, -0.624f)), Time.deltaTime * 5f);

            transform.localPosition = Vector3.Lerp(transform.localPosition, standartPos, Time.deltaTime * 3f);
        }
        else if (lookAtFight10)
        {
            transform.localRotation = Quaternion.Lerp(transform.localRotation, Quaternion.Euler(new Vector3(32.674f, 60.551f, 2.010f)), Time.deltaTime * 2.5f);
        }
        else if (lookAtFight9)
        {
            transform.localRotation = Quaternion.Lerp(transform.localRotation, Quaternion.Euler(new Vector3(25.949f, 106.867f, 4.6f)), Time.deltaTime * 2.5f);
        }
        else if (lookAtFight8)
        {
            transform.localRotation = Quaternion.Lerp(transform.localRotation, Quaternion.Euler(new Vector3(3.200f, 55.200f, 2.010f)), Time.deltaTime * 2.5f);
        }
        else if (lookAtFight7)
        {
            transform.localRotation = Quaternion.Lerp(transform.localRotation, Quaternion.Euler(new Vector3(12.910f, 55.200f, 2.010f)), Time.deltaTime * 2.5f);
        }
        else if (lookAtFight6)
        {
            transform.localRotation = Quaternion.Lerp(transform.localRotation, Quaternion.Euler(new Vector3(25.803f, 12.360f, 4.831f)), Time.deltaTime * 2.5f);
        }
        else if (lookAtFight5)
        {
            transform.localRotation = Quaternion.Lerp(transform.localRotation, Quaternion.Euler(new Vector3(25.803f, 12.360f, 4.831f)), Time.deltaTime * 2.5f);
        }
        else if (lookAtFight4)
        {
            transform.localRotation = Quaternion.Lerp(transform.localRotation, Quaternion.Euler(new Vector3(21.520f, 20.738f, -19.274f)), Time.deltaTime * 2.5f);
        }
        else if (lookAtFight3)
        {
            transform.localRotation = Quaternion.Lerp(transform.localRotation, Quaternion.Euler(new Vector3(107.52f, -9.37f, -85.6f)), Time.deltaTime * 2.5f);
        }
        else if (lookAtFight2)
        {
            transform.localRotation = Quaternion.Lerp(transform.localRotation, Quaternion.Euler(new Vector3(57.879f, 96.481f, 56.16f)), Time.deltaTime * 2.5f);
        }
        else if (lookAtFight1)
        {
            transform.localRotation = Quaternion.Lerp(transform.localRotation, Quaternion.Euler(new Vector3(-19.340f, 66.560f, 0.000f)), Time.deltaTime * 2f);
        }
        else if (lookTalib)
        {
            transform.localRotation = Quaternion.Lerp(transform.localRotation, Quaternion.Euler(new Vector3(-13.816f, 174.615f, -3.615f)), Time.deltaTime * 4f);
        }
        else if (lookBackwards)
        {
            transform.localRotation = Quaternion.Lerp(transform.localRotation, Quaternion.Euler(new Vector3(-19.340f, 165f, 0f)), Time.deltaTime * 2f);
        }
        else
        {
            // Free look sets the rotation directly instead of easing it. Pitch snaps to
            // standartXRot and roll to zero. Only the yaw eases toward 16 ×
            // InputManager.horizontal degrees, starting from the signed currentY.
            transform.localRotation = Quaternion.Euler(standartXRot,
                Mathf.Lerp(currentY, 16f * InputManager.horizontal, Time.deltaTime * 3f), 0f);
        }
    }

    /// <summary>
    /// Lowers the default pose: the pitch affects only free look, and the position affects every
    /// branch but shot 20.
    /// </summary>
    public void SetLow()
    {
        standartXRot = 1.07f;
        standartPos = new Vector3(1f, 1.63f, -4.4f);
    }

    /// <summary>
    /// Starts a slow DelayedZoom. After half a second it switches to the Talib view, zooms in, and
    /// then hands back to the backwards view as the zoom widens.
    /// </summary>
    public void SetBackwards()
    {
        standartPos = new Vector3(-1.18f, 0.17f, 0.64f);
        lookBackwards = true;
        StartCoroutine(DelayedZoom());
    }

    /// <summary>
    /// Clears lookBackwards explicitly, even though lookTalib is tested first in FixedUpdate and
    /// would win anyway.
    /// </summary>
    public void SetZoomedToTalib()
    {
        standartPos = new Vector3(-1.18f, 0.17f, 0.64f);
        lookBackwards = false;
        lookTalib = true;
    }

    /// <summary>
    /// Each SetLookAtFightN raises its flag and sets the shot's position; shots 5 and 6 share a
    /// position. SetLookAtFight20 leaves standartPos alone because branch 20 writes the position
    /// directly.
    /// </summary>
    public void SetLookAtFight1()
    {
        lookAtFight1 = true;
        standartPos = new Vector3(-1.97f, 0.17f, -2.3f);
    }
    public void SetLookAtFight2()
    {
        lookAtFight2 = true;
        standartPos = new Vector3(-0.901f, 3.555f, 0.48f);
    }
    public void SetLookAtFight3()
    {
        lookAtFight3 = true;
        standartPos = new Vector3(1.92f, 4.86f, -0.5f);
    }
    public void SetLookAtFight4()
    {
        lookAtFight4 = true;
        standartPos = new Vector3(0.790f, 2.856f, -3.830f);
    }
    public void SetLookAtFight5()
    {
        lookAtFight5 = true;
        standartPos = new Vector3(-0.054f, 3.532f, -5.587f);
    }
    public void SetLookAtFight6()
    {
        lookAtFight6 = true;
        standartPos = new Vector3(-0.054f, 3.532f, -5.587f);
    }
    public void SetLookAtFight7()
    {
        lookAtFight7 = true;
        standartPos = new Vector3(-4.7f, 2.1f, -1.92f);
    }
    public void SetLookAtFight8()
    {
        lookAtFight8 = true;
        standartPos = new Vector3(-4.687f, 2.586f, -1.890f);
    }
    public void SetLookAtFight9()
    {
        lookAtFight9 = true;
        standartPos = new Vector3(-4.080f, 3.220f, -1.580f);
    }
    public void SetLookAtFight10()
    {
        lookAtFight10 = true;
        standartPos = new Vector3(-3.200f, 3.940f, -2.700f);
    }
    public void SetLookAtFight11()
    {
        lookAtFight11 = true;
        standartPos = new Vector3(-4.463f, 0.350f, -3.1f);
    }
    public void SetLookAtFight12()
    {
        lookAtFight12 = true;
        standartPos = new Vector3(-1.03f, 0.39f, -4.1f);
    }
    public void SetLookAtFight13()
    {
        lookAtFight13 = true;
        standartPos = new Vector3(3.139f, 1.893f, -4.692f);
    }
    public void SetLookAtFight14()
    {
        lookAtFight14 = true;
        standartPos = new Vector3(4.348f, 2.517f, -3.081f);
    }
    public void SetLookAtFight15()
    {
        lookAtFight15 = true;
        standartPos = new Vector3(4.550f, 1.450f, -1.730f);
    }
    public void SetLookAtFight16()
    {
        lookAtFight16 = true;
        standartPos = new Vector3(4.22f, 2.03f, -1.18f);
    }
    public void SetLookAtFight17()
    {
        lookAtFight17 = true;
        standartPos = new Vector3(4.2f, 1.45f, -1.25f);
    }
    public void SetLookAtFight18()
    {
        lookAtFight18 = true;
        standartPos = new Vector3(3.9f, 1.4f, -0.8f);
    }
    public void SetLookAtFight19()
    {
        lookAtFight19 = true;
        standartPos = new Vector3(3.08f, 1.35f, 0.34f);
    }
    public void SetLookAtFight20()
    {
        lookAtFight20 = true;
    }

    /// <summary>
    /// Snaps to the Talib view at once, then runs the fast zoom; lose chooses which shot follows
    /// and whether event 11 is sent.
    /// </summary>
    public void Zoom(bool lose)
    {
        SetZoomedToTalib();
        StartCoroutine(DelayedZoomFast(lose));
    }

    /// <summary>
    /// With fast set, the view flags are not touched and only the field-of-view pulse runs. Each
    /// loop eases toward a target just beyond its exit bound (24 vs 25, 62 vs 60). An exponential
    /// Lerp never reaches its target, so aiming past the bound lets the loop end.
    /// </summary>
    private IEnumerator DelayedZoom(bool fast = false)
    {
        yield return new WaitForSeconds(0.5f);

        if (!fast)
        {
            SetZoomedToTalib();
        }

        while (Camera.main.fieldOfView > 25)
        {
            // At rate 0.5 and dt 0.016, each frame closes 0.8% of the gap to 24, so the slow
            // zoom-in takes several seconds.
            Camera.main.fieldOfView = Mathf.Lerp(Camera.main.fieldOfView, 24f, Time.deltaTime * (fast ? 2f : 0.5f));
            yield return new WaitForEndOfFrame();
        }

        yield return new WaitForSeconds(0.8f);

        // Once the camera has zoomed on Talib, it returns to the backwards view while widening
        // again.
        if (!fast)
        {
            lookTalib = false;
            lookBackwards = true;
        }

        while (Camera.main.fieldOfView < 60)
        {
            Camera.main.fieldOfView = Mathf.Lerp(Camera.main.fieldOfView, 62f, Time.deltaTime * (fast ? 4f : 2f));
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Stores standartPos so it can be put back after the close zoom. Any position a setter writes
    /// during the first two phases is overwritten by that restore.
    /// </summary>
    private IEnumerator DelayedZoomFast(bool lose)
    {
        Vector3 previousPos = standartPos;
        standartPos = new Vector3(-1.74f, -0.03f, 0.78f);

        while (Camera.main.fieldOfView > 23)
        {
            Camera.main.fieldOfView = Mathf.Lerp(Camera.main.fieldOfView, 22f, Time.deltaTime * 3f);
            yield return new WaitForEndOfFrame();
        }

        yield return new WaitForSeconds(0.7f);

        standartPos = previousPos;

        while (Camera.main.fieldOfView < 60)
        {
            Camera.main.fieldOfView = Mathf.Lerp(Camera.main.fieldOfView, 65f, Time.deltaTime * 6f);
            yield return new WaitForEndOfFrame();
        }

        // On a loss, only shot 1 is raised. Otherwise shot 2 follows, and one second later event
        // 11 goes to the first ManagerLvlBase found, which in ManagerLvl9Scene1 starts destroying
        // stones[1].
        if (lose)
        {
            SetLookAtFight1();
        }
        else
        {
            yield return new WaitForSeconds(0.18f);

            SetLookAtFight2();

            yield return new WaitForSeconds(1f);

            FindObjectOfType<ManagerLvlBase>().EventAdd(11);
        }
    }

    public void ZoomOut(bool fast)
    {
        StartCoroutine(DelayedZoomOut(fast));
    }

    /// <summary>
    /// Widens toward 121 and stops once past 120. Nothing here brings the field of view back.
    /// </summary>
    private IEnumerator DelayedZoomOut(bool fast)
    {
        while (Camera.main.fieldOfView < 120)
        {
            Camera.main.fieldOfView = Mathf.Lerp(Camera.main.fieldOfView, 121f, Time.deltaTime * (fast ? 1f : 0.3f));
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Runs DelayedZoom in fast mode: a quick field-of-view dip and return that leaves the view
    /// flags alone.
    /// </summary>
    public void DelayedZoomInOut()
    {
        StartCoroutine(DelayedZoom(true));
    }
}
