/*
 * Sends an event id to the level manager when any collider enters the trigger, or once at start if
 * invokeOnStart is set.
 */
using UnityEngine;

namespace DorvoTec.Scripting
{
    public class EventTrigger : MonoBehaviour
    {
        public int idEvent;
        public GameObject manager;

        ManagerLvlBase manager_scene;

        public bool single;
        public bool invokeOnStart;

        public bool work = true;

        public void SetWork(bool wk)
        {
            work = wk;
        }

        private void Start()
        {
            manager_scene = manager.GetComponent<ManagerLvlBase>();
            if (invokeOnStart)
            {
                DoAction();
            }
        }

        private void OnTriggerEnter(Collider other)
        {
            DoAction();    
        }

        void DoAction()
        {
            if (work && manager_scene != null)
            {
                manager_scene.EventAdd(idEvent);
                if (single)
                {
                    // Clearing work is what blocks repeats, since Unity still delivers trigger
                    // callbacks to a disabled component; SetWork(true) re-arms it.
                    work = false;
                    enabled = false;
                }
            }
        }
    }
}
