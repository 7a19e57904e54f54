/*
 * Keeps a debris piece inert until delay seconds pass. On the next physics step it enables the
 * collider, aims the piece randomly, launches it forward and randomises its scale. From then on it
 * adds a small downward pull each step while its colour eases toward white.
 */
using UnityEngine;
using UnityEngine.UI;

public class debris_force_big : MonoBehaviour
{
    public float delay = 0.7f;
    private float t = 0;
    /// <summary>
    /// Ensures explo runs only once.
    /// </summary>
    private bool expl = false;

    void Start()
    {
        GetComponent<Collider>().enabled = false;
    }

    void explo()
    {
        expl = true;
        GetComponent<Collider>().enabled = true;
        // The X pitch between 0 and -45 degrees tilts the local forward axis upward, so the
        // forward force sends the piece up and out in a random heading.
        transform.eulerAngles = new Vector3(Random.Range(-0f, -45f), Random.Range(-180f, 180f), 0);
        GetComponent<Rigidbody>().AddRelativeForce(Vector3.forward * 30 * Random.Range(1f, 1.5f));
        transform.localScale = new Vector3(Random.Range(0.9f, 1.4f), Random.Range(0.8f, 1.2f), Random.Range(0.9f, 1.4f));
    }

    void Update()
    {
        t += Time.deltaTime;
        if (t >= delay)
        GetComponent<Renderer>().material.color += (new Color(1, 1, 1, 1) - GetComponent<Renderer>().material.color) / 30f;
    }

    void FixedUpdate()
    {
        if (t >= delay)
        {
            if(!expl)
            {
                explo();
            }
            GetComponent<Rigidbody>().AddForce(-Vector3.up / 2);
        }
    }
}
