/*
 * Spins an object quickly in a random direction, shrinks it, and drifts it along _v at speed 33.
 */
using UnityEngine;
public class Rotat : MonoBehaviour
{
    int _znak;
    Vector3 _v;
    // Use this for initialization
    void Start()
    {
        _znak = Random.Range(0, 2);
        // Random.Range(0, 2) gives 0 or 1, and 0 becomes -1, so the spin goes either way.
        if(_znak == 0) _znak = -1;
        int h = Random.Range(0, 360);
        _v = new Vector3(Mathf.Cos(h), Mathf.Sin(h), 0) * 33;

    }

    // Update is called once per frame
    void Update()
    {
        transform.eulerAngles += new Vector3(0, 0, _znak * Time.deltaTime * 1333);
        transform.localScale -= new Vector3(1, 2, 1) * Time.deltaTime * 0.55f;
        transform.position += _v * Time.deltaTime;
    }
}
