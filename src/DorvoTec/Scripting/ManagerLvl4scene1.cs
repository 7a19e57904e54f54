using System.Collections;
using DorvoTec;
using DorvoTec.Scripting;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.SceneManagement;

namespace DorvoTec.Scripting
{
public class ManagerLvl4scene1 : ManagerLvlBase
{
    public MovementController heroMovementController;
    public GameObject taylor;
    public ActionDoor[] door;
    public ActionHeal[] pulsometr;
    public GameObject[] block;
    public SoliderGoPoint[] soliders;
    private SubtitlesLvl4 sub;

    [SerializeField] private GameObject leftWallScene;
    [SerializeField] private Vector3 leftWallPosition;

    [SerializeField] private AutoMovement joeAutoMovement;
    [SerializeField] private AutoMovement taylorAutoMovement;
    [SerializeField] private Animator[] injuredSoldiersAnimators;
    [SerializeField] private Animator abramsAnimator;
    [SerializeField] private SpriteRenderer desertBackground;
    [SerializeField] private PlayableDirector failCutscene;
    [SerializeField] private PlayableDirector sucCutscene;
    [SerializeField] private PlayableDirector qteCutscene;
    [SerializeField] private Camera indoorCamera;
    [SerializeField] private AudioClip shoot;
    [SerializeField] private AudioClip tank;
    [SerializeField] private AudioClip shock;
    [SerializeField] private AudioSource talibFight;
    [SerializeField] private AudioSource soundscape;

    bool showDialog2 = false;

    [SerializeField] private AudioSource heartBeat;
    [SerializeField] private AudioClip fastHeartBeat;
    private bool soldierKilled = false;

    [SerializeField] private GameObject[] objectsToDisableWhenControlPoint;

