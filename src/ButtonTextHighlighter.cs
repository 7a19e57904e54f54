/*
 * Fades a child Text's color and scale toward a highlight look while the pointer is over this
 * object, and back when it leaves. Awake records the Text's starting look as the normal state.
 * Each pointer event restarts one shared coroutine from whatever values the Text has now, so
 * reversing mid-fade stays smooth.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ButtonTextHighlighter : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler {

	[SerializeField]
	private Color m_TargetColor = Color.white;
	private Color m_NormalColor;
	[SerializeField]
	private Vector3 m_TargetScale = Vector3.one;
	private Vector3 m_NormalScale;
	[SerializeField]
	private float m_HighlightTime = 0.2f;

	private Text m_TargetText;

	private Coroutine cor_Highlight;

	// Use this for initialization
	void Awake () {
		m_TargetText = transform.GetComponentInChildren<Text>();
		if (m_TargetText != null)
		{
			m_NormalColor = m_TargetText.color;
			m_NormalScale = m_TargetText.transform.localScale;
		}
	}

	/// <summary>
	/// Restores the recorded look, since a fade cut off by deactivation could leave the Text
	/// halfway.
	/// </summary>
	void OnEnable()
	{
		if (m_TargetText == null)
			return;

		m_TargetText.color = m_NormalColor;
		m_TargetText.transform.localScale = m_NormalScale;
	}

	private IEnumerator DoHighlight(Color targetColor, Vector3 targetScale)
	{
		var startcolor = m_TargetText.color;
		var startScale = m_TargetText.transform.localScale;
		float t = 0f;
		while(t < m_HighlightTime)
		{
			// Unscaled time keeps the fade running while Time.timeScale is 0. Lerp clamps t over
			// m_HighlightTime at 1, so with 0.2 s and 0.05 s frames the target is reached on the
			// fourth step.
			t += Time.unscaledDeltaTime;
			m_TargetText.color = Color.Lerp(startcolor, targetColor, t / m_HighlightTime);
			m_TargetText.transform.localScale = Vector3.Lerp(startScale, targetScale, t / m_HighlightTime);
			yield return new WaitForUpdateRealtime();
		}

	}

	public void OnPointerEnter(PointerEventData eventData)
	{
		if (m_TargetText != null)
		{
			if(cor_Highlight != null)
				StopCoroutine(cor_Highlight);
			cor_Highlight = StartCoroutine(DoHighlight(m_TargetColor, m_TargetScale));
		}
	}

	public void OnPointerExit(PointerEventData eventData)
	{
		if (m_TargetText != null)
		{
			if(cor_Highlight != null)
				StopCoroutine(cor_Highlight);
			cor_Highlight = StartCoroutine(DoHighlight(m_NormalColor, m_NormalScale));
		}
	}
}
