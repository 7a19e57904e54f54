/*
 * SimulatiOpenDoor refills Door with every ActionDoor in the scene, reads the integer saved under
 * "Door", and calls FadeIn on an IndoorEffectsHandler that must be on this same object.
 */
using UnityEngine;

namespace DorvoTec.Scripting
{
    public class OpenDorForLoad : MonoBehaviour
    {
        public ActionDoor[] Door;




        // Use this for initialization
        void Start()
        {
        }
        public void SimulatiOpenDoor()
        {
            Door = GameObject.FindObjectsOfType<ActionDoor>();
            print("GameObject.FindObjectsOfType<ActionDoor>");
            // PlayerPrefs.GetInt returns 0 when "Door" has never been saved.
            int doorPrefs = PlayerPrefs.GetInt("Door");
            gameObject.GetComponent<IndoorEffectsHandler>().FadeIn();
            for (int i = 0; i < Door.Length; i++)
            {
            }




        }
    }       
}
