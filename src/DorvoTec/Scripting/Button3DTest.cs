/*
 * Answer button for a Question. A click reports event 8, calls Yes or No on the main camera's
 * Result depending on isRightAnswer, and has the owning Question lock its answer buttons. Once
 * SetError runs, Clicked and UpdateButton stop changing the material.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace DorvoTec.Scripting
{
    public class Button3DTest : Button3D
    {
        public bool isRightAnswer;
        ManagerLvlBase manager;
        public Vector3 _Target_v;
        bool error;

        public override void StartButton()
        {
            manager = FindObjectOfType<ManagerLvlBase>();
            _Target_v = transform.parent.position;
        }

        public override void Clicked()
        {
            if(error) return;
            manager.EventAdd(8);
            Debug.Log(transform.position.z > Camera.main.transform.position.z - 10);
            Debug.Log(2);
            if (isRightAnswer)
                Camera.main.GetComponent<Result>().Yes();
            else
                Camera.main.GetComponent<Result>().No(this);
            // This relies on the Question sitting three levels above this button.
            transform.parent.transform.parent.transform.parent.GetComponent<Question>().Otv();
            covered = false;
            my_Renderer.sharedMaterial = covered ? coveredMat : clickedMat;
        }

        public override void UpdateButton()
        {
            if(error) return;
            my_Renderer.sharedMaterial = covered ? coveredMat : notCoveredMat;
        }

        public void SetError(Material errorMat)
        {
            error = true;
            StartCoroutine(LateChangeMaterial(errorMat));
        }

        IEnumerator LateChangeMaterial(Material errorMat)
        {
            // Waiting for the end of the frame lets errorMat replace materials set later in the
            // same frame, such as clickedMat at the end of Clicked.
            yield return new WaitForEndOfFrame();
            my_Renderer.sharedMaterial = errorMat;
        }
    }
}
