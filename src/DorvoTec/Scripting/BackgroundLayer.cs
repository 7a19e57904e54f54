/*
 * Holds one scrolling background layer: its tiles, scroll speed, wrap threshold, and the tile
 * spacing measured by InitDis.
 */
using UnityEngine;

namespace DorvoTec.Scripting
{
	[System.Serializable]
	public class BackgroundLayer
	{
		public Transform[] background_obj;

		public float end_point;

		public float speed;

		[HideInInspector]
		public float distance;

		public void InitDis(Transform one, Transform two)
		{
			distance = Mathf.Abs(one.localPosition.x - two.localPosition.x);
		}
	}
}
