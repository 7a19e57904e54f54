/*
 * Static fields shared across scripts and kept across scene loads: a back flag and position,
 * 21-slot point and object arrays, and two timing values.
 */
using UnityEngine;
public static class Stat
{
    public static bool Derevnya_Back_b;
    public static Vector3 Derevnya_Back_v;
   


    //Капсулы проверки
    public static Vector3[] Point_v = new Vector3[21];
    public static GameObject[] Hit_obj = new GameObject[21];


    //время выезда диалогового объекта
    public static float DI_WAIT = 7f;
    public static float DI_TIT = 1.5f;

}
