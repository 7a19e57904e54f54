/*
 * A component whose Start and Update methods are both empty.
 */
using UnityEngine;
using DorvoTec;
using DorvoTec.Scripting;

public class Scroll : MonoBehaviour {
    void Start ()
        {
            
        }
	
	void Update ()
    {
		
	}
}
