/*
 * Plays one of five named shot sounds at 0.35 volume through the SoundPlayer on the same object.
 */
using UnityEngine;

public class ShootSoundPlayer : MonoBehaviour
{
    private SoundPlayer player;
    // Start is called before the first frame update
    void Start()
    {
        // Looked up in Start, so the Shoot methods rely on Start having run first.
        player = GetComponent<SoundPlayer>();
    }

    public void Shoot1()
    {
        player.Play("Shoot1", 0.35f);
    }

    public void Shoot2()
    {
        player.Play("Shoot2", 0.35f);
    }

    public void Shoot3()
    {
        player.Play("Shoot3", 0.35f);
    }

    public void Shoot4()
    {
        player.Play("Shoot4", 0.35f);
    }

    public void Shoot5()
    {
        player.Play("Shoot5", 0.35f);
    }
}
