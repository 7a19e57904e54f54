/*
 * Shifts each background layer along x by this object's x movement since the last frame, times
 * that layer's factor. For example, a 2 unit move with factor 0.5 shifts the layer 1 unit;
 * speed_layer needs an entry for every layer.
 */
using UnityEngine;

public class ParalaxFon : MonoBehaviour
{
    [SerializeField] private Transform[] fon_layer;
    [SerializeField] private float[] speed_layer;

    private float old_pos;
    // Use this for initialization
    void Start()
    {
        old_pos = transform.position.x;
    }

    void MoveFon()
    {
        float delta = transform.position.x - old_pos;
        for (int i = 0; i < fon_layer.Length; i++)
        {
            Vector3 corr = fon_layer[i].position;
            corr.x += delta * speed_layer[i];
            fon_layer[i].position = corr;
        }
        old_pos = transform.position.x;
    }
    // Update is called once per frame
    void Update()
    {
        MoveFon();
    }
}
