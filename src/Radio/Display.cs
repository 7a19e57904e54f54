/*
 * Draws the radio's screen. Each frame it moves the crosshair lines to match the Radio's two 0..1
 * dial values. Coroutines blink the signal icons and the battery segments. SetSignal restarts the
 * signal blink. StartBattery runs the battery loop, which reads whatever level SetBattery last
 * stored. StopBattery stops every coroutine on this component, so it also halts the signal blink.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Radio
{
	public class Display : MonoBehaviour
	{
		[SerializeField]
		private Radio m_Radio;

		[Header("UI")]
		[SerializeField]
		private RectTransform m_Rect;
		[SerializeField]
		private RectTransform m_HorizontalLine;
		[SerializeField]
		private RectTransform m_VerticalLine;

		[SerializeField]
		private Image signalOk;
		[SerializeField]
		private Image signalNo;

		[SerializeField]
		private Image[] battery;
		private float   batteryLife;

		private Coroutine signalAnimation;
		private Coroutine batteryAnimation;
		private bool signal;
		private void Update()
		{
			m_HorizontalLine.localPosition = new Vector2(m_HorizontalLine.localPosition.x, (m_Rect.rect.height - m_HorizontalLine.rect.height) * m_Radio.vertical);
			m_VerticalLine .localPosition = new Vector2((m_Rect.rect.width - m_VerticalLine.rect.width) * m_Radio.horizontal, m_VerticalLine.localPosition.y);
		}

		public void SetSignal(bool b)
		{
			signal = b;
			signalNo.gameObject.SetActive(!b);
			signalOk.gameObject.SetActive(b);

			// Stopping the previous loop first keeps only one blink coroutine running.
			if (signalAnimation != null) StopCoroutine(signalAnimation);

			signalAnimation = StartCoroutine(SignalAnimation());
		}
		public void SetBattery(float battery)
		{
			batteryLife = battery;
		}
		public void StartBattery()
		{
			// As with the signal blink, only one battery loop runs.
			if (batteryAnimation != null) StopCoroutine(batteryAnimation);
			batteryAnimation = StartCoroutine(BatteryAnimation());
		}
		public void StopBattery()
		{
			StopAllCoroutines();
		}
		/// <summary>
		/// Runs every half second. With signal, a shown OK icon switches to No for one tick when
		/// the roll is 8 or 9 (about 2 in 10). Without signal, the No icon toggles on and off.
		/// </summary>
		private IEnumerator SignalAnimation()
		{
			while (true)
			{
				yield return new WaitForSeconds(0.5f);

				if (signal)
				{
					if (signalOk.gameObject.activeSelf && Random.Range(0, 10) > 7)
					{
						signalNo.gameObject.SetActive(true);
						signalOk.gameObject.SetActive(false);
					}
					else
					{
						signalNo.gameObject.SetActive(false);
						signalOk.gameObject.SetActive(true);
					}
				}
				else
				{
					signalNo.gameObject.SetActive(!signalNo.gameObject.activeSelf);
				}
			}
		}
		/// <summary>
		/// Segment index 0 is the last one left. Above 70 all three segments show, above 35 two,
		/// above 1 one red segment, and otherwise none. The top visible segment fades out over 0.7
		/// s. Once the timer passes 0.7 it fades back in and the timer restarts at -0.1.
		/// </summary>
		private IEnumerator BatteryAnimation()
		{
			float timerForAnim = 0f;

			while (true)
			{
				timerForAnim += Time.deltaTime;

				if (batteryLife > 70.0f)
				{
					battery[2].gameObject.SetActive(true);
					battery[1].gameObject.SetActive(true);
					battery[0].gameObject.SetActive(true);
					battery[0].color = Color.white;
					battery[1].CrossFadeAlpha(1f, 0f, false);
					battery[0].CrossFadeAlpha(1f, 0f, false);
					if (timerForAnim > 0.7f)
					{
						battery[2].CrossFadeAlpha(1f, 0.1f, false);
						timerForAnim = -0.1f;
					}
					else
					{
						battery[2].CrossFadeAlpha(0f, 0.7f, false);
					}
				}
				else if (batteryLife > 35.0f)
				{
					// On the first frame after dropping a level, the higher segment is still
					// active. Resetting the timer then restarts the blink cycle for the new top
					// segment.
					if (battery[2].gameObject.activeSelf) timerForAnim = 0f;

					battery[2].gameObject.SetActive(false);
					battery[1].gameObject.SetActive(true);
					battery[0].gameObject.SetActive(true);
					battery[0].color = Color.white;
					battery[0].CrossFadeAlpha(1f, 0f, false);
					if (timerForAnim > 0.7f)
					{
						battery[1].CrossFadeAlpha(1f, 0.1f, false);
						timerForAnim = -0.1f;
					}
					else
					{
						battery[1].CrossFadeAlpha(0f, 0.7f, false);
					}
				}
				else if (batteryLife > 1.0f)
				{
					if (battery[1].gameObject.activeSelf) timerForAnim = 0f;

					battery[2].gameObject.SetActive(false);
					battery[1].gameObject.SetActive(false);
					battery[0].gameObject.SetActive(true);
					battery[0].color = Color.red;
					if (timerForAnim > 0.7f)
					{
						battery[0].CrossFadeAlpha(1f, 0.1f, false);
						timerForAnim = -0.1f;
					}
					else
					{
						battery[0].CrossFadeAlpha(0f, 0.7f, false);
					}
				}
				else
				{
					battery[2].gameObject.SetActive(false);
					battery[1].gameObject.SetActive(false);
					battery[0].gameObject.SetActive(false);
				}

				// One pass per rendered frame.
				yield return new WaitForEndOfFrame();
			}
		}
	}
}
