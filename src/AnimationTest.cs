/*
 * Drives one character's Animator from public calls. Each call only sets a private field or shows
 * or hides a prop, and Update pushes every field to the inherited animator each frame. After
 * pushing, Update returns one-shot values to a resting value, so Idle, Take, Osvobodit, Sleep 2
 * and several Hil and Sit values reach the Animator for exactly one frame. Inju and Plenik
 * components on prop objects get Adrenalin called to start their own animations.
 */
using UnityEngine;
using UnityEngine.UI;


public class AnimationTest : CharacterBase
{
    public Toggle ArmedTog;
    private int _Armed;
    /// <summary>
    /// Sent as the float "Speed": 0 standing, 1 walking, 5 running.
    /// </summary>
    private float speed;

    /// <summary>
    /// _Idle and _Take act as one-frame triggers that Update clears after sending.
    /// </summary>
    private int _Idle;
    private int _Take;
    private int _Sit;
    private int _Hil;
    private int _Dead;
    private int _Kurator;
    private int _Sleep;
    private int _Fakel;
    private int _Snaiper;
    private int _Osvobodit;

    //03.11.22 добавил оружия
    public GameObject Gun;

    //Для установки перед анимацией и после 1
    public GameObject Maneken01;
    public GameObject Maneken0101;
    public GameObject Maneken02;
    public GameObject Parta;
    public Inju Script1;
    public Inju Script2;
    public Plenik Script3;

    public GameObject Skalpel;
    public GameObject Marlia;

    //Для снайпера
    public GameObject Snaiperka;

    //Плененный лесник
    public GameObject Plennik;

    /// <summary>
    /// Private helpers that show and hide the Skalpel and Marlia props.
    /// </summary>
    private void Scalpel01(){
        Skalpel.SetActive(true);
    }

    private void Scalpel02(){
        Skalpel.SetActive(false);
    }

    private void Bint01(){
        Marlia.SetActive(true);
    }

    private void Bint02(){
        Marlia.SetActive(false);
    }


    public void AttakFunk()
    {
    }

    /// <summary>
    /// Returns to plain idle: zeroes speed and the lasting state fields and hides the manikins, gun
    /// and captive. _Idle, _Take and _Osvobodit are left alone because Update already clears them.
    /// </summary>
    public void IdleFunk()
    {
        speed = 0f;
        _Sit = 0;
        _Hil = 0;
        _Armed = 0; 
        _Dead = 0;
        _Kurator = 0;
        _Sleep = 0;
        _Fakel = 0;
        _Snaiper = 0;

        Maneken01.SetActive(false);
        Maneken02.SetActive(false);
        Gun.SetActive(false);
        Plennik.SetActive(false);
    }

    public void WalkFunk()
    {
        speed = 1f;
    }

    public void RunFunk()
    {
        speed = 5f;
    }

    public void Idle02Funk()
    {
        _Idle = 2;
    }
    public void Idle03Funk()
    {
        _Idle = 3;
    }
    public void Idle04Funk()
    {
        _Idle = 4;
    }
    public void Idle05Funk()
    {
        _Idle = 5;
    }
    public void Idle06Funk()
    {
        _Idle = 6;
    }

    public void Take01Funk()
    {
        _Take = 1;
    }

    public void Take02Funk()
    {
        _Take = 2;
    }

    public void Hil01Funk()
    {
        // Hil 1 and 2 last until IdleFunk, and each also shows its matching manikin.
        _Hil = 1;

        //Install Maneke01
        Maneken01.SetActive(true);
    }
    public void Hil02Funk()
    {
        _Hil = 2;

        //Install Maneken02
        Maneken02.SetActive(true);
    }

    //Hill 3 - Будем использовать для паренька который лежит 6.1 
    public void Hil03Funk()
    {
        // Hil 3 to 6 are sent for one frame and then settle, 3 and 5 to 1, 4 and 6 to 2, without
        // showing a manikin.
        _Hil = 3;
    }

    //Hill 4 - Будем использовать для привязанной девушки 6.1
    public void Hil04Funk()
    {
        _Hil = 4;
    }

    //Hill 5 - Будем использовать для паренька 6.2
    public void Hil05Funk()
    {
        _Hil = 5;
    }

    //Hill 6 - Будем использовать для Девушки в погребе
    public void Hil06Funk()
    {
        _Hil = 6;
    }

    //Hill 07 - Будем использовать для девушки лазутчика 7.1
    public void Hil07Funk()
    {
        // Hil 7 and 8 are sent for one frame and then drop to 0.
        _Hil = 7;
    }

    //Hill 08 - Будем использовать для мужика лазутчика 
    public void Hil08Funk()
    {
        _Hil = 8;
    }

    //Hill 09 - Будем использовать для девушки которая падает 8.1
    public void Hil09Funk()
    {
        // Hil 9 lasts; 10, 11 and 12 are sent for one frame and then settle to 9.
        _Hil = 9;
    }
    //Hill 10 - Будем использовать для директквы Хейла 14.1
    public void Hil10Funk()
    {
        _Hil = 10;
    }

    //Hill 11 - Будем использовать для директквы Хейла 14.1
    public void Hil11Funk()
    {
        _Hil = 11;
    }
    //Hill 12 - Будем использовать для директквы Хейла 14.1
    public void Hil12Funk()
    {
        _Hil = 12;
    }


    public void Sit01Funk()
    {
        _Sit = 1;
    }

    public void Sit02Funk()
    {
        _Sit = 2;
    }

    public void Sit03Funk()
    {
        // Sit 3 and 5 are sent for one frame and then settle to 1; Sit 1, 2 and 4 last.
        _Sit = 3;
    }

