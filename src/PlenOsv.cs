/*
 * Sends "Plenik" every frame; once Adrenalin sets it to 1, nothing resets it.
 */
using UnityEngine;

public class PlenOsv  : CharacterBase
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
