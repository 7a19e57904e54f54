/*
 * The first collision with an object tagged "Hero" hides the stairs and their trigger, moves the
 * stairs render to z = -1 and enables block. Any of these references may be null. hide_stairs
 * makes it happen only once.
 */
using UnityEngine;

namespace DorvoTec.Scripting
{
	public class HideStairs : MonoBehaviour
	{
		[SerializeField]
		private GameObject stairs;

		[SerializeField]
		private GameObject stairs_trigger;

		[SerializeField]
		private Transform stairs_render;

		[SerializeField]
		private GameObject block;

		private bool hide_stairs = true;

		private void OnCollisionEnter(Collision collision)
		{
			if (hide_stairs && collision.gameObject.tag.Equals("Hero"))
			{
				hide_stairs = false;
				if (stairs != null)
				{
					stairs.SetActive(false);
				}
				if (stairs_trigger != null)
				{
					stairs_trigger.SetActive(false);
				}
				if (stairs_render != null)
				{
					Vector3 position = stairs_render.position;
					position.z = -1f;
					stairs_render.position = position;
				}
				if (block != null)
				{
					block.SetActive(true);
				}
			}
		}
	}
}
