/*
 * Each frame sets a uniform scale from local Y: defaultScale at or above normalYPosition, shifted
 * toward changedScale below it.
 */
using UnityEngine;

public class ScaleChangeWithYPosition : MonoBehaviour
{
    [SerializeField]
    private float defaultScale;

    [SerializeField]
    private float changedScale;
    [SerializeField]
    private float normalYPosition;
    [SerializeField]
    private float maxYPosition;
    private float scaleDifference;

    private void Start()
    {
        scaleDifference = changedScale - defaultScale;
    }

    private void Update()
    {
        if (transform.localPosition.y >= normalYPosition)
        {
            transform.localScale = new Vector3(defaultScale, defaultScale, defaultScale);
        }
        else
        {
            // Below maxYPosition the full difference applies, else a y / maxYPosition share:
            // default 1, changed 0.5, max -4, y -2 gives 0.75.
            float currentScale = defaultScale + (scaleDifference * (transform.localPosition.y < maxYPosition ? 1 : transform.localPosition.y / maxYPosition));
            transform.localScale = new Vector3(currentScale, currentScale, currentScale);
        }
    }
}
