/*
 * Puts the object at positions[index] as a local offset from tempParent, then unparents it while
 * keeping that world position.
 */
using UnityEngine;

public class TalibSandstormPositionCorrector : MonoBehaviour
{
    [SerializeField]
    private Vector3[] positions;
    [SerializeField]
    private Transform tempParent;

    public void CorrectPosition(int index)
    {
        transform.SetParent(tempParent);
        transform.localPosition = positions[index];
        transform.SetParent(null);
    }
}