    protected override void Start()
    {
        lvlNumber = 4;
        sceneNumber = 1;
        base.Start();
        sub = new SubtitlesLvl4();

        taylorAutoMovement = taylor.GetComponent<AutoMovement>();
        EventAdd(CoreManager.cityControlPoint ? 100 : 1);
    }

public override void EventAdd(int id)
{
    switch (id)
    {
        case 1: // Пекло почалось))
            StartCoroutine(hv.ShowDialog(-1, sub.scene1_first, 0, 0f));
            StartCoroutine(hv.OpenFon(-1));
            foreach (var soldier in soliders)
            {
                soldier.GoNextPosition();
            }

            break;
        case 2: // Вторая фраза после стрельбы
            if (!showDialog2)
            {
                StartCoroutine(hv.ShowDialog(3, sub.scene1_2, 3, 0f));
                showDialog2 = true;
            }

            break;
        case 3: // Отправил других солдат на позиции
            foreach (var soldier in soliders)
            {
                soldier.GoNextPosition();
            }

            leftWallScene.transform.localPosition = leftWallPosition; //Переносим декор забитый в стену чуть левее, чтобы Джо мог пройти
            break;
        case 4: // Джо увидел таксу, шутит и говорит пойти все вместе
            if (taylor != null)
            {
                taylor.GetComponent<AIfollowBeforeHero>().enabled = true;
            }

            StartCoroutine(hv.ShowDialog(-1, sub.scene1_3, 4f, 0.4f));
            heroMovementController.SetAutoMovement(false);
            break;
        case 5: // Джо и Тэйлор подошли к комнате с территорией, сказал что нужно будет искать солдат
            StartCoroutine(hv.ShowDialog(6, sub.scene1_first_door, 0f, 0.4f));
            break;
        case 6: // Открывает дверь Тэйлор
            door[0].SetWork(true);
            break;
        case 7: // Тэйлор увидел раненого солдата и побежал к нему
            StartCoroutine(hv.ShowDialog(8, sub.scene1_room1_Hill0, 0f, 0.4f));
            break;
        case 8: // У тэйлора в игре чекнули экран
            pulsometr[0].OnPulsometr();
            break;
        case 10: // Тэйлор поднимает раненого и побежал в конец безопасной комнаты, Джо следует за ним
            StartCoroutine(hv.ShowDialog(8, sub.scene1_room1_hiil1, 0f, 0.4f));
            break;
        case 11: // Они побежали в безопасную комнату и что-то там обсуждают
            StartCoroutine(hv.ShowDialog(8, sub.scene1_room1_hill2, 0f, 0.4f));
            break;
        case 12: // Спасли 1 раненого, отправляются на поиски других
            joeAutoMovement.StopAnyAction();
            injuredSoldiersAnimators[0].SetBool("Healed", true);
            StartCoroutine(hv.ShowDialog(-1, sub.scene1_room1_hill3, 0f, 0.4f));
            door[0].show_exit_dialog = true;
            break;
        case 13: // Диалог стоя в дверях, перед выходом из первой комнаты
            StartCoroutine(hv.ShowDialog(14, sub.scene1_room1_exit, 3f, 0.4f));
            block[0].SetActive(false);
            taylor.GetComponent<AIfollowBeforeHero>().OffStopAI();
            break;
        case 14: // Филоссофия про Хейт и Ловли
            StartCoroutine(hv.ShowDialog(-1, sub.scene1_think_after_room1, 0f, 0.4f));
            break;
        case 15: // Диалог в конце прохождения комнаты
            StartCoroutine(hv.ShowDialog(22, sub.scene1_room2_after_room, 0f, 0.4f));
            break;
        case 16: // Увидел другого раненого
            StartCoroutine(hv.ShowDialog(17, sub.scene1_room2_hill0, 0f, 0.4f));
            break;
        case 17: // Чекаем экран пульса
            StartCoroutine(DelayedPulsemeter());
            break;
        case 18: // Подбегают к раненому, Джо подбегает вслед за ним
            StartCoroutine(hv.ShowDialog(17, sub.scene1_room2_hill1, 0f, 0.4f));
            break;
        case 19: // Диалог приближаясь к раненому и переговариваемся
            StartCoroutine(hv.ShowDialog(17, sub.scene1_room2_hill2, 0f, 0.4f));
            break;
        case 20: // Поговорил с раненым
            injuredSoldiersAnimators[1].SetInteger("Adrenalin", 1);
            StartCoroutine(hv.ShowDialog(-1, sub.scene1_room2_hill3, 0f, 0.4f));
            door[1].show_exit_dialog = true;
            break;
        case 21: // Идут по безопасному коридору
            StartCoroutine(hv.ShowDialog(-1, sub.scene1_room2_exit, 0, 0.4f));
            block[1].SetActive(false);
            taylor.GetComponent<AIfollowBeforeHero>().OffStopAI();
            break;
        case 22: // Открыл 3 дверь
            door[1].SetWork(true);
            break;
        case 23: // Тэйлор подбегает к следующей двери
            StartCoroutine(hv.ShowDialog(30, sub.scene1_room3_before, 0f, 0.4f));
            break;
        case 24: // Увидел третьего раненого
            StartCoroutine(hv.ShowDialog(25, sub.scene1_room3_hill0, 0f, 0.4f));
            break;
        case 25: // Том чекнул экран
            pulsometr[2].OnPulsometr();
            break;
        case 26: // Тэйлор бежит к раненому и начинает его вытаскивать
            StartCoroutine(hv.ShowDialog(25, sub.scene1_room3_hill1, 0f, 0.4f));
            break;
        case 27: // Переговорили
            StartCoroutine(hv.ShowDialog(25, sub.scene1_room3_hill2, 0f, 0.4f));
            break;
        case 28: // Займ его прицел
            injuredSoldiersAnimators[2].SetInteger("Adrenalin", 1);
            StartCoroutine(hv.ShowDialog(-1, sub.scene1_room3_hill3, 0f, 0.4f));
            if (!soldierKilled)
            {
                if (CoreManager.platformClient != null)
                {
					CoreManager.platformClient.Achieve("saviour");
				}
            }
            door[2].show_exit_dialog = true;
            break;
        case 29: // Предложил пойти зайти в четвертую комнату, на рынок
            StartCoroutine(hv.ShowDialog(-1, sub.scene1_room3_exit, 0f, 0.4f));
            block[2].SetActive(false);
            taylor.GetComponent<AIfollowBeforeHero>().OffStopAI();
            break;
        case 30: // Пошли открывать 4 дверь
            door[2].SetWork(true);
            break;
        case 31: // Подкатывает танк
            abramsAnimator.gameObject.SetActive(true);
            GetComponent<AudioSource>().PlayOneShot(tank);
            break;
        case 32: // -Тэйлор, у нас беда...
            StartCoroutine(hv.ShowDialog(33, sub.scene1_adam_trouble, 0.5f, 0.4f));
            taylorAutoMovement.GetComponent<AIfollowBeforeHero>().OffStopAI();
            taylorAutoMovement.GetComponent<AIfollowBeforeHero>().enabled = false;
            taylorAutoMovement.TurnToPlayer(false);
            taylorAutoMovement.StopMovementImidiately();
            taylorAutoMovement.GetComponent<GesturesController>().PlayGesture(new GesturesController.GestureEvent(GesturesController.CharacterGesture.PointBackwards, 3f));
            break;
        case 33: // Тэйлор побежал смотреть, что с игрой
            taylorAutoMovement.SetArmed(false);
            taylorAutoMovement.TurnRightAI(false);
            taylorAutoMovement.MoveOnAI(true);
            taylorAutoMovement.SetRunning(true);
            taylor.GetComponent<AnimationSpeedByDistanceChanger>().enabled = false;
            taylor.GetComponent<AutoDestroyer>().enabled = true;
            taylor.GetComponent<Animator>().speed = 1.3f;
            break;
        case 34: // Выстрел, Джо оглядывается, открываются двери
            GetComponent<AudioSource>().PlayOneShot(shoot);
            StartCoroutine(hv.ShowDialog(-1, sub.scene1_joe_hear_something, 0.6f, 0.4f));
            heroMovementController.GetComponent<GesturesController>().PlayGesture(new GesturesController.GestureEvent(GesturesController.CharacterGesture.LookAround, 0.2f));
            heroMovementController.GetComponent<Animator>().updateMode = AnimatorUpdateMode.Normal;
            door[3].SetWork(true);
            door[4].SetWork(true);
            break;
        case 35: // Джо не туда зашел. Тэйлор ему подсказал, что он в этой стороне
            StartCoroutine(hv.ShowDialog(-1, sub.scene1_wrong_room, 0f, 0.4f));
            break;
        case 36: // Опять выстрелы, типо кого-то атакуют
            GetComponent<AudioSource>().PlayOneShot(shoot);
            StartCoroutine(hv.ShowDialog(-1, sub.scene1_noise_again, 1f, 0.4f));
            break;
        case 37: // Фон пустыни затемняется, двери закрываются
            StartCoroutine(GoMarketMetamorphoses());
            break;
        case 38: // Включение камеры в комнате
            Camera.main.enabled = false;
            indoorCamera.enabled = true;
            indoorCamera.clearFlags = CameraClearFlags.SolidColor;
            break;
        case 39: // Ушел с базы и пошел умирать от талибов
            if (CoreManager.platformClient != null)
            {
                CoreManager.platformClient.Achieve("firstop");
            }
            StartCoroutine(hv.HideFon(48, false));
            break;
        case 40: // Перезагрузка лвл4 сцены 1
            CoreManager.LoadLevel(4, 1, false);
            break;
        case 41: // Диалоги послучаю в ожидании
            StartCoroutine(hv.ShowDialog(-1, sub.scene1_wait[Random.Range(0, sub.scene1_wait.Length)]));
            break;
        case 42: // Диалог, если разговаривает с раненным, а я далеко и считается ожиданием
            StartCoroutine(hv.ShowDialog(-1, sub.scene1_wait_far[Random.Range(0, sub.scene1_wait_far.Length)]));
            break;
        case 43: // Играет музыка боя
            hv.SetMusicVolume(0.5f);
            hv.ToMusicTrack(1);
            break;
        case 44: // Таймер сердца ускоряется
            heartBeat.clip = fastHeartBeat;
            heartBeat.Play();
            break;
        
        case 45: // Фаза майкла вытаскивание раненного
            if (talibFight.isPlaying) return; 
            hv.ToMusicTrack(2);
            hv.SetMusicVolume(0.9f);
            talibFight.Play();
            talibFight.PlayOneShot(shock);
            break;
        case 46: //  Конец фазы, выключается проигрывание
            if (!talibFight.isPlaying) return;
            talibFight.Stop();
            hv.ToMusicTrack(0);
            break;
        case 47: // Талибы открыли огонь из окна и вызвали Лиама с его фазой
            if (!soundscape.isPlaying) return;
            CoreManager.cityControlPoint = true;
            soundscape.Stop();
            heroMovementController.GetComponent<Animator>().updateMode = AnimatorUpdateMode.AnimatePhysics;
            hv.SetMusicVolume(0);
            heartBeat.Play();
            if (heroMovementController.gameObject.transform.localPosition.y < -2.99f)
            {
                heroMovementController.gameObject.transform.localPosition = new Vector3(heroMovementController.gameObject.transform.localPosition.x, -2.9f, heroMovementController.gameObject.transform.localPosition.z);
            }
            
            if (heroMovementController.gameObject.transform.localPosition.x < 272f)
            {
                heroMovementController.gameObject.transform.localPosition = new Vector3(273f, heroMovementController.gameObject.transform.localPosition.y, heroMovementController.gameObject.transform.localPosition.z);
            }
            break;
        case 48: // У лиама фаза закончилась, выгрузили все 
            CoreManager.LoadLevel(5, 1, true);
            break;
        case 49:
            soldierKilled = true;
            break;
        case 100:
            foreach (var obj in objectsToDisableWhenControlPoint)
            {
                obj.SetActive(false);
            }
            StartCoroutine(hv.OpenFon(-1));
            heroMovementController.gameObject.transform.localPosition = new Vector3(273f, heroMovementController.gameObject.transform.localPosition.y, heroMovementController.gameObject.transform.localPosition.z);
            taylor.GetComponent<AutoDestroyer>().enabled = true;
            GetComponent<AudioSource>().PlayOneShot(shoot);
            StartCoroutine(hv.ShowDialog(-1, sub.scene1_joe_hear_something, 0.6f, 0.4f));
            heroMovementController.GetComponent<GesturesController>().PlayGesture(new GesturesController.GestureEvent(GesturesController.CharacterGesture.LookAround, 0.2f));
            heroMovementController.GetComponent<Animator>().updateMode = AnimatorUpdateMode.Normal;
            door[3].SetWork(true);
            door[4].SetWork(true);
            break;
    }
}

    public override void LoadNextLevel()
    {
        EventAdd(39);
    }

    IEnumerator DelayedPulsemeter()
    {
        yield return new WaitForSeconds(1f);
        pulsometr[1].OnPulsometr();
    }

    IEnumerator GoMarketMetamorphoses()
    {
        while (desertBackground.color.r > 0.1f)
        {
            desertBackground.color = Color.Lerp(desertBackground.color, Color.black, Time.deltaTime / 1f);
            yield return new WaitForEndOfFrame();
        }
        door[3].SetWork(false);
        door[4].SetWork(false);
        desertBackground.color = Color.black;
    }

    public void OnQteSuccess()
    {
        qteCutscene.gameObject.SetActive(false);
        sucCutscene.Play();
        talibFight.Stop();
    }

    public void OnQteFail()
    {
        qteCutscene.gameObject.SetActive(false);
        heroMovementController.transform.localPosition = new Vector3(349.7271f, -20.4f, 0f);
        failCutscene.Play();
        StartCoroutine(hv.HideFonDelayed(40, 12f, false));
        talibFight.Stop();
    }
}
}
