/*
 * Copies _Vodila into the animator's "Vodila" integer every frame. GunF makes Gun visible.
 */
using UnityEngine;

public class Vodila : CharacterBase
{
    int _Vodila;
    public GameObject Gun;

    void GunF()
    {
        Gun.SetActive(true);
    }
    public void Vodila01()
    {
        _Vodila = 1;
    }
    public void Vodila02()
    {
        _Vodila = 2;
    }
    public void Vodila03()
    {
        _Vodila = -1;
    }
    public void Vodila04()
    {
        _Vodila = -2;
    }
    void Update()
    {

        animator.SetInteger("Vodila", _Vodila);
        // Positive values go back to 0 after one frame, so 1 and 2 act as one-frame triggers,
        // while -1 and -2 stay until changed.
        if (_Vodila > 0) _Vodila = 0;
    }
}  
