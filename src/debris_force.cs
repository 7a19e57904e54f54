/*
 * Scatters a debris piece as soon as it spawns. It is aimed with up to 45° pitch, launched forward
 * with a force of 20 to 30 and scaled at random. Then it is pulled downward each physics step
 * while its colour fades toward white.
 */
using UnityEngine;
using UnityEngine.UI;

public class debris_force : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        transform.eulerAngles = new Vector3(Random.Range(-0f, -45f), Random.Range(-180f, 180f), 0);
        GetComponent<Rigidbody>().AddRelativeForce(Vector3.forward * 20 * Random.Range(1f, 1.5f));
        transform.localScale = new Vector3(Random.Range(0.6f, 1.2f), Random.Range(0.3f, 1f), Random.Range(0.3f, 1f));
    }

    // Update is called once per frame
    void Update()
    {
        GetComponent<Renderer>().material.color += (new Color(1, 1, 1, 1) - GetComponent<Renderer>().material.color) / 30f;
    }

    void FixedUpdate()
    {
        GetComponent<Rigidbody>().AddForce(-Vector3.up / 2);
    }
}
