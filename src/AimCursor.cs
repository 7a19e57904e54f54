/*
 * Swaps the crosshair sprite to match the remaining ammo count.
 */
using UnityEngine;
public class AimCursor : MonoBehaviour {
    [SerializeField] private Sprite[] aim_png;
    [SerializeField] private RectTransform cursor;
    [SerializeField] private int bullets;

    private Animator animator;

    // Use this for initialization
    void Start () {
        animator = cursor.GetComponent<Animator>();
        Cursor.visible = false;
        // An inspector value of 0 means 20. Counts without a matching sprite index are ignored, so
        // 20 needs at least 21 sprites.
        UpdateCursorImage(bullets == 0 ? 20 : bullets);
    }
	
	public void UpdateCursorImage(int bullet)
    {
        if (bullet < 0 || bullet >= aim_png.Length)
        {
            return;
        }

        cursor.GetComponent<UnityEngine.UI.Image>().sprite = aim_png[bullet];
        animator.SetBool("NoBullets", bullet == 0);
    }

}