    public void Sit04Funk()
    {
        _Sit = 4;
    }
    public void Sit05Funk()
    {
        _Sit = 5;
    }

    /// <summary>
    /// Armed 1 with speed 0, 1 or 5 picks the idle, walk or run variant, and the methods named with
    /// 1Arm do the same with Armed 2. Each also shows the gun, which only IdleFunk hides.
    /// </summary>
    public void IdleArm()
    {
        Gun.SetActive(true);
        _Armed = 1;
        speed = 0f;
    }

    public void RunArm()
    {
        Gun.SetActive(true);
        _Armed = 1;
        speed = 5f;
    }

    public void Walk1Arm()
    {
        Gun.SetActive(true);
        _Armed = 2;
        speed = 1f;
    }

    public void Idle1Arm()
    {
        Gun.SetActive(true);
        _Armed = 2;
        speed = 0f;
    }

    public void Run1Arm()
    {
        Gun.SetActive(true);
        _Armed = 2;
        speed = 5f;
    }

    public void WalkArm()
    {
        Gun.SetActive(true);
        _Armed = 1;
        speed = 1f;
    }

    public void Dead()
    {
        // Dead holds one state at a time: 1 Dead, 2 Polzet, 3 RunRanen, 4 Otdishatsa, 5
        // PolzetDead; RunRanen and Otdishatsa also set speed.
        _Dead = 1;
    }

    public void Polzet()
    {
        _Dead = 2;
    }

    public void PolzetDead()
    {
        _Dead = 5;
    }

    public void RunRanen()
    {
        _Dead = 3;
        speed = 5f;
    }

    public void Otdishatsa()
    {
        _Dead = 4;
        speed = 0f;
    }

    public void Fakel()
    {
        _Fakel = 1;
    }

    public void Sleep01()
    {
        _Sleep = 1;
    }

    public void Sleep02()
    {
        // Sleep 1 lasts, while Sleep 2 is sent once and then cleared to 0.
        _Sleep = 2;
    }

    public void Kurator01()
    {
        _Kurator = 1;
    }

    public void Kurator02()
    {
        _Kurator = 2;
    }

    public void Kurator03()
    {
        _Kurator = 3;
    }

    public void Kurator04()
    {
        _Kurator = 4;
    }



    public void SnaiperIdle(){
        _Snaiper = 1;
        // The rifle shows on SnaiperIdle and hides only on SnaiperDead; IdleFunk zeroes _Snaiper
        // but leaves the rifle as it is.
        Snaiperka.SetActive(true);
    }

    public void SnaiperShoot(){
        _Snaiper = 2;
    }

    public void SnaiperDead(){
        _Snaiper = 3;
        Snaiperka.SetActive(false);
    }

    public void Plennik01()
    {
        Plennik.SetActive(true);
    }

    public void Plennik02()
    {
        // Osvobodit is a one-frame trigger. The lookup then overwrites Script3, and any exception
        // from it or from the call is swallowed.
        _Osvobodit = 1;

        try{
            Script3 = Plennik.GetComponent<Plenik>();
            Script3.Adrenalin();
        }
        catch{

        }
    }

    public void AdrenalinFunk()
    {
        //Если там уже установлен префаб Маножнека, то дергаем у него функцию
        try
        {
        // Each manikin has its own try block, so a failure with Maneken0101 still lets Maneken02
        // receive Adrenalin; the found components replace Script1 and Script2.
        Script1 = Maneken0101.GetComponent<Inju>();
        Script1.Adrenalin();
        }
        catch
        {

        }

        try
        {
        Script2 = Maneken02.GetComponent<Inju>();
        Script2.Adrenalin();
        }
        catch
        {

        }
    }
    void Update()
    {

        // Every parameter is sent before the resets below, so a reset value reaches the Animator
        // on the next frame.
        animator.SetInteger("Osvobodit", _Osvobodit);
        
        animator.SetInteger("Snaiper", _Snaiper);
        animator.SetInteger("Fakel", _Fakel);

        animator.SetFloat("Speed", speed);
        animator.SetInteger("Sleep", _Sleep);
        animator.SetInteger("Kurator", _Kurator);
        animator.SetInteger("Armed", _Armed);
        animator.SetInteger("Take", _Take);
        animator.SetInteger("Idle", _Idle);
        animator.SetInteger("Sit", _Sit);
        animator.SetInteger("Hil", _Hil);
        animator.SetInteger("Dead", _Dead);

        if(_Idle > 0){
        _Idle = 0;
        }

        if (_Take > 0)
        {
            _Take = 0;
        }

        if (_Sleep > 1)
        {
            _Sleep = 0;
        }

        if (_Osvobodit > 0)
        {
            _Osvobodit = 0;
        }

        // Example: Hil03Funk sets 3, so this frame sends Hil 3 and rewrites it to 1. From the next
        // frame the Animator sees 1 until another call changes it.
        if(_Hil == 3){
            _Hil = 1;
        }

        if (_Hil == 4)
        {
            _Hil = 2;
        }

        if (_Hil == 5)
        {
            _Hil = 1;
        }

        if (_Hil == 6)
        {
            _Hil = 2;
        }
        if (_Hil == 7)
        {
            _Hil = 0;
        }
        if (_Hil == 8)
        {
            _Hil = 0;
        }

        if (_Hil == 10)
        {
            _Hil = 9;
        }

        //Взял доп. 03.11.2022
        if (_Hil == 11)
        {
            _Hil = 9;
        }

        if (_Hil == 12)
        {
            _Hil = 9;
        }

        if (_Sit == 3)
        {
            _Sit = 1;
        }

        if (_Sit == 5)
        {
            _Sit = 1;
        }

    }
}
