/*
 * Each frame casts a ray from the main camera through the target and fades out the OverlapObject
 * it hits first. Previously hidden objects that the ray no longer hits are faded back in.
 * m_CurrentOverlaps holds the hidden objects, so Hide starts only when an object is first hit.
 */
using System.Collections.Generic;
using UnityEngine;

public class OverlapHider : MonoBehaviour 
{
    [SerializeField] private Transform m_TargetTransform;
    [SerializeField] private float m_HideTime = 0.3f;

    private List<OverlapObject> m_CurrentOverlaps = new List<OverlapObject>();

    private void Update()
    {
        var pos = Camera.main.transform.position;
        var ray_dir = m_TargetTransform.position - pos;
        Debug.DrawRay(pos, ray_dir, Color.red);

        OverlapObject rayOverlapObject = null;
        // Only the first collider counts. If it has no OverlapObject, rayOverlapObject stays null
        // and every listed object is shown again.
        if (Physics.Raycast(pos, ray_dir, out RaycastHit hit))
        {
           OverlapObject hitOverlapObject = hit.transform.GetComponent<OverlapObject>();
            if(hitOverlapObject != null && !m_CurrentOverlaps.Contains(hitOverlapObject))
            {
                hitOverlapObject.Hide(m_HideTime);
                m_CurrentOverlaps.Add(hitOverlapObject);
            }
            rayOverlapObject = hitOverlapObject;
        }

        for(int i = 0; i < m_CurrentOverlaps.Count; i++)
        {
            var cur = m_CurrentOverlaps[i];
            if(cur != rayOverlapObject)
            {
                cur.Show(m_HideTime);
                m_CurrentOverlaps.RemoveAt(i);
            }
        }
    }
}
