/*
 * Rebinds this skinned mesh to another skeleton. In Start, each bone is replaced by the transform
 * of the same name found by a depth-first search under skeleton.
 */
using UnityEngine;

public class FindAndAtachBones : MonoBehaviour
{

    [SerializeField] private Transform skeleton;
    SkinnedMeshRenderer thisMesh;
    [SerializeField] private GameObject removeSkeleton;

    void Start()
    {
        thisMesh = GetComponent<SkinnedMeshRenderer>();
        Transform[] newBonesArray = new Transform[thisMesh.bones.Length];
        for (int i = 0; i < newBonesArray.Length; i++)
        {
            newBonesArray[i] = FindChildByName(thisMesh.bones[i].name, skeleton);
        }
        thisMesh.bones = newBonesArray;
    }

    /// <summary>
    /// Checks a node before its children and returns the first match, so duplicate names resolve to
    /// the earliest one; an unmatched bone leaves null in the array.
    /// </summary>
    private static Transform FindChildByName(string ThisName, Transform ThisGObj)
    {
        if (ThisGObj.name == ThisName)
        {
            return ThisGObj.transform;
        }
        foreach (Transform child in ThisGObj)
        {
            var foundedChild = FindChildByName(ThisName, child);
            if (foundedChild != null)
            {
                return foundedChild;
            }
        }
        return null;
    }
}
