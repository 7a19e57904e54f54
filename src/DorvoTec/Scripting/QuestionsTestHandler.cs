/*
 * Runs a two-part quiz from the InputManager events: the Tema_1 and Tema_2 questions are shuffled
 * and laid out along z at Start. Arrow events go to the current question, and the use event
 * answers it and moves on, continuing into Tema_2 once Tema_1 is done. After Result calls
 * SetFinalButton, the arrow events are ignored and use presses the final button. Subscriptions are
 * made in OnEnable and removed in OnDisable.
 */
using UnityEngine;
using DorvoTec.Scripting;
using DorvoTec;

namespace DorvoTec.Scripting
{
    public class QuestionsTestHandler : MonoBehaviour
    {
        public Question[] Tema_1;
        public Question[] Tema_2;
        Question[] curTema;
        int pointer = 0;

        [SerializeField] Button3D finalB;

        bool finalButton = false;

        void Start()
        {
            // Shuffling is skipped when Tema_1 is empty.
            if (Tema_1.Length > 0)
            {
                Rnd();
            }
        }
        void OnEnable()
        {
            InputManager.onUp += OnUp;
            InputManager.onDown += OnDown;
            InputManager.onRight += OnRight;
            InputManager.onLeft += OnLeft;
            InputManager.onUse += OnEnterButton;
            // This resets the topic on every enable but leaves pointer where it was.
            curTema = Tema_1;
        }
        public void SetFinalButton()
        {
            finalButton = true;
            finalB.Covered();
        }
        void OnLeft()
        {
            if (finalButton)
            {
                return;
            }
            curTema[pointer].Left();
        }
        void OnRight()
        {
            if (finalButton)
            {
                return;
            }
            curTema[pointer].Right();
        }
        void OnDown()
        {
            if (finalButton)
            {
                return;
            }
            curTema[pointer].Down();
        }
        void OnUp()
        {
            if (finalButton)
            {
                return;
            }
            curTema[pointer].Up();
        }

        /// <summary>
        /// Marks the current question answered and advances. At the end of Tema_1 it switches to
        /// Tema_2 index 0. At the end of Tema_2 it returns without marking any question current.
        /// </summary>
        void OnEnterButton()
        {
            if (finalButton)
            {
                finalB.Clicked();
                return;
            }
            curTema[pointer].SetAnswered();
            pointer++;
            if (pointer == curTema.Length)
            {
                if (curTema == Tema_2)
                    return;
                curTema = Tema_2;
                pointer = 0;
            }

            curTema[pointer].SetCurrent(true);
        }
        void OnDisable()
        {
            InputManager.onUp -= OnUp;
            InputManager.onDown -= OnDown;
            InputManager.onRight -= OnRight;
            InputManager.onLeft -= OnLeft;
            InputManager.onUse -= OnEnterButton;
        }

        void Rnd()
        {
            // Twenty random pair swaps per array. A swap where a equals b changes nothing.
            for (int i = 0; i < 20; i++)
            {
                int a = Random.Range(0, Tema_1.Length);
                int b = Random.Range(0, Tema_1.Length);

                Question q = Tema_1[a];
                Tema_1[a] = Tema_1[b];
                Tema_1[b] = q;

                a = Random.Range(0, Tema_2.Length);
                b = Random.Range(0, Tema_2.Length);

                q = Tema_2[a];
                Tema_2[a] = Tema_2[b];
                Tema_2[b] = q;
            }

            // Both arrays are walked with Tema_1's length, so Tema_2 must be at least as long.
            // Tema_1 sits at z = 0, -20, -40 and so on, and Tema_2 starts 100 lower, so its entry
            // 2 lands at -140.
            for (int i = 0; i < Tema_1.Length; i++)
            {
                Tema_1[i].transform.localPosition = new Vector3(0, 0, -20*i);
                Tema_2[i].transform.localPosition = new Vector3(0, 0, (-20 * i) - 100);

            }

        }
    }
}
