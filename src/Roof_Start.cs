/*
 * Sequences the scene's messages through Binokl.TextCreate at 3 s intervals. At start it shows
 * entries 0 to 2 and then enables Roof_Point_S. Sms_gameover shows entries 3 to 5 and reloads the
 * scene. Sms_victory disables the spawner, shows entry 6, sets Mrak.End_b and quits after a
 * further 1.5 s. Sms_obj needs at least seven entries.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using DorvoTec;
using DorvoTec.Scripting;

public class Roof_Start : MonoBehaviour {
    public GameObject[] Sms_obj;
    float _time_wait = 3;
	void Start ()
    {
        StartCoroutine(Sms_vyzov());
    }
    public IEnumerator Sms_victory()
    {
        // Disabling the spawner stops the sniper game-over check during the victory sequence.
        GetComponent<Roof_Point_S>().enabled = false;
        GetComponent<Binokl>().TextCreate(Sms_obj[6], _time_wait);
        yield return new WaitForSeconds(_time_wait);
        GetComponent<Mrak>().End_b = true;
        yield return new WaitForSeconds(1.5f);
        Application.Quit();
    }
    public IEnumerator Sms_gameover()
    {
        GetComponent<Binokl>().TextCreate(Sms_obj[3], _time_wait);
        yield return new WaitForSeconds(_time_wait);
        GetComponent<Binokl>().TextCreate(Sms_obj[4], _time_wait);
        yield return new WaitForSeconds(_time_wait);
        GetComponent<Binokl>().TextCreate(Sms_obj[5], _time_wait);
        yield return new WaitForSeconds(_time_wait);
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
    IEnumerator Sms_vyzov()
    {
        GetComponent<Binokl>().TextCreate(Sms_obj[0], _time_wait);
        yield return new WaitForSeconds(_time_wait);
        GetComponent<Binokl>().TextCreate(Sms_obj[1], _time_wait);
        yield return new WaitForSeconds(_time_wait);
        GetComponent<Binokl>().TextCreate(Sms_obj[2], _time_wait);
        yield return new WaitForSeconds(_time_wait);
        // Roof_Point_S's Update only runs from this point on.
        GetComponent<Roof_Point_S>().enabled = true;
    }
	void Update ()
    {
		
	}
}
