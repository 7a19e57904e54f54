/*
 * Holds a rider count and an indicator time set in the inspector, and allows the time to be
 * scaled.
 */
using UnityEngine;

public class TalibanSet : MonoBehaviour {
	[SerializeField]
	private int amount_talib;

	public int GetTalib() {
		return amount_talib;
	}

	[SerializeField]
	private float indicatorTime;

	public float GetIndicatorTime() {
		return indicatorTime;
	}

	public void MultipleIndicatorTime(float mul) {
		// Scales are cumulative: two calls with 1.6 multiply the base time by 2.56.
		indicatorTime *= mul;
	}
}
