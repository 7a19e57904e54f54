/*
 * Reports whether a GameObject has a component of type T, giving false for a null object.
 */
using UnityEngine;

public static class GameObjectEx
{
    public static bool Is<T>(this GameObject gameObject) where T : Component
    {
        if(gameObject == null)
        {
            return false;
        }
        return gameObject.GetComponent<T>() ? true : false;
    }
}
