using DorvoTec.Scripting;
using UnityEngine;

/// <summary>
/// Starter event with added id
/// </summary>
public class EventStarter : MonoBehaviour
{
    [SerializeField] private int eventId;

    private void Start()
    {
        FindObjectOfType<ManagerLvlBase>().EventAdd(eventId);
    }
}
