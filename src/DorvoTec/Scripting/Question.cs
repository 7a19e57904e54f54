/*
 * Moves a selection over four answer buttons laid out as a 2x2 grid, with indices 0 and 1 on top
 * and 2 and 3 below. buttonPointer marks the covered button. Each move un-covers it, steps within
 * the grid and covers the new one; a move off the grid's edge re-covers the same button. Otv
 * reports event 3 and disables every Button3DTest under this object.
 */
using UnityEngine;

namespace DorvoTec.Scripting
{
    public class Question : MonoBehaviour
    {
        private ManagerLvlBase manager;
        [SerializeField]
        private Button3D[] buttons;
        private int buttonPointer;

        private void Start()
        {
            // The manager is found by the object name "Main Camera"; if no such object exists,
            // this throws.
            manager = GameObject.Find("Main Camera").GetComponent<ManagerLvlBase>();
        }

        public void SetCurrent(bool current)
        {
            if (current == true)
            {
                buttonPointer = 0;
                buttons[buttonPointer].Covered();
            }
            else
            {
                buttons[buttonPointer].NotCovered();
                buttonPointer = 0;
            }
        }

        public void SetAnswered()
        {
            // Clicks the covered button, then un-covers it and resets the pointer to 0.
            buttons[buttonPointer].Clicked();
            SetCurrent(false);
        }

        public void Left()
        {
            buttons[buttonPointer].NotCovered();
            // From 0, Right gives 1, Down gives 3, Left gives 2 and Up returns to 0; Left at 0 or
            // 2 keeps the pointer.
            switch (buttonPointer)
            {
                case 1:
                    buttonPointer = 0;
                    break;
                case 3:
                    buttonPointer = 2;
                    break;
            }
            buttons[buttonPointer].Covered();
        }

        public void Right()
        {
            buttons[buttonPointer].NotCovered();
            switch (buttonPointer)
            {
                case 0:
                    buttonPointer = 1;
                    break;
                case 2:
                    buttonPointer = 3;
                    break;
            }
            buttons[buttonPointer].Covered();
        }

        public void Up()
        {
            buttons[buttonPointer].NotCovered();
            switch (buttonPointer)
            {
                case 2:
                    buttonPointer = 0;
                    break;
                case 3:
                    buttonPointer = 1;
                    break;
            }
            buttons[buttonPointer].Covered();
        }

        public void Down()
        {
            buttons[buttonPointer].NotCovered();
            switch (buttonPointer)
            {
                case 0:
                    buttonPointer = 2;
                    break;
                case 1:
                    buttonPointer = 3;
                    break;
            }
            buttons[buttonPointer].Covered();
        }

        public void Otv()
        {
            manager.EventAdd(3);
            var buttons = GetComponentsInChildren<Button3DTest>();
            for (int i = 0; i < buttons.Length; i++)
                buttons[i].enabled = false;
        }
    }
}
