/*
 * Holds per-point state for a roof position: whether its enemy is a sniper, seconds since it was
 * last freed (reset by Binokl, read by Roof_Point_S), and its flash effect. Kalash repeatedly sets
 * the child enemy's _talib to -2.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DorvoTec;
using DorvoTec.Scripting;

public class Roof_T : MonoBehaviour
{
    float _delta_rnd ;

    public bool _sniper_b;
    public float _timer_free;

    public GameObject Gaz_obj;
    void Start()
    {
        // Random.Range(0,100) returns 0 to 99, so each point's Kalash wait is between 1.00 and
        // 1.99 s.
        _delta_rnd = Random.Range(0, 100) * 0.01f + 1;
    }
    void Update()
    {
        // This timer keeps counting while the point is occupied too, and only a kill resets it.
        _timer_free += Time.deltaTime;
        if (GetComponentInChildren<Talib>())
        {
        }
    }
    public IEnumerator Kalash()
    {
        yield return new WaitForSeconds(0.5f);
        if (GetComponentInChildren<Talib>())
        {
            GetComponentInChildren<Talib>()._talib = -2;
        }
        yield return new WaitForSeconds(_delta_rnd);
        StartCoroutine(Kalash());
    }
}
