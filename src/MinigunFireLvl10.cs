/*
 * Shoot activates the assigned fire object; nothing here deactivates it.
 */
using UnityEngine;

public class MinigunFireLvl10 : MonoBehaviour 
{
    public GameObject fire;

    public void Shoot() 
    {
        fire.SetActive(true);
    }
}
