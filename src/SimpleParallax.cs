using UnityEngine;

public class SimpleParallax : MonoBehaviour
{
    public Transform target;
    public float scrollSpeed;
    public float tileSizeZ;

    private Vector3 startPosition;

    // Use this for initialization
    private void Start()
    {
        startPosition = target.position;
    }

    // Update is called once per frame
    private void Update()
    {
        float newPosition = Mathf.Repeat(Time.time * scrollSpeed, tileSizeZ);
        target.position = startPosition + Vector3.forward * newPosition;
    }
}
