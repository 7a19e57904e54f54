/*
 * Runs a sniper-scope minigame: Update steers the scope with the mouse, raycasts through the
 * screen centre and counts how long an enemy (a Talib) stays under the crosshair. A
 * self-restarting Vystrel coroutine kills that enemy once it has been held long enough, spends a
 * round, and hands over to Reload when the magazine is empty. Reaching the kill goal starts the
 * victory sequence on Roof_Start. Every on-screen message passes through TextCreate, which keeps
 * at most one message shown at a time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DorvoTec;
using DorvoTec.Scripting;

public class Binokl : MonoBehaviour
{
    /// <summary>
    /// Scales the mouse offset from screen centre into scope movement.
    /// </summary>
    float _speed_binokl = 0.4f;
    /// <summary>
    /// Seconds an enemy must stay under the crosshair before Vystrel fires.
    /// </summary>
    float _t_skorostrel = 2;
    float _t_reload = 5;
    int _patronov_max = 5;
    int _patronov_kol = 5;
    /// <summary>
    /// Kill count that ends the level through Roof_Start.Sms_victory.
    /// </summary>
    int _dead_talib_max = 5;
    int _kol_ubityh_talibov = 0;
    /// <summary>
    /// Seconds the current enemy has been continuously under the crosshair. Zero means no target
    /// was aimed at last frame.
    /// </summary>
    float TRG_timer;
    /// <summary>
    /// Scope position, kept within x in [-44, 44] and y in [-16, 16].
    /// </summary>
    Vector3 Cel_v;
    public Renderer Rama_ren;
    Talib TRG_talib;
    public GameObject[] SMS_rel;
    public GameObject[] SMS_kil_snip;
    int _sms_trg = 0;
    public GameObject[] SMS_trg;
    int _sms_kil = 0;
    public GameObject[] SMS_kil;
    void Start()
    {
        StartCoroutine(Vystrel());
    }
    IEnumerator Reload()
    {
        // Only one of the Vystrel and Reload chains runs at a time, so no shot can fire during
        // these seconds.
        yield return new WaitForSeconds(_t_reload);

        _patronov_kol = _patronov_max;
        TextCreate(SMS_rel[0], 2);
        // Resetting the aim timer means the target has to be held again for the full delay after
        // reloading.
        TRG_timer = 0;
        StartCoroutine(Vystrel());
    }
    IEnumerator Vystrel()
    {
        // A zero wait resumes on the next frame, so together with the restart at the end this
        // checks for a shot about once per frame.
        yield return new WaitForSeconds(0);
        if ((TRG_talib != null)&&( TRG_timer > _t_skorostrel))
        {
            // On a sniper's roof point a coin flip (Random.Range(0,2) returns 0 or 1) picks the
            // sniper kill message.
            if ((TRG_talib.GetComponentInParent<Roof_T>()._sniper_b)&&(Random.Range(0,2)>0))
            {
                TextCreate(SMS_kil_snip[0], 2);
            }
            else
            {
                // The index is advanced before use, so the first message shown is entry 1. With
                // three entries the order is 1, 2, 0, 1 and so on.
                _sms_kil++;
                if (_sms_kil == SMS_kil.Length)
                {
                    _sms_kil = 0;
                }
                TextCreate(SMS_kil[_sms_kil], 2);
            }
            // Resetting the roof's free timer makes Roof_Point_S wait more than 4 s before it
            // reuses this point.
            TRG_talib.GetComponentInParent<Roof_T>()._timer_free = 0;
            Destroy(TRG_talib.GetComponentInParent<Roof_T>().Gaz_obj);
            TRG_talib.GetComponent<Animator>().SetInteger("Talib", 2);
            Destroy(TRG_talib.gameObject, 0.9f);
            // Removing the Talib component lets the roof point count as empty and stops raycasts
            // from treating the dying body as a target, while the body stays 0.9 s for the death
            // animation.
            Destroy(TRG_talib.GetComponent<Talib>());
            _kol_ubityh_talibov++;
            if (_kol_ubityh_talibov >= _dead_talib_max)
            {
                StartCoroutine(GetComponent<Roof_Start>().Sms_victory());
            }
            _patronov_kol--;
        }
        // Random.Range(1, 3) returns 1 or 2, so entry 0 is kept for the reload-finished message.
        // After the goal is reached the loop keeps polling without reloading.
        if ((_patronov_kol < 1)&& (_kol_ubityh_talibov < _dead_talib_max))
        {
            TextCreate(SMS_rel[Random.Range(1, 3)], 2);
            StartCoroutine(Reload());
        }
        else
        {
            StartCoroutine(Vystrel());
        }
    }
    void Update()
    {
        float _z = 0;
        _z = -50;
        // Dividing by screen height keeps the speed the same at any resolution. With a 1080 px
        // screen, the cursor 540 px right of centre, a 0.016 s frame and speed 0.4, this gives
        // 0.0032, which becomes 0.32 units after the ×100 below.
        Vector3 _move_add = new Vector3(Input.mousePosition.x - Screen.width / 2, Input.mousePosition.y - Screen.height / 2, 0) / Screen.height * Time.deltaTime * _speed_binokl;
        if (_move_add.magnitude > 1)
        {
            _move_add = _move_add.normalized * 1;
        }
        Cel_v += _move_add * 100;
        if (Cel_v.x < -44)
        {
            Cel_v = new Vector3(-44, Cel_v.y, 0);
        }
        if (Cel_v.x > 44)
        {
            Cel_v = new Vector3(44, Cel_v.y, 0);
        }
        if (Cel_v.y < -16)
        {
            Cel_v = new Vector3(Cel_v.x, -16, 0);
        }
        if (Cel_v.y > 16)
        {
            Cel_v = new Vector3(Cel_v.x, 16, 0);
        }
        transform.position = Cel_v + new Vector3(0, 0, _z);
        // The frame is green by default and turns red below while an enemy is under the crosshair.
        Rama_ren.material.color = new Color(0, 1, 0, 1);

        TRG_talib = null;
        RaycastHit hit;
        Ray ray = Camera.main.ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height / 2, -50));
        if (Physics.Raycast(ray, out hit, Mathf.Infinity) )
        {
            if (hit.collider.gameObject.GetComponent<Talib>())
            {
                // A zero timer marks the first frame on this target, so the 50% chance of a
                // spotting message fires once per acquisition.
                if (TRG_timer == 0)
                {
                    if (Random.Range(0, 2) > 0)
                    {
                        _sms_trg++;
                        if (_sms_trg == SMS_trg.Length)
                        {
                            _sms_trg = 0;
                        }
                        TextCreate(SMS_trg[_sms_trg], 2);
                    }
                }
                Rama_ren.material.color = new Color(1, 0, 0, 1);
                TRG_talib = hit.collider.gameObject.GetComponent<Talib>();
                TRG_timer += Time.deltaTime;
            }
            else
            {
                TRG_timer = 0;
            }
        }
        else
        {
            TRG_timer = 0;
        }
    }
    public void TextCreate(GameObject _obj, float _t_destroy)
    {
        // Clearing the old messages first keeps only one message on screen.
        TextDestroy();
        GameObject _newobj = Instantiate(_obj);
        _newobj.transform.parent = transform;
        _newobj.transform.localPosition = new Vector3(0, 0, 0);
        _newobj.GetComponentInChildren<RectTransform>().localScale = new Vector3(0.5f, 0.5f, 0.5f);
        _newobj.GetComponentInChildren<RectTransform>().localPosition = new Vector3(0, -2.1f, 1);
        Destroy(_newobj, _t_destroy);
    }
    void TextDestroy()
    {
        Canvas[] _canv_arr = GetComponentsInChildren<Canvas>();
        for (int i = 0; i < _canv_arr.Length;i++)
        {
            // Removes the parent of each Canvas, so each message prefab must place its Canvas one
            // level below its root.
            Destroy(_canv_arr[i].transform.parent.gameObject);
        }
    }

}
