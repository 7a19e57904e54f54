using UnityEngine;

// The "use" icon over doors and use spots: its sprite fades in while shown and out while hidden.
[RequireComponent(typeof(SpriteRenderer))]
public class IconAction : MonoBehaviour
{
    [SerializeField]
    private float fadeSpeed = 4f;

    private SpriteRenderer sprite;
    private bool shown;

    private void Awake()
    {
        sprite = GetComponent<SpriteRenderer>();
    }

    private void Update()
    {
        SetAlpha(Mathf.Lerp(sprite.color.a, shown ? 1f : 0f, Time.deltaTime * fadeSpeed));
    }

    public void OnAnimation()
    {
        shown = true;
    }

    // immediately: hide at once, as after a use press, instead of fading out
    public void OffAnimation(bool immediately)
    {
        shown = false;
        if (immediately) SetAlpha(0f);
    }

    public bool IsShown()
    {
        return shown;
    }

    private void SetAlpha(float alpha)
    {
        Color color = sprite.color;
        color.a = alpha;
        sprite.color = color;
    }
}
