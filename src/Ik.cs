using UnityEngine;

// Head IK switches: MotherJoe sets IkActivHead, HideObjectAnim sets IkUnActivHead.
public class Ik : MonoBehaviour
{
    public bool IkActivHead;
    public bool IkUnActivHead;
}
