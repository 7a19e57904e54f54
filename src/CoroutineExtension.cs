/*
 * Custom yield instructions whose keepWaiting the coroutine scheduler polls each frame.
 */
using UnityEngine;

public class WaitForSecondsRealtime : CustomYieldInstruction
{
    private float waitTime;

    public WaitForSecondsRealtime(float time)
    {
        // The deadline is fixed here in unscaled time, so it ignores timeScale and a reused
        // instance does not restart.
        waitTime = Time.realtimeSinceStartup + time;
    }

    public override bool keepWaiting
    {
        get
        {
            return Time.realtimeSinceStartup < waitTime;
        }
    }
}

public class WaitForUpdateRealtime : CustomYieldInstruction
{
    private int waitFrame;

    public WaitForUpdateRealtime()
    {
        waitFrame = Time.frameCount + 1;
    }

    public override bool keepWaiting
    {
        get
        {
            return Time.frameCount < waitFrame;
        }
    }
}
