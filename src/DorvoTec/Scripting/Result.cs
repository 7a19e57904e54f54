/*
 * Scores a ten-question test. Each answer button calls Yes or No, which update the counts, and End
 * grades the test once ten answers are in, marks the wrong buttons and hands input to the final
 * button. Until then Update slides this object toward the current question. Afterwards the scroll
 * wheel moves it, and once _scene_end is set a dark overlay fades in and the test either passes on
 * to event 6 or reloads the scene. The dialogue background fades out on every frame.
 */
using UnityEngine;
using DorvoTec.Scripting;
using DorvoTec;
using UnityEngine.SceneManagement;

namespace DorvoTec.Scripting
{
    public class Result : MonoBehaviour
    {
        public TextMesh Di_text;
        public GameObject Di_bg;
        public GameObject Dark_bg;
        public TextMesh But_End_text;
        public TextMesh Ocenka_text;
        public Material Error_mat;

        public int _kol_otvetov;
        public int _pravilno;
        public bool _end_b;

        float _timer_wait;
        public bool _scene_end;
        public int result = 0;

        /// <summary>
        /// Holds one slot per question for the button of each wrong answer, indexed by the answer
        /// count at the moment of answering.
        /// </summary>
        Button3DTest[] _error = new Button3DTest[10];

        ManagerLvlBase manager;
        void Start()
        {
            manager = GetComponent<ManagerLvlBase>();
        }
        void Update()
        {
            if (_scene_end)
            {
                Dark_bg.GetComponent<Renderer>().enabled = true;
                // Alpha rises 0.5 per second, so a fade starting from 0 takes about 2 s.
                Dark_bg.GetComponent<Renderer>().material.color = new Color(0, 0, 0, Dark_bg.GetComponent<Renderer>().material.color.a + Time.deltaTime * 0.5f);
                if (Dark_bg.GetComponent<Renderer>().material.color.a > 1)
                {
                    _scene_end = false;
                    // Uses the same pass mark (more than 2 correct) as End.
                    if (_pravilno>2)
                    {
                        manager.EventAdd(6);
                    }
                    else
                    {
                        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
                    }
                }
            }
            if (_end_b)
            {
                // The move only applies when the new z lies strictly between -190 and -10.
                float _pos = transform.position.z + Input.GetAxis("Mouse ScrollWheel") * 50;
                if ((_pos < -10) && (_pos > -190))
                {
                    transform.position = transform.position + new Vector3(0, 0, Input.GetAxis("Mouse ScrollWheel") * 50);
                }
            }
            else
            {
                // The target z follows the 20-unit question spacing. After 3 answers it is -3 × 20
                // - 10 = -70.
                transform.position = Vector3.Lerp(transform.position, new Vector3(32, 52, -_kol_otvetov * 20 - 10), 5 * Time.deltaTime);

                _timer_wait += Time.deltaTime;
                // Counts time since the last answer and calls Title_Wait on every frame after
                // Stat.DI_WAIT is passed.
                if (_timer_wait > Stat.DI_WAIT)
                {
                    Title_Wait();
                }
            }

            // The colour is reset to black on every frame with alpha reduced by 1 per second, and
            // the dialogue text is cleared once alpha drops below zero.
            Di_bg.GetComponent<Renderer>().material.color = new Color(0, 0, 0, Di_bg.GetComponent<Renderer>().material.color.a - Time.deltaTime * 1);
            if (Di_bg.GetComponent<Renderer>().material.color.a < 0)
            {
                Di_text.text = string.Empty;
            }
        }
        public void Title_Wait()
        {

        }
        public void Title_Quest()
        {

        }
        public void Yes()
        {
            Title_Quest();
            _timer_wait = 0;
            _kol_otvetov++;
            _pravilno++;
            End();
        }
        public void No(Button3DTest button3DErr)
        {
            Title_Quest();
            _timer_wait = 0;
            _error[_kol_otvetov] = button3DErr;
            _kol_otvetov++;
            End();
        }

        void End()
        {
            if (_kol_otvetov != 10)
            {
                return;
            }
            _end_b = true;
            Di_text.text = "Miss Rose: Okay folks, it's time to show me your tests!";
            Ocenka_text.text = "F";
            result = 0;
            // The checks run in sequence and later ones overwrite earlier ones: 0 to 2 correct
            // gives F, 3 to 4 D, 5 to 6 C, 7 to 8 B, 9 A and 10 A+. For example, 7 correct stops
            // at B with result 3.
            if (_pravilno > 2)
            {
                Ocenka_text.text = "D";
                result = 1;
            }
            if (_pravilno > 4)
            {
                Ocenka_text.text = "C";
                result = 2;
            }
            if (_pravilno > 6)
            {
                Ocenka_text.text = "B";
                result = 3;
            }
            if (_pravilno > 8)
            {
                Ocenka_text.text = "A";
                result = 4;
            }
            if (_pravilno > 9)
            {
                Ocenka_text.text = "A+";
                result = 5;
            }
            // Slots for correct answers stay null and are skipped.
            foreach (Button3DTest i in _error)
            {
                if (i != null)
                {
                    i.SetError(Error_mat);
                }
            }
            if (_pravilno > 2)
            {
                manager.EventAdd(5);
                But_End_text.text = "FINISH";
                But_End_text.GetComponent<Renderer>().material.color = new Color(0, 0, 0, 1);
            }
            else
            {
                But_End_text.text = "TRY AGAIN";
                But_End_text.GetComponent<Renderer>().material.color = new Color(1, 0, 0, 1);
            }

            // From here on, the use input presses the final button instead of answering.
            FindObjectOfType<QuestionsTestHandler>().SetFinalButton();
        }
    }
}
