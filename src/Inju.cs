/*
 * Sends "Adrenalin" each frame; Adrenalin latches it to 1 for good.
 */
using UnityEngine;

public class Inju : CharacterBase
{
    private int _Adrenalin;

    

    public void Adrenalin()
    {
        _Adrenalin = 1;
    }

    void Update()
    {
        animator.SetInteger("Adrenalin", _Adrenalin);
    }
}
