/*
 * Each time the menu is enabled, it shows the dirt and blood effects only when the active scene's
 * build index reaches their thresholds. With the defaults 5 and 10, index 7 shows dirt but not
 * blood.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class EscapeMenu : MonoBehaviour
{
    [Header("UI")]
    [SerializeField] private GameObject m_DirtEffect = null;
    [SerializeField] private GameObject m_BloodEffect = null;
    [Tooltip("Номер сцены, с которой включается грязь")]
    [SerializeField] private int m_DirtMinSceneIdx = 5;
    [Tooltip("Номер сцены, с которой включается кровь")]
    [SerializeField] private int m_BloodMinSceneIdx = 10;

    private void OnEnable()
    {
        int id = SceneManager.GetActiveScene().buildIndex;
        m_DirtEffect.SetActive(id >= m_DirtMinSceneIdx);
        m_BloodEffect.SetActive(id >= m_BloodMinSceneIdx);
    }
}
