// Animator parameter ids, fixed so they stay the same between runs.
public class HashIDs
{
    public static HashIDs singleton = new HashIDs();

    public int Speed = 80089127; // "Speed" hashed as h = h * 31 + c
}
