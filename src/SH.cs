/*
 * Copies _SH into the animator's "Hammer" integer every frame. The MH methods choose values from
 * -3 to 2.
 */
using UnityEngine;

public class SH : CharacterBase
{
    int _SH;
    public GameObject Gun;

   
    public void MH01()
    {
        _SH = 1;
    }
    public void MH02()
    {
        _SH = 2;
    }
    public void MH03()
    {
        _SH = -1;
    }
    public void MH04()
    {
        _SH = 0;
    }
    public void MH05()
    {
        _SH = -2;
    }
    public void MH06()
    {
        _SH = -3;
    }
    void Update()
    {

        animator.SetInteger("Hammer", _SH);
        // Positive values go back to 0 after one frame, so 1 and 2 act as one-frame triggers,
        // while 0 and negative values stay until changed.
        if (_SH > 0) _SH = 0;
    }
}
