/*
 * Destroys its game object liveTime seconds, plus one frame's deltaTime, after Start.
 */
using UnityEngine;

public class AutoDestroyer : MonoBehaviour
{
    [SerializeField] private float liveTime;

    void Start()
    {
        Destroy(gameObject, liveTime + Time.deltaTime);
    }
}
