using UnityEngine;

public class HideObjectAnim : MonoBehaviour
{
    // скрываем обьект на колби
    public GameObject obj_hide;
    public GameObject obj_hide2;
    public bool hide;
    public bool hide2;

    // при анимации на мертвого героя отключить для кости ик
    public GameObject Joe;

    // Start is called before the first frame update
    void Start()
    {
        //если наш чекбок (HIde) будет стоять в true то обьект будет видимым если нет то будет скрытый
        obj_hide.SetActive(hide);
        obj_hide2.SetActive(hide2);
    }

    // вызываем с ани статистики с анимации
    public void HideObject()
    {
        //инвестам меняем состояния обекта
        obj_hide.SetActive(!obj_hide.activeSelf);
        obj_hide2.SetActive(!obj_hide2.activeSelf);
        //таймер через вызов функции Delay
        Invoke("Delay", 8f);

    }

    // Выключаем состояние Ik
    void Delay()
    {
        Joe.GetComponent<Ik>().IkUnActivHead = true;
    }
}
