/*
 * Button that reports event 9 to the level manager on each click. Once _kol_otvetov on the main
 * camera's Result exceeds 9, it sets _scene_end and disables itself.
 */
using UnityEngine;

namespace DorvoTec.Scripting
{
    public class Button3DEnd : Button3D
    {
        ManagerLvlBase manager;
        public override void StartButton()
        {
            manager = FindObjectOfType<ManagerLvlBase>();
        }

        public override void Clicked()
        {
            manager.EventAdd(9);
            if (Camera.main.GetComponent<Result>()._kol_otvetov > 9)
            {
                Camera.main.GetComponent<Result>()._scene_end = true;
                this.enabled = false;
            }
        }

        public override void UpdateButton()
        {
            // clickedMat shows only while Stat.Hit_obj[0] is this object and the count is past 9.
            if (Stat.Hit_obj[0] != null && gameObject == Stat.Hit_obj[0] && Camera.main.GetComponent<Result>()._kol_otvetov > 9)
                my_Renderer.sharedMaterial = clickedMat;
            else
                my_Renderer.sharedMaterial = covered ? coveredMat : notCoveredMat;
        }
    }
}
