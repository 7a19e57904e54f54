/*
 * Keeps a layer mask and ray fields, and calls In once every frame.
 */
using UnityEngine;

public class Buttons3DRaycastingManager : MonoBehaviour {

    public LayerMask LayMask;
    RaycastHit hit;
   Ray ray;

    private void Update() {
        In();
    }


    void In(){
	}
}
