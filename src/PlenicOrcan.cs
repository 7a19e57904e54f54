/*
 * Component whose Start and Update are empty, so adding it changes no behaviour.
 */
using UnityEngine;

public class PlenicOrcan : MonoBehaviour {

	// Use this for initialization
	void Start ()
    {

    }
	
	// Update is called once per frame
	void Update ()
    {

    }
}
