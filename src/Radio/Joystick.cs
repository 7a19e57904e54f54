/*
 * Rotates a UI stick image to mirror one Radio dial. The 0..1 value maps linearly onto a Z angle
 * from -maxAngle to +maxAngle, and the sign flips unless inverse is set.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Radio
{
	public class Joystick : MonoBehaviour
	{
		[SerializeField]
		private Radio m_Radio;

		[SerializeField]
		private bool m_IsHorizontal;
		
		[Header("UI")]
		[SerializeField]
		private float m_MaxAngle;
		[SerializeField]
		private bool m_IsInverseAngle;

		[SerializeField]
		private RectTransform m_Joystick;

		private void Update()
		{
			float magn = m_IsHorizontal ? m_Radio.horizontal : m_Radio.vertical;

			// Example: maxAngle 30, not inverse: value 0 gives 30°, 0.5 gives 0°, 1 gives -30°.
			m_Joystick.localEulerAngles = new Vector3(m_Joystick.localEulerAngles.x, m_Joystick.localEulerAngles.y, (m_IsInverseAngle ? 1 : -1) * ((magn * m_MaxAngle * 2) - (m_MaxAngle)));
		}
	}
}
