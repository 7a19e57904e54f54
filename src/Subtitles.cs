/*
 * Shows one subtitle line with the character's name and the text in separate rich-text colors. It
 * clears the line after a delay that grows with the text length, and a newer line cancels the
 * earlier clear.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Subtitles : MonoBehaviour {

    /// <summary>
    /// Finds the component on first use and caches it. While none exists, it returns null and
    /// searches again on each access.
    /// </summary>
    public static Subtitles instance
    {
        get
        {
            if (m_Instance == null)
                m_Instance = FindObjectOfType<Subtitles>();
            return m_Instance;
        }
    }

    private static Subtitles m_Instance;

    [Header("UI")]

    [SerializeField] private Text m_Text;
    
    private Coroutine cor_Hide;

    [SerializeField] private Color m_DefaultCharacterColor = Color.green;
    [SerializeField] private Color m_DefaultTextColor = Color.white;

    [SerializeField] private float m_TimePerSymbol = 0.01f;

    public void Show(string character, string text, float additionalTime = 0f)
    {
        Show(character, text, m_DefaultCharacterColor, m_DefaultTextColor, additionalTime);
    }

    public void Show(string character, string text, Color characterColor, Color textColor, float additionalTime = 0f)
    {
        m_Text.text = "<color=#" + ColorExtensions.ToHex(characterColor) + ">" + character + ":</color> <color=#" + ColorExtensions.ToHex(textColor) + ">" + text + "</color>";

        // Stops the earlier clear so it cannot erase this newer line.
        if(cor_Hide != null)
        {
            StopCoroutine(cor_Hide);
        }

        // The delay is the text length times m_TimePerSymbol plus additionalTime, so 100
        // characters at 0.01 give 1 second plus the extra.
        cor_Hide = StartCoroutine(DoHide(text.Length * m_TimePerSymbol + additionalTime));
    }

    private IEnumerator DoHide(float delay)
    {
        // WaitForSeconds runs on scaled time, so the line stays up while timeScale is 0.
        yield return new WaitForSeconds(delay);

        m_Text.text = string.Empty;
    }
}
