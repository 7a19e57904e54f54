/*
 * Moves a spawned object by hand along a random push that decays each frame and destroys it after
 * lifeTime seconds. Its first collision freezes the manual motion, though the countdown keeps
 * running.
 */
using UnityEngine;

public class CaseForce : MonoBehaviour
{
    Rigidbody rigid;
    [SerializeField] bool zAxis;
    float windage = 0.5f;
    float gravit = 0.03f;
    [SerializeField] float lifeTime;
    Vector3 force;
    float gravity;
    bool collided;    
    // Start is called before the first frame update
    void Start()
    {
        rigid = GetComponent<Rigidbody>();
        // With zAxis the push is only along z. Otherwise it goes left by 0.5 to 1 and up by 0.2 to
        // 0.4 per frame.
        force = zAxis ? new Vector3(0, 0, Random.Range(0.2f, 0.4f)) : new Vector3(Random.Range(-1f, -0.5f), Random.Range(0.2f, 0.4f), 0);
        rigid.angularVelocity = new Vector3(5,5,5);
    }

    // Update is called once per frame
    void Update()
    {
        // Destroy takes effect at the end of the frame, so the rest of this Update still runs
        // once.
        if (lifeTime <= 0)
        {
            Destroy(gameObject);
        }
        else
        {
            lifeTime -= Time.deltaTime;
        }
        if (collided)
        {
            return;
        }
        Vector3 pos = transform.localPosition;
        
        pos += force;
        
        pos.y += gravity * gravit;
        gravit += 0.4f * Time.deltaTime;
        if(gravit > 1)
        {
            gravit = 1;
        }
        transform.localPosition = pos;

        // The push shrinks by windage*deltaTime each frame, about 0.83% per frame at 60 fps.
        force *= (1 - windage * Time.deltaTime);
        
    }

    private void OnCollisionEnter(Collision other)
    {
        collided = true;
    }
}
