using DorvoTec.Scripting;
using UnityEngine;

/// <summary>
/// Starter events from animations
/// </summary>
public class EventFromAnimationStarter : MonoBehaviour
{
    void StartEvent(int eventId)
    {
        FindObjectOfType<ManagerLvlBase>().EventAdd(eventId);
    }
}
