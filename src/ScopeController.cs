/*
 * Zooms an orthographic camera with the keyboard while confining the cursor to the window.
 */
using UnityEngine;

public class ScopeController : MonoBehaviour
{
    private Camera camera;

    [SerializeField]
    private float size = 5;

    private void Awake()
    {
        Cursor.lockState = CursorLockMode.Confined;
        camera = GetComponent<Camera>();
    }

    void Update()
    {
        if (Input.GetKey(KeyCode.W))
        {
            // W shrinks and S grows the size by one unit per second, clamped to 2..5.
            size = Mathf.Clamp(size -= Time.deltaTime, 2, 5);
        }

        if (Input.GetKey(KeyCode.S))
        {
            size = Mathf.Clamp(size += Time.deltaTime, 2, 5);
        }

        camera.orthographicSize = size;
    }
}
