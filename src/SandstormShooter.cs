/*
 * Runs the pistol section. A handler on InputManager.onShoot fires only while the aim cursor is
 * visible: it spends one of seven bullets, spawns a shell copy and usually raises event 4. Each
 * frame the cursor drifts toward the screen centre plus a random offset that is renewed every 0.8
 * seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DorvoTec;
using UnityEngine.UI;
using DorvoTec.Scripting;

public class SandstormShooter : MonoBehaviour
{
    [SerializeField]
    private RectTransform aim;
    [SerializeField]
    private GameObject fire;
    [SerializeField]
    private GameObject shell;
    [SerializeField]
    private Transform casePoint;
    [SerializeField]
    private AudioClip[] shots;
    [SerializeField]
    private AudioClip noBullets;

    private int bullets = 7;
    private Vector3 shakeMod;
    private ManagerLvlBase manager;
    private AudioSource aSource;
    private System.Action shoot;

    private void Start()
    {
        aSource = GetComponent<AudioSource>();
        manager = FindObjectOfType<ManagerLvlBase>();
        // The handler is kept in shoot so OnDisable can remove it and later OnEnable calls can add
        // it back; on the first enable shoot is still null, so only this line subscribes.
        InputManager.onShoot += shoot = () =>
        {
            if (!aim.gameObject.activeSelf)
                return;
            if (bullets == 0)
            {
                aSource.PlayOneShot(noBullets);
                return;
            }
            aSource.PlayOneShot(shots[Random.Range(0, shots.Length)]);
            fire.SetActive(true);
            bullets--;
            aim.GetComponent<AimCursor>().UpdateCursorImage(bullets);
            var o = Instantiate(shell, casePoint.position, casePoint.rotation);
            o.SetActive(true);
            // Random.Range(0, 50) yields 0 to 49, so with 4 or fewer bullets left the event is
            // skipped 41 times in 50. The first two shots (7 to 6 and 6 to 5) always raise it.
            if (bullets <= 4 && Random.Range(0, 50) <= 40)
                return;
            manager.EventAdd(4);
        };
        StartCoroutine(ShakeRandom());
    }

    private void Update()
    {
        SetCursorPosition();
    }

    private void OnEnable()
    {
        if (shoot != null)
            InputManager.onShoot += shoot;
    }

    private void OnDisable()
    {
        InputManager.onShoot -= shoot;
    }

    public void DisableCursor()
    {
        aim.gameObject.SetActive(false);
        // Disabling the component unsubscribes the handler and stops Update, which would otherwise
        // show the cursor again every frame.
        enabled = false;
    }

    IEnumerator ShakeRandom()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.8f);

            this.shakeMod = Random.onUnitSphere * 800f;
        }
    }

    private void SetCursorPosition()
    {
        aim.gameObject.SetActive(true);
        Vector3 screen_middle = new Vector3(Screen.width / 2.0f, Screen.height / 2.0f);
        Vector3 target = screen_middle + this.shakeMod;
        // A factor of deltaTime / 2 closes about 0.8% of the gap per frame at 60 fps, so the
        // cursor trails its target slowly.
        this.aim.position = Vector3.Lerp(this.aim.position, target, Time.deltaTime / 2f);
    }
}
