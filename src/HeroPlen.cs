/*
 * Sends "Plenik" each frame; Adrenalin latches it to 1 for good.
 */
using UnityEngine;

public class HeroPlen : CharacterBase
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
