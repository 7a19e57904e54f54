/*
 * Wraps a rectangle spanned by two child markers so callers can test whether a 2D point falls
 * inside it; Awake must run before Rect or Collision is read.
 */
using UnityEngine;

public class Bounds2D : MonoBehaviour
{
    [SerializeField]
    private bool LineBounds;

    private Transform startPoint;
    private Transform endPoint;

    [HideInInspector]
    public Rect Rect => new Rect(new Vector2(startPoint.position.x, startPoint.position.y), 
        new Vector2(endPoint.position.x - startPoint.position.x, endPoint.position.y - startPoint.position.y));

    public bool Collision(Vector2 point)
    {
        return Rect.Contains(point);
    }

    private void Awake()
    {
        startPoint = transform.Find("LeftDown");
        endPoint = transform.Find("RightUp");
    }
}
