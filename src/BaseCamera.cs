/*
 * Base for 2D cameras: each Update measures the visible world width and height, then calls the
 * subclass's Move, so Move always sees the current size. Helpers map viewport corners to world
 * points and report which side of a stage rectangle a camera view leaves. They treat a rectangle's
 * y as its top edge and y minus height as its bottom.
 */
using UnityEngine;

public abstract class BaseCamera : MonoBehaviour
{
    public enum CameraCollisionType
    {
        None,
        Left,
        Right,
        Up,
        Down
    }

    protected Camera camera;
    protected float width;
    protected float height;
    protected abstract void Move();

    protected Rect CameraRect
    {
        get
        {
            // Centred on the transform, with y half a height above centre to fit that top-edge
            // convention.
            return new Rect(transform.position.x - width*0.5f, transform.position.y + height*0.5f, width, height);
        }
    }

    protected virtual void Awake()
    {
        Application.targetFrameRate = 60;
        camera = GetComponent<Camera>();
    }

    protected virtual void Update()
    {
        // Measured between viewport edge midpoints in world units, so both follow zoom and aspect
        // changes.
        width = Mathf.Abs(camera.ViewportToWorldPoint(new Vector2(0, 0.5f)).x - camera.ViewportToWorldPoint(new Vector2(1, 0.5f)).x);
        height = Mathf.Abs(camera.ViewportToWorldPoint(new Vector2(0.5f, 0)).y - camera.ViewportToWorldPoint(new Vector2(0.5f, 1)).y);
        Move();
    }

    protected Vector2 GetViewportToWorldPoint(Vector2 viewportPoint)
    {
        return camera.ViewportToWorldPoint(viewportPoint);
    }

    protected BaseCamera.CameraCollisionType CheckOutOfCameraScene(Rect mainstage, Rect camera)
    {
        Vector2 LDPoint = new Vector2(camera.x, camera.y - camera.height);
        Vector2 RUPoint = new Vector2(camera.x + camera.width, camera.y);
        return CheckOutOfCameraScene(mainstage, LDPoint, RUPoint);
    }

    protected BaseCamera.CameraCollisionType CheckOutOfCameraScene(Rect mainstage)
    {
        Vector2 LDPoint = GetViewportToWorldPoint(new Vector2(0, 0));
        Vector2 RUPoint = GetViewportToWorldPoint(new Vector2(1, 1));
        return CheckOutOfCameraScene(mainstage, LDPoint, RUPoint);
    }

    protected BaseCamera.CameraCollisionType CheckOutOfCameraScene(Rect mainstage, Vector2 LDPoint, Vector2 RUPoint)
    {
        // Sides are tested in the order Left, Down, Right, Up and the first match wins; a corner
        // outside that matches none of the four tests still yields None.
        bool isCollision = !(mainstage.Contains(LDPoint) && mainstage.Contains(RUPoint));

        if (isCollision)
        {
            if (LDPoint.x < mainstage.x)
            {
                return CameraCollisionType.Left;
            }
            else if (LDPoint.y < mainstage.y - mainstage.height)
            {
                return CameraCollisionType.Down;
            }
            else if (RUPoint.x > mainstage.x + mainstage.width)
            {
                return CameraCollisionType.Right;
            }
            else if (RUPoint.y > mainstage.y)
            {
                return CameraCollisionType.Up;
            }
        }
        
        return CameraCollisionType.None;
    }

    /// <summary>
    /// Uses the last measured size: center (10,5), width 8, height 6 and point (1,0) give (14,2);
    /// any point other than the four viewport corners gives Vector2.zero.
    /// </summary>
    protected Vector2 GetPoint(Vector2 center, Vector2 point)
    {
        if (point == new Vector2(0, 0))
        {
            return new Vector2(center.x - (float)(width * 0.5), center.y - (float)(height * 0.5));
        }
        else if (point == new Vector2(1, 1))
        {
            return new Vector2(center.x + (float)(width * 0.5), center.y + (float)(height * 0.5));
        }
        else if (point == new Vector2(0, 1))
        {
            return new Vector2(center.x - (float)(width * 0.5), center.y + (float)(height * 0.5));
        }
        else if (point == new Vector2(1, 0))
        {
            return new Vector2(center.x + (float)(width * 0.5), center.y - (float)(height * 0.5));
        }
        return Vector2.zero;
    }
}
