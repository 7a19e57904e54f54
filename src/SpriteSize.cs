using UnityEngine;

// Scales the sprite to size in world units; with preserveAspect the height follows the width.
[RequireComponent(typeof(SpriteRenderer))]
public class SpriteSize : MonoBehaviour
{
    public bool preserveAspect;
    public Vector2 size = Vector2.one;

    void Start()
    {
        Sprite sprite = GetComponent<SpriteRenderer>().sprite;
        float scaleX = size.x * sprite.pixelsPerUnit / sprite.textureRect.width;
        float scaleY = preserveAspect ? scaleX : size.y * sprite.pixelsPerUnit / sprite.textureRect.height;
        transform.localScale = new Vector3(scaleX, scaleY, 1);
    }
}
