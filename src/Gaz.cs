/*
 * Flashes an effect on an enemy's hand. For a roof point without a sniper it blinks every 0.05 s
 * while the second ancestor's z rotation is above 115 degrees and is hidden otherwise. For a
 * sniper it switches on and off at random intervals.
 */
using UnityEngine;

public class Gaz : MonoBehaviour
{
    Transform my_Plecho;
    Roof_T my_T;
    float _timer;
    float _blik_t;

    // Use this for initialization
    void Start()
    {
        my_Plecho = transform.parent.parent;
        // With the effect attached to the right-hand bone as Roof_Point_S places it, the tenth
        // ancestor is the roof point.
        my_T = transform.parent.parent.parent.parent.parent.parent.parent.parent.parent.parent.GetComponent<Roof_T>();
    }

    // Update is called once per frame
    void Update()
    {
        _timer += Time.deltaTime;
        if (my_T._sniper_b==false)
        {
            if (_timer>0.05f)
            {
                _timer = 0;
                if (my_Plecho.localEulerAngles.z>115)
                {
                    GetComponent<Renderer>().enabled = !GetComponent<Renderer>().enabled;
                }
                else
                {
                    GetComponent<Renderer>().enabled = false;
                }
            }
        }
        else
        {
            if (_timer > _blik_t)
            {
                _timer = 0;
                GetComponent<Renderer>().enabled = !GetComponent<Renderer>().enabled;
                if (GetComponent<Renderer>().enabled)
                {
                    // Random.Range(0,30) returns 0 to 29, so the effect stays visible for 0 to
                    // 0.29 s.
                    _blik_t = Random.Range(0, 30) * 0.01f * 1;
                }
                else
                {
                    // The effect then stays hidden for 0 to 1.96 s, because 0 to 98 is scaled by
                    // 0.02. Since _blik_t starts at 0, the first toggle happens on the first
                    // frame.
                    _blik_t = Random.Range(0, 99) * 0.01f * 2;
                }
            }
        }
    }
}
