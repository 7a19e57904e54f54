/*
 * Copies _talib into the animator's "Talib" integer every frame. The Talib methods choose -3 to -1
 * or 2 and 3.
 */
using UnityEngine;

public class Talib : CharacterBase
{
    public int _talib;
    public GameObject Gun01;
    public GameObject Gun02;

    public void Talib01()
    {
        _talib = -1;
    }
    public void Talib02()
    {
        _talib = -2;
    }
    public void Talib03()
    {
        _talib = -3;
    }
    public void Talib04()
    {
        _talib = 2;
    }
    public void Talib05()
    {
        _talib = 3;
    }
    void Update()
    {

        animator.SetInteger("Talib", _talib);
        // Negative values go back to 0 after one frame, so -1 to -3 act as one-frame triggers,
        // while 2 and 3 stay set.
        if (_talib < 0) _talib = 0;
    }
}
