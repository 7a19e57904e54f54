using UnityEngine;

// Animator parameter ids.
public class HashIDs
{
    public static HashIDs singleton = new HashIDs();

    public int Speed = Animator.StringToHash("Speed");
}
