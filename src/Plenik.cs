/*
 * Sends "Plenik" every frame; once Adrenalin sets it to 1, it stays 1.
 */
using UnityEngine;

public class Plenik : CharacterBase
{

    private int _Plenik;

    

    public void Adrenalin()
    {
        _Plenik = 1;
    }

    void Update()
    {
        animator.SetInteger("Plenik", _Plenik);
    }
}
