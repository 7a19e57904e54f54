using UnityEngine;

// Stretches the sprite along x with the speed of the body, easing over warpPeriod seconds.
public class SpriteWarp : MonoBehaviour
{
    Rigidbody2D body;
    float warpPeriod;
    float velRate;
    float stretch = 1f;
    float stretchVelocity;
    Vector3 lastPosition;
    Vector3 baseScale;

    public void Initialize(Rigidbody2D rb, float period, float rate)
    {
        body = rb;
        warpPeriod = period;
        velRate = rate;
        if (body != null) lastPosition = body.transform.position;
    }

    void Update()
    {
        if (body == null) return;
        if (baseScale == Vector3.zero) baseScale = transform.localScale;
        float speed = Time.deltaTime > 0f ? (body.transform.position - lastPosition).magnitude / Time.deltaTime : 0f;
        lastPosition = body.transform.position;
        stretch = Mathf.SmoothDamp(stretch, 1f + speed * velRate, ref stretchVelocity, warpPeriod);
        transform.localScale = new Vector3(baseScale.x * stretch, baseScale.y, baseScale.z);
    }
}
