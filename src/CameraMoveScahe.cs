using UnityEngine;

public class CameraMoveScahe : MonoBehaviour
{
    [SerializeField] private float minSpeed;
    [SerializeField] private float maxSpeed = 1;
    private Animator animator;
    // Start is called before the first frame update
    void Start()
    {
        animator = GetComponent<Animator>();
    }

    public void ResetSpeed()
    {
        animator.speed = Random.Range(minSpeed, maxSpeed);
    }

}
