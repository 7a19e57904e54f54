/*
 * Moves a swaying crosshair and fires it. Each frame, the cursor's offset from the screen centre
 * pushes Cel_v, which is clamped to a 96×32 box, and a sway of size _amp_speed is added on top.
 * Shoot and use input both call OnShoot. OnShoot is locked for one second by Reload and casts a
 * ray from the screen centre. What the ray hits decides the result: a Trg target counts as a hit,
 * "Tree" gets a hole, and "BG" counts as a miss.
 */
using UnityEngine;
using System.Collections;

namespace DorvoTec.Scripting {

 

    public class Pricel : MonoBehaviour {

        Vector3 Cel_v;
        [SerializeField] AudioClip[] shoots;

        [SerializeField] AudioClip rel;

        [SerializeField] GameObject hole;

        bool reload;
        /// <summary>
        /// Sway amplitude: capped at 9, eased toward 0.5 every frame, and set to 8 after any shot
        /// that hits a Trg, Tree or BG.
        /// </summary>
        float _amp_speed = 9;

        void OnEnable() {
            InputManager.onShoot += OnShoot;
            InputManager.onUse += OnShoot;
            InputManager.DropCursor();
        }

        /// <summary>
        /// Disable removes the same two handlers, so OnShoot stops even while the object stays
        /// enabled.
        /// </summary>
        void OnDisable() {
            InputManager.onShoot -= OnShoot;
            InputManager.onUse -= OnShoot;
        }

        public void Disable()
        {
            InputManager.onShoot -= OnShoot;
            InputManager.onUse -= OnShoot;
        }

        // Update is called once per frame
        void Update() {
            Vector3 magn = (InputManager.cursorKeysDriven ? InputManager.cursorMagnitude : InputManager.cursor) - new Vector3(Screen.width / 2, Screen.height / 2, 0);
            // Dividing by the screen height makes the push the same at any resolution. The length
            // clamp keeps each frame's step at 100 units or less.
            magn = magn / Screen.height * Time.deltaTime;
            if(magn.magnitude > 1) magn = magn.normalized * 1;
            Cel_v += magn * 100;
            if(Cel_v.x < -48) Cel_v = new Vector3(-48, Cel_v.y, 0);
            if(Cel_v.x > 48) Cel_v = new Vector3(48, Cel_v.y, 0);
            if(Cel_v.y < -16) Cel_v = new Vector3(Cel_v.x, -16, 0);
            if(Cel_v.y > 16) Cel_v = new Vector3(Cel_v.x, 16, 0);
            // The sway is cos at 1.15 rad/s on x and sin at 4 rad/s on y, so its size is
            // ±_amp_speed around the clamped aim.
            transform.position = Cel_v + new Vector3(0, 0, -50) + new Vector3(Mathf.Cos(Time.time * 1.15f), Mathf.Sin(Time.time * 4), 0) * _amp_speed;
            if(_amp_speed >9) _amp_speed = 9;
            // This is an exponential ease. At 9 with deltaTime 0.02, the value falls by 8.5×0.018
            // ≈ 0.15 that frame.
            _amp_speed += (0.5f - _amp_speed) * Time.deltaTime * 0.9f;

        }

        /// <summary>
        /// The reload flag blocks OnShoot for 0.4 + 0.6 = 1 second, and the reload sound plays 0.4
        /// seconds in.
        /// </summary>
        IEnumerator Reload() {
            reload = true;
            yield return new WaitForSeconds(0.4f);
            GetComponent<AudioSource>().PlayOneShot(rel);
            yield return new WaitForSeconds(0.6f);
            reload = false;

        }

        void OnShoot() {
            // check reload
            if(reload) return;
            // The lock and the shot sound start before the shots-left check, so a shot with none
            // left still plays and locks, but it casts no ray.
            StartCoroutine(Reload());
            GetComponent<AudioSource>().PlayOneShot(shoots[Random.Range(0, shoots.Length)]);
            // Shots left are read from the Banki on this object, but the hit or miss is reported
            // to the Banki on the main camera.
            if (GetComponent<Banki>()._Bul>0)
            {
             RaycastHit hit;
            Ray ray = Camera.main.ScreenPointToRay( new Vector3(Screen.width / 2, Screen.height / 2, -50));
            if (Physics.Raycast(ray, out hit, Mathf.Infinity))
            {




                // Any ray hit destroys the parent of every Canvas under the crosshair.
                foreach (var i in GetComponentsInChildren<Canvas>())
                {
                    Destroy(i.transform.parent.gameObject);
                }


                // The Trg component marks a target. The whole parent object is removed after the
                // hit is reported.
                if (hit.collider.gameObject.GetComponent<Trg>())
                {
                    Camera.main.GetComponent<Banki>().OK(hit.collider.gameObject);
                    Destroy(hit.collider.gameObject.transform.parent.gameObject);
                    _amp_speed = 8;
                }
                if (hit.collider.gameObject.name.Contains("Tree"))
                {


                    GameObject hole_obj = Instantiate(hole);
                    hole_obj.transform.position = hit.point;
                    _amp_speed = 8;
                }
                // A collider that is not a Trg, not a "Tree" and not "BG" changes nothing after
                // the canvases are destroyed.
                if (hit.collider.gameObject.name == "BG")
                {


                    Camera.main.GetComponent<Banki>().NO();
                    _amp_speed = 8;
                }
            }
            }
        }
    }
}
