/*
 * Sets and clears the animator's Head bool. Scene 5 calls OnHead when the teacher reacts.
 */
using UnityEngine;

public class YoungJoeClassSit : MonoBehaviour
{
	private Animator anim;

	private void Start()
	{
		anim = GetComponent<Animator>();
	}

	public void OnHead()
	{
		anim.SetBool("Head", value: true);
	}

	public void EndHead()
	{
		anim.SetBool("Head", value: false);
	}
}
