/*
 * Kicks the object by a random offset on each left mouse press and eases it there over the
 * following frames.
 */
using UnityEngine;

public class CameraRecoilController : MonoBehaviour
{
    [SerializeField]
    private Vector2 recoilMin;
    [SerializeField]
    private Vector2 recoilMax;

    private bool isRecoil = false;

    private Vector3 tPos = Vector3.zero;
    private Vector3 startPos = Vector3.zero;

    private void Update()
    {
        if(Input.GetMouseButtonDown(0))
        {
            Recoil();
        }

        RecoilSmoth();
    }

    private void Recoil()
    {
        startPos = transform.position;
        tPos = startPos + new Vector3(Random.Range(recoilMin.x, recoilMax.x), Random.Range(recoilMin.y, recoilMax.y));
        isRecoil = true;
    }

    private void RecoilSmoth()
    {
        if(isRecoil)
        {
            // Moves 20% of the remaining gap each frame: a 5-unit kick leaves 4, 3.2, 2.56 and so
            // on, dropping under 0.01 units after twenty-eight frames.
            transform.position = Vector3.Lerp(transform.position, tPos, 0.2f);
            
            if(Vector2.Distance(transform.position, tPos) < 0.01f)
            {
                isRecoil = false;
            }
        }
    }
}
