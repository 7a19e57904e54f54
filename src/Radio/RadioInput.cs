/*
 * Moves the Radio's dials with WASD at m_Sensative units per second; at 1, one second crosses the
 * full 0..1 range. Opposite keys cancel, and disabling the component freezes the dials.
 */
using UnityEngine;

namespace Radio
{
	public class RadioInput : MonoBehaviour
	{
		[SerializeField]
		private Radio m_Radio;

		[SerializeField]
		private float m_Sensative = 1f;

		private void Update()
		{
			if (Input.GetKey(KeyCode.A)) m_Radio.AddHorizontal(-m_Sensative * Time.deltaTime);
			if (Input.GetKey(KeyCode.D)) m_Radio.AddHorizontal(m_Sensative * Time.deltaTime);
			if (Input.GetKey(KeyCode.W)) m_Radio.AddVertical(m_Sensative * Time.deltaTime);
			if (Input.GetKey(KeyCode.S)) m_Radio.AddVertical(-m_Sensative * Time.deltaTime);
		}
	}
}
