/*
 * Keeps score for the shooting gallery: _Bul counts shots left and _Hit counts hits. OK is called
 * on a target hit and NO on a background miss, and each reports event codes to the ManagerLvlBase
 * that Start finds on the "Main Camera" object.
 */
using UnityEngine;

namespace DorvoTec.Scripting
{
public class Banki : MonoBehaviour
{
    public GameObject Dyrka_obj;
    public GameObject[] TIT_obj;
    public GameObject[] OK_obj;
    public GameObject[] NO_obj;
    int _Hit = 0;
    public int _Bul = 10;
    private int _I;
    ManagerLvlBase manager;
    // Use this for initialization
    void Start()
    {
       manager= GameObject.Find("Main Camera").GetComponent<ManagerLvlBase>();
    }
    public void Otskok(GameObject Trg_obj)
    {

        GameObject Otskok_obj = Instantiate(Dyrka_obj);
        Otskok_obj.transform.position = Trg_obj.transform.position;


       
            Destroy(Otskok_obj, 2f);
    }
    public void OK(GameObject Trg_obj)
    {
        manager.EventAdd(2);
        _Bul--;
        _Hit++;
        End();
        Otskok(Trg_obj);
    }
    public void NO()
    {
        manager.EventAdd(3);
        _Bul--;
        // Hits so far plus shots left is the best score still reachable. From 10 shots with no
        // hits, the fifth miss leaves 0+5<6 and sends event 5. That branch skips End.
        if (_Hit + _Bul < 6)
        {
            manager.EventAdd(5);
        }
        else
        {
            End();
        }
    }
    void End()
    {
        if (_Bul < 1)
        {                  
            manager.EventAdd(7);
         }
    }
}
}
