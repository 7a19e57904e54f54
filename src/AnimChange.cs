/*
 * Sets a random animation index and random playback speed on the attached Animator whenever
 * ChangeAnim is called.
 */
using UnityEngine;

public class AnimChange : MonoBehaviour
{
	[SerializeField] int max_anim;
	Animator animator;
	float min_time = 0.5f;
	[SerializeField] float max_time = 3.0f;

	private void Start()
	{
		animator = GetComponent<Animator>();
	}

	public void ChangeAnim()
	{
		// The integer Range excludes its upper bound, so max_anim 3 yields 0, 1 or 2.
		animator.SetInteger("anim_change", Random.Range(0, max_anim));
		animator.speed = Random.Range(min_time, max_time);
	}
}
