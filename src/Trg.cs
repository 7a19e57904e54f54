/*
 * Empty marker component: Pricel treats any hit collider that carries it as a target.
 */
using UnityEngine;
public class Trg : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }
}
