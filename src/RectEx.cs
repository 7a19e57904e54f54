/*
 * Tests another rectangle's four corners against a rectangle, taking y as the top edge and y minus
 * height as the bottom.
 */
using UnityEngine;

public static class RectEx
{
    public static bool InRect(this Rect rect, Rect anotherRect)
    {
        // InRect needs all four corners inside; ContainsRectVertexes below needs just one, so a
        // rectangle poking in by one corner counts there.
        return rect.Contains(new Vector2(anotherRect.x, anotherRect.y)) &&
            rect.Contains(new Vector2(anotherRect.x + anotherRect.width, anotherRect.y)) &&
            rect.Contains(new Vector2(anotherRect.x, anotherRect.y - anotherRect.height)) &&
            rect.Contains(new Vector2(anotherRect.x + anotherRect.width, anotherRect.y - anotherRect.height));
    }

    public static bool ContainsRectVertexes(this Rect rect, Rect anotherRect)
    {
        return rect.Contains(new Vector2(anotherRect.x, anotherRect.y)) ||
            rect.Contains(new Vector2(anotherRect.x + anotherRect.width, anotherRect.y)) ||
            rect.Contains(new Vector2(anotherRect.x, anotherRect.y - anotherRect.height)) ||
            rect.Contains(new Vector2(anotherRect.x + anotherRect.width, anotherRect.y - anotherRect.height));
    }
}
