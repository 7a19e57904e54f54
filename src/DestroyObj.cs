/*
 * Counts timeDestroy down by frame time and destroys its own game object once it reaches zero or
 * below.
 */
using UnityEngine;

public class DestroyObj : MonoBehaviour
{
    [SerializeField] private float timeDestroy;
    // Update is called once per frame
    void Update()
    {
        if (timeDestroy > 0)
        {
            timeDestroy -= Time.deltaTime;
        }
        else
        {
            Destroy(gameObject);
        }
    }
}
