/*
 * Flickers this object's MeshRenderer forever. For time = 2, it is visible for a random 1–2
 * seconds, then hidden for 2 seconds.
 */
using System.Collections;
using UnityEngine;

public class FireTimerLvl9 : MonoBehaviour
{
    [SerializeField] private float time;

    private MeshRenderer fireMesh;

    void Start()
    {
        fireMesh = GetComponent<MeshRenderer>();
        StartCoroutine(FireWait());
    }

    private IEnumerator FireWait()
    {
        while (true)
        {
            fireMesh.enabled = true;
            yield return new WaitForSeconds(Random.Range(time / 2f, time));
            fireMesh.enabled = false;
            yield return new WaitForSeconds(time);
        }
    }
}
