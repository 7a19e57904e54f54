/*
 * Switches a serialized light off on the first HitSpotlight call and ignores later calls;
 * SwitchOfflight flashes it at intensity 900 for 0.2 seconds, then turns it off.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BackSpotlight : MonoBehaviour
{
    [SerializeField] private Light back_spotlight;
    bool switch_spot = true;

    public void HitSpotlight()
    {
        if (switch_spot)
        {
            switch_spot = false;
            back_spotlight.intensity = 0;
        }
    }

    IEnumerator SwitchOfflight()
    {
        back_spotlight.intensity = 900;
        yield return new WaitForSeconds(0.2f);
        back_spotlight.intensity = 0;
    }
}
