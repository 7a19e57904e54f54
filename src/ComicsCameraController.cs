using UnityEngine;

// On the main camera: eases toward the position and orthographic size set by Move, Zoom and ZoomOut.
public class ComicsCameraController : MonoBehaviour
{
	private Camera cam;
	private Vector3 needPosition;
	private float standardZoom;
	private float needZoom;

	void Awake ()
	{
		cam = GetComponent<Camera> ();
		needPosition = transform.position;
		standardZoom = cam.orthographicSize;
		needZoom = standardZoom;
	}

	void Update ()
	{
		transform.position = Vector3.Lerp (transform.position, needPosition, Time.deltaTime * 2F);
		cam.orthographicSize = Mathf.Lerp (cam.orthographicSize, needZoom, Time.deltaTime * 2F);
	}

	public void Move (Vector3 position)
	{
		needPosition = position;
	}

	public void Zoom (float zoom)
	{
		needZoom = zoom;
	}

	public void ZoomOut ()
	{
		needZoom = standardZoom;
	}
}
