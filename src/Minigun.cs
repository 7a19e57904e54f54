/*
 * Copies _MiniGun into the animator's "MiniGun" integer every frame. MG01, MG02 and MG03 set it to
 * 1, 0 and 2, and GunF shows Gun.
 */
using UnityEngine;

public class Minigun : CharacterBase
{
    int _MiniGun;
    public GameObject Gun;

    void GunF()
    {
        Gun.SetActive(true);
    }
    public void MG01()
    {
        _MiniGun = 1;
    }
   public void MG02()
    {
        _MiniGun = 0;
    }
   public void MG03()
    {
        _MiniGun = 2;
    }

    void Update()
    {

        animator.SetInteger("MiniGun", _MiniGun);
    }
}
