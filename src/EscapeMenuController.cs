/*
 * Escape toggles the menu and pauses time while it is open.
 */
using UnityEngine;

public class EscapeMenuController : MonoBehaviour
{
        [SerializeField] private EscapeMenu m_EscapeMenu = null;
    private bool m_Enabled;

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            m_EscapeMenu.gameObject.SetActive(!m_EscapeMenu.gameObject.activeSelf);
            Time.timeScale = m_EscapeMenu.gameObject.activeSelf ? 0 : 1;
        }
        // m_Enabled holds last frame's state, so if the menu is closed other than by Escape, time
        // resumes on the next Update.
        if (m_Enabled && !m_EscapeMenu.gameObject.activeSelf)
            Time.timeScale = 1;
        m_Enabled = m_EscapeMenu.gameObject.activeSelf;
    }
}
