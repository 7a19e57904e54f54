/*
 * Fades a fire effect's tint along a gradient over life_time seconds while it grows each frame.
 * OnEnable resets the time and the scale captured in Awake, so the effect can be reused. At the
 * end it either destroys itself or, with deactivateOnEnd, only deactivates.
 */
using UnityEngine;

public class effect_fire : MonoBehaviour
{
    [SerializeField] Gradient gradient;
    private float time;
    [SerializeField] private float life_time;
    [SerializeField] float scale;
    [SerializeField] private bool deactivateOnEnd;
    private Vector3 standardScale;

    void Awake()
    {
        transform.rotation *= Quaternion.Euler(0, 0, Random.Range(0f, 360f));
        // Awake runs before the first OnEnable, so the captured scale is the starting one, not an
        // already grown one.
        standardScale = transform.localScale;
    }

    void OnEnable()
    {
        time = 0;
        transform.localScale = standardScale;
    }

    public void SetScale(float sc)
    {
        scale = sc;
    }

    // Update is called once per frame
    void Update()
    {
        time += Time.deltaTime;
        gameObject.GetComponent<MeshRenderer>().material.SetColor("_TintColor", gradient.Evaluate(time / life_time));
        transform.localScale += new Vector3(scale / 2, scale / 2, scale);
        if (time / life_time > 1)
        {
            if (!deactivateOnEnd)
            {
                Destroy(gameObject.GetComponent<MeshRenderer>().material);
                Destroy(gameObject);
            }
            else
            {
                // Deactivation keeps the object and its material copy, so enabling it again
                // restarts the effect from standardScale.
                gameObject.SetActive(false);
            }
        }
    }
}
