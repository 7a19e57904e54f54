/*
 * Sets its own "MiniGun" animator value to 1–4 and also sets the Minigun in Script1 with each
 * change.
 */
using UnityEngine;

public class MinigunHuman : CharacterBase
{
    public Minigun Script1;
    int _MiniGun;
    public void MG01()
    {
        _MiniGun = 1;
        Script1.MG01();
    }
    public void MG02()
    {
        _MiniGun = 2;
        Script1.MG02();
    }
 

    /// <summary>
    /// MG03, like MG02, sends Script1 to 0, so human states 2 and 3 share one gun state.
    /// </summary>
    public void MG03()
    {
        _MiniGun = 3;
        Script1.MG02();
    }
    public void MG04()
    {
        _MiniGun = 4;
        Script1.MG03();
    }
    void Update()
    {

        animator.SetInteger("MiniGun", _MiniGun);
    }
}
