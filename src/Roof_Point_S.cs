/*
 * Spawns enemies on the Roof_T points under Points_obj. Start places two fighters and one sniper
 * on empty points, then two self-restarting coroutines each try every few seconds to add an enemy
 * on a random point. Update periodically checks whether the snipers end the game. Each spawned
 * enemy gets a trigger collider for the scope raycast and a flash effect that Binokl destroys on a
 * kill. Setting enabled to false stops Update but not the coroutines started here.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DorvoTec;
using UnityEngine.SceneManagement;
using DorvoTec.Scripting;

public class Roof_Point_S : MonoBehaviour
{

    float _t_new_boevik = 4;
    float _t_new_sniper = 5;
    float _t_sniper_shot = 3;
    float _rnd_sniper_shot = 10;
    float _timer_sniper_shot = 0;
    public GameObject Points_obj;
    public GameObject Gameover_obj;
    public GameObject[] Boevik_obj;
    public GameObject[] Sniper_obj;
    public GameObject Gaz_obj;
    public Material Mat_Fire;
    public Material Mat_Blik;

    Roof_T[] T_arr;

    /// <summary>
    /// The retry loops in Start only end on an empty point, so Points_obj needs at least as many
    /// Roof_T points as the enemies placed here.
    /// </summary>
    int _kol_boevik = 2;
    int _kol_sniper = 1;
    Roof_T _blic_T;
    void Start()
    {
        T_arr = Points_obj.GetComponentsInChildren<Roof_T>();
        for (int i=0;i<_kol_boevik;i++)
        {
            int _rnd;
            do
            {
                _rnd = Random.Range(0, T_arr.Length);
            } while (T_arr[_rnd].GetComponentInChildren<Talib>()!= null);
            CreateBoevik(_rnd);
        }
        for (int i = 0; i < _kol_sniper; i++)
        {
            int _rnd;
            do
            {
                _rnd = Random.Range(0, T_arr.Length);
            } while (T_arr[_rnd].GetComponentInChildren<Talib>() != null);
            CreateSniper(_rnd);
        }
        StartCoroutine(VyborBoevik());
        StartCoroutine(VyborSniper());
    } 
    void Update()
    {
        _timer_sniper_shot += Time.deltaTime;
        if (_timer_sniper_shot > _t_sniper_shot)
        {
            _timer_sniper_shot = 0;
            int _sn = 0;
            for (int i=0;i<T_arr.Length;i++)
            {
                // Counts roof points that hold a live enemy and are flagged as sniper points.
                if ((T_arr[i].GetComponentInChildren<Talib>() != null)&& (T_arr[i]._sniper_b == true))
                {
                    _sn++;
                }
            }
            // Random.Range(0,99) gives 0 to 0.98, so with no sniper the game never ends this way.
            // With one sniper the draw must be above about 0.9, so only the top few of its 99
            // values end the game.
            if ( ((_sn/(_rnd_sniper_shot)) + (Random.Range(0,99))*0.01f) > 1.0f)
            {
                Gameover_obj.transform.localPosition = new Vector3(0, 0, 1.1f);
                StartCoroutine(GetComponent<Roof_Start>().Sms_gameover());
                // Disabling this component stops the check from firing again while the game-over
                // messages play.
                enabled = false;
            }
        }

        int _rnd_ubiy = Random.Range(0, T_arr.Length);
        if (T_arr[_rnd_ubiy].GetComponentInChildren<Talib>())
        {
        }

    }
     IEnumerator VyborBoevik()
    {
        yield return new WaitForSeconds( _t_new_boevik);
        int _rnd = Random.Range(0, T_arr.Length);
        if (T_arr[_rnd].GetComponentInChildren<Talib>() == null)
        {
            // _timer_free is reset by Binokl on a kill, so a point must have been free for more
            // than 4 s.
            if (T_arr[_rnd]._timer_free>4)
            {
                // Measures distance from a vector built from this object's x and z (z in the y
                // slot) to the point's position, and requires more than 50.
                if ((new Vector3(transform.position.x, transform.position.z,0) - T_arr[_rnd].transform.position).magnitude > 50)
                {
                    CreateBoevik(_rnd);
                }
            }
        }
        // A failed pick is dropped, and the next attempt comes after another full wait.
        StartCoroutine(VyborBoevik());
    }
    IEnumerator VyborSniper()
    {
        yield return new WaitForSeconds(_t_new_sniper);
        int _rnd = Random.Range(0, T_arr.Length);
        if (T_arr[_rnd].GetComponentInChildren<Talib>() == null)
        {
            if (T_arr[_rnd]._timer_free > 4)
            {
                if ((new Vector3(transform.position.x, transform.position.z, 0) - T_arr[_rnd].transform.position).magnitude > 50)
                {
                    CreateSniper(_rnd);
                }
            }
        }
        // Resetting the shot timer changes its rhythm. Check at 3 s and reset, reset again here at
        // 5 s with the timer at 2, then check at 8 s: one check every 5 s, 3 s after each sniper
        // round.
        _timer_sniper_shot = 0;
        StartCoroutine(VyborSniper());
    }

    void CreateBoevik(int _i)
    {
        GameObject _enom;
        // Random.Range(0, 5) picks index 0 to 4, so Boevik_obj needs at least five prefabs.
        _enom = Instantiate(Boevik_obj[Random.Range(0, 5)]);
        _enom.transform.parent = T_arr[_i].transform;
        _enom.transform.localPosition = new Vector3(0, 0, -0.5f);
        _enom.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
        _enom.transform.eulerAngles = new Vector3(13, 210, 0);
        _enom.GetComponent<Talib>()._talib = 1;
        // The coroutine runs on this component, not on the enemy, and keeps going after the enemy
        // is gone.
        StartCoroutine(_enom.GetComponentInParent<Roof_T>().Kalash());
        // This thin trigger box is what the scope's Physics.Raycast hits to find the enemy.
        _enom.AddComponent<BoxCollider>();
        _enom.GetComponent<BoxCollider>().isTrigger = true;
        _enom.GetComponent<BoxCollider>().center = new Vector3(0, 1, 0);
        _enom.GetComponent<BoxCollider>().size = new Vector3(1.5f, 1.5f, 0.01f);
        _enom.GetComponentInParent<Roof_T>()._sniper_b = false;
        GameObject _gaz;
        _gaz = Instantiate(Gaz_obj);
        // Stored on the roof point so Binokl can destroy the flash when the enemy dies.
        _enom.GetComponentInParent<Roof_T>().Gaz_obj = _gaz;
        // Attaching to the hand bone puts the roof point exactly ten parents above the effect,
        // which is what Gaz.Start relies on.
        _gaz.transform.parent = _enom.transform.Find("mixamorig:Hips/mixamorig:Spine/mixamorig:Spine1/mixamorig:Spine2/mixamorig:RightShoulder/mixamorig:RightArm/mixamorig:RightForeArm/mixamorig:RightHand");
        _gaz.transform.localPosition = new Vector3(0, 0.8f, 0.36f);
        _gaz.transform.localEulerAngles = new Vector3(60, 180, 180);
        _gaz.transform.localScale = new Vector3(1, 1, 1);
        _gaz.GetComponent<Renderer>().material = Mat_Fire;
    }

    void CreateSniper(int _i)
    {
        GameObject _enom;
        // Sniper_obj also needs at least five prefabs.
        _enom = Instantiate(Sniper_obj[Random.Range(0, 5)]);
        _enom.transform.parent = T_arr[_i].transform;
        _enom.transform.localPosition = new Vector3(0, 0, -0.5f);
        _enom.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
        _enom.transform.eulerAngles = new Vector3(0, 180, 0);
        _enom.GetComponent<Talib>()._talib = 1;
        _enom.AddComponent<BoxCollider>();
        _enom.GetComponent<BoxCollider>().isTrigger = true;
        _enom.GetComponent<BoxCollider>().center = new Vector3(0, 1, 0);
        _enom.GetComponent<BoxCollider>().size = new Vector3(1.5f, 1.5f, 0.01f);
        // The sniper flag drives both the game-over check in Update and the random blink in Gaz.
        _enom.GetComponentInParent<Roof_T>()._sniper_b = true;
        GameObject _gaz;
        _gaz = Instantiate(Gaz_obj);
        _enom.GetComponentInParent<Roof_T>().Gaz_obj = _gaz;
        _gaz.transform.parent = _enom.transform.Find("mixamorig:Hips/mixamorig:Spine/mixamorig:Spine1/mixamorig:Spine2/mixamorig:RightShoulder/mixamorig:RightArm/mixamorig:RightForeArm/mixamorig:RightHand");
        _gaz.transform.localPosition = new Vector3(0.07f, 0.9f, 0.29f);
        _gaz.transform.localEulerAngles = new Vector3(70, 226, 226);
        _gaz.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        _gaz.GetComponent<Renderer>().material = Mat_Blik;
    }
}
