/*
 * Fades a SpriteRenderer between its color captured in Awake and m_OverlapColor over a given time.
 * Show and Hide stop any fade in progress first, so a reversal starts from the current color
 * instead of jumping.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class OverlapObject : MonoBehaviour
{
    [SerializeField]  private Color m_OverlapColor = Color.clear;
    private Color m_NormalColor;
    private SpriteRenderer m_SpriteRenderer;
    private Coroutine cor_SetColor;

    private void Awake()
    {
        m_SpriteRenderer = GetComponent<SpriteRenderer>();
        m_NormalColor = m_SpriteRenderer.color;
    }

    public void Show(float time)
    {
        if (cor_SetColor != null) StopCoroutine(cor_SetColor);
        cor_SetColor = StartCoroutine(DoSetColor(m_NormalColor, time));
    }

    public void Hide(float time)
    {
        if (cor_SetColor != null) StopCoroutine(cor_SetColor);
        cor_SetColor = StartCoroutine(DoSetColor(m_OverlapColor, time));
    }

    System.Collections.IEnumerator DoSetColor(Color targetColor, float time)
    {
        var startColor = m_SpriteRenderer.color;
        var t = 0f;
        // With time 0 the loop body never runs and the color is left as is.
        while (t < time)
        {
            t += Time.deltaTime;
            // t/time can pass 1 on the last frame; Color.Lerp clamps it, so the fade ends on the
            // target color.
            m_SpriteRenderer.color = Color.Lerp(startColor, targetColor, t/time);
            yield return null;
        }
    }
}
