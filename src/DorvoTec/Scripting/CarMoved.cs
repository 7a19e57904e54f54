/*
 * Ramps a rigidbody's x velocity toward a target speed one frame at a time, spinning the wheels to
 * match, then passes next_event to the level manager. ChangeSpeed is a coroutine that a
 * MonoBehaviour must start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace DorvoTec.Scripting
{
    public class CarMoved
    {
        private Rigidbody rigid;
        private ManagerLvlBase manager;
        private WheelsRotate wheels;

        public CarMoved(GameObject obj)
        {
            rigid = obj.GetComponent<Rigidbody>();
            manager = obj.GetComponent<ManagerLvlBase>();
            wheels = obj.GetComponent<WheelsRotate>();

        }

        public IEnumerator ChangeSpeed(float new_speed, float acceleration, int next_event = -1)
        {
            // Do when need reduce velocity
            Vector3 speed = Vector3.zero;
            // An equal target takes the else branch, skips its loop and reports next_event at
            // once.
            if (rigid.velocity.x > new_speed)
            {
                // The sign is forced to suit the direction: from 10 down to 4 with acceleration 3,
                // each 0.02 s frame removes 0.06, taking about 100 frames.
                if (acceleration >= 0) acceleration = -acceleration;
                while (rigid.velocity.x > new_speed)
                {
                    speed = rigid.velocity;
                    speed.x += acceleration * Time.deltaTime;
                    rigid.velocity = speed;
                    if (wheels != null) wheels.SetSpeedRotate(speed.x);
                    yield return null;
                }
            }
            // Do when need increase velocity
            else
            {
                if (acceleration <= 0) acceleration = Mathf.Abs(acceleration);
                while (rigid.velocity.x < new_speed)
                {
                    speed = rigid.velocity;
                    speed.x += acceleration * Time.deltaTime;
                    rigid.velocity = speed;
                    if (wheels != null) wheels.SetSpeedRotate(speed.x);
                    yield return null;
                }
            }           
            // Next step
            if (manager != null)
                manager.EventAdd(next_event);
        }


    }
}
