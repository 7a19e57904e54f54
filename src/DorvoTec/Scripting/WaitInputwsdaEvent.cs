/*
 * Calls EventAdd(event_id) on the ManagerLvlBase on the same object after the horizontal axis
 * stays at zero for waitInput seconds. Any left or right input restarts the countdown.
 */
using UnityEngine;
using DorvoTec.Scripting;

namespace DorvoTec.Scripting
{
	public class WaitInputwsdaEvent : MonoBehaviour {

        ManagerLvlBase manager;

		public float waitInput = 8f;
		private float timer;
		
		public int event_id = 4;

		// Use this for initialization
		void Start ()
        {
            timer = waitInput;
            manager = GetComponent<ManagerLvlBase>();
		}
		
		// Update is called once per frame
		void Update () 
		{
            // Check input action from player
            if (Input.GetAxis("Horizontal") > 0)
            {
                timer = waitInput;
            }
            else if (Input.GetAxis("Horizontal") < 0)
            {
                timer = waitInput;
            }
			else
			{
				timer -= Time.deltaTime;
				// On expiry the timer restarts, so with waitInput at 8, continued idling adds the
				// event every 8 seconds.
				if (timer < 0) {
					timer = waitInput;
					manager.EventAdd(event_id);
				}
			}
		}
	}
}
