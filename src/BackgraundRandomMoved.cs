using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BackgraundRandomMoved : MonoBehaviour
{
    //массив который состоит из Prefabov
    public GameObject[] obj;
    public float[] speed;
    public float[] spawn_point_x;
    public float[] spawn_point_minY;
    public float[] spawn_point_maxY;
    public float[] min_time_spawn;
    public float[] max_time_spawn;
    public float[] time_spawn;

    // Удаление обьекта
    private float delet_point = 20f;

    //Start is called before the first frame update
    void Start()
    {
        for (int i = 0; i < obj.Length; i++)
        {
            time_spawn[i] = Time.time + Random.Range(min_time_spawn[i], max_time_spawn[i]);
        }
    }

    //Update is called once per frame
    void Update()
    {
        for (int i = 0; i < obj.Length; i++)
        {
            //если время в песочнице больше чем это время то все вперед
            if (time_spawn[i] < Time.time)
            {
               //время на проигрывания следущей аниматицей
                time_spawn[i] = Time.time + Random.Range(min_time_spawn[i], max_time_spawn[i]);
                StartCoroutine(ObjectMoved(i));
            }
        }
    }

    //Пергоняем обекты в обратную сторону
    IEnumerator ObjectMoved(int layer)
    {
        if (obj[layer] == null)
        {
            yield break;
        }

        //определяем точку Y
        float point_y = Random.Range(spawn_point_minY[layer], spawn_point_maxY[layer]);
        //Инсцталируем наши объекты в сцену
        GameObject movedObject = Instantiate(obj[layer],new Vector3(spawn_point_x[layer],point_y,point_y), Quaternion.identity);

        // Если объект достигнит заданую точку то удаляем другое Двигаем в обратную сторону по Х
        while (movedObject.transform.position.x < delet_point)
        {
            Vector3 pos = movedObject.transform.position;
            pos.x += speed[layer] * Time.deltaTime;
            movedObject.transform.position = pos;
            yield return null;
        }

        Destroy(movedObject);
    }
}
