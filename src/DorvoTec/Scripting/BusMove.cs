/*
 * Drives an object left along world x at speed until x reaches pointX. It swaps the looping audio
 * source1 for source2 on arrival and tells the level manager EventAdd(2) once along the way.
 */
using System.Collections;
using UnityEngine;

namespace DorvoTec.Scripting
{
	public class BusMove : MonoBehaviour
	{
		[SerializeField]
		private float speed;

		[SerializeField]
		private float pointX;

		[SerializeField]
		private AudioSource source1;

		[SerializeField]
		private AudioSource source2;

		private float show_subtitles = -65f;

		private bool isShowSubtitles;

		private ManagerLvlBase manager;

		private void Start()
		{
			manager = FindObjectOfType<ManagerLvlBase>();
		}

		public void StartMove()
		{
			StartCoroutine(MoveToPoint());
			source1.Play();
		}

		private IEnumerator MoveToPoint()
		{
			Vector3 new_pos = transform.position;
			// Yielding first means the first step happens on the next frame; one step may
			// overshoot below pointX.
			while (new_pos.x > pointX)
			{
				yield return null;
				new_pos.x -= speed * Time.deltaTime;
				transform.position = new_pos;
				// The flag makes sure EventAdd(2) is sent only once, the first frame x drops below
				// -65.
				if (!isShowSubtitles && new_pos.x < this.show_subtitles)
				{
					isShowSubtitles = true;
					manager.EventAdd(2);
				}
			}
			source1.Stop();
			source2.Play();
			Destroy(GetComponent<WheelsRotate>());
		}
	}
}
