/*
 * Scrolls several background layers endlessly along local x, keeping each layer's tiles one
 * distance apart and recycling the last tile to the front.
 */
using System;
using UnityEngine;

namespace DorvoTec.Scripting
{
	public class BackgroundMoved : MonoBehaviour
	{
		[SerializeField]
		private BackgroundLayer[] background_layer;

		private bool eventSent;

		public Action onFinish;

		/// <summary>
		/// Needs at least two tiles per layer and distance already set through InitDis. onFinish
		/// fires at most once, guarded by eventSent.
		/// </summary>
		private void Update()
		{
			bool flag = true;
			for (int i = 0; i < background_layer.Length; i++)
			{
				Vector3 localPosition = Vector3.zero;
				for (int j = 0; j < background_layer[i].background_obj.Length; j++)
				{
					if (j == 0)
					{
						localPosition = background_layer[i].background_obj[j].localPosition;
						localPosition.x += background_layer[i].speed * Time.deltaTime;
					}
					else
					{
						localPosition.x += background_layer[i].distance;
					}
                    background_layer[i].background_obj[j].localPosition = localPosition;
				}
				// Example: distance 10, end_point 5, tiles at 5.1, 15.1 and 25.1. The array
				// rotates right, so the tile at 25.1 becomes index 0 and moves to 5.1 - 10 = -4.9.
				if (background_layer[i].background_obj[0].localPosition.x > background_layer[i].end_point)
				{
					int lastIndex = background_layer[i].background_obj.Length - 1;
					Transform lastObj = background_layer[i].background_obj[lastIndex];
					for (int k = lastIndex; k >= 0; k--)
					{
						if (k > 0)
						{
							background_layer[i].background_obj[k] = background_layer[i].background_obj[k - 1];
						}
						else
						{
							background_layer[i].background_obj[k] = lastObj;
							localPosition = background_layer[i].background_obj[1].localPosition;
							localPosition.x -= background_layer[i].distance;
							background_layer[i].background_obj[k].localPosition = localPosition;
						}
					}
				}
			}
			if (flag && !eventSent)
			{
                eventSent = true;
				if (onFinish != null)
				{
					onFinish();
				}
			}
		}
	}
}
