/*
 * Holds the radio's state: two dial values in 0..1, a target point and a battery level that drains
 * over time. Each frame it drains the battery, updates the Display, plays random noise bursts and
 * raises onEnterTargetRadius when the dial point first comes within the target radius.
 * EnableRadio, SetOutOfSignal and DisableRadio switch between tuning, no-signal and off. They
 * toggle RadioInput and the Display animations, and they recharge the battery by the time elapsed
 * since the last DisableRadio (SetOutOfSignal only when the radio was off).
 */
using UnityEngine;
using UnityEngine.Events;

namespace Radio
{
	public sealed class Radio : MonoBehaviour
	{
		[SerializeField]
		private float batterySpeed;

		[SerializeField]
		private RadioInput radioInput;
		[SerializeField]
		private Display radioDisplay;
		[SerializeField]
		private TargetIndicator radioIndicator;
		[SerializeField]
		private ManagerLvl10Scene1 manager;

		[SerializeField]
		private AudioClip[] noises;
		[SerializeField]
		private AudioClip whiteNoise;

		public UnityEvent onEnterTargetRadius = new UnityEvent();

		[SerializeField]
		private float m_TargetRadius = 0.05f;

		private float m_Vertical   = 0.5f;
		private float m_Horizontal = 0.5f;

		/// <summary>
		/// Battery runs on a 0..100 scale, matching the Display's 70/35/1 thresholds.
		/// </summary>
		private float battery = 100f;
		
		private Vector2 m_Target;

		private bool enabledRadio;
		private float lastDisabledTime;

		private AudioSource audioSource;
		private float lastNoise;

		private bool isCutscene;

		public float vertical
		{
			get { return m_Vertical; }
			// Clamping keeps repeated AddVertical calls pinned at the dial ends.
			set { m_Vertical = Mathf.Clamp01(value); }
		}
		public float horizontal
		{
			get { return m_Horizontal; }
			set { m_Horizontal = Mathf.Clamp01(value); }
		}
		public Vector2 position
		{
			get { return new Vector2(horizontal, vertical); }
			set
			{
				horizontal = value.x;
				vertical = value.y;
			}
		}
		public Vector2 target
		{
			get { return m_Target; }
			set { m_Target = new Vector2(Mathf.Clamp01(value.x), Mathf.Clamp01(value.y)); }
		}
		public float targetDistance
		{
			get { return Vector2.Distance(target, new Vector2(horizontal, vertical)); }
		}
		public bool  isInTargetRadius { get; private set; }

		public void AddHorizontal(float additionalValue)
		{
			horizontal += additionalValue;
		}
		public void AddVertical(float additionalValue)
		{
			vertical += additionalValue;
		}
		public bool IsEnabled()
		{
			return enabledRadio;
		}

		private void OnEnable()
		{
			// Recentres both dials on every enable. GetComponent requires an AudioSource on this
			// object.
			position = Vector2.one / 2;

			audioSource = GetComponent<AudioSource>();
			audioSource.clip = whiteNoise;
			audioSource.Play();
		}
		private void OnDisable()
		{
			audioSource.Stop();
		}
		private void Update()
		{
			// Not clamped, and drains even while the radio is off. Recharge then starts from
			// whatever level remains.
			battery -= Time.deltaTime * batterySpeed;

			radioDisplay.SetBattery(battery);
			// Fires once per enable because enabledRadio is cleared. The early return skips the
			// noise and target checks for that frame.
			if (radioInput.enabled && battery <= 0 && enabledRadio && !isCutscene)
			{
				manager.ToggleRadio();
				manager.EventAdd(8);
				enabledRadio = false;
				return;
			}

			// At least 2 s after the last burst, each frame has a 9 in 50 chance, since only rolls
			// 41 to 49 pass. This needs at least four clips in noises.
			if (battery >= 70 && enabledRadio && Time.time - lastNoise > 2 && Random.Range(0, 50) > 40)
			{
				audioSource.PlayOneShot(noises[3]);
				lastNoise = Time.time;
			}

			// Edge detection fires the event only on the frame the distance crosses into the
			// radius, not on every frame spent inside. Example: radius 0.05, target (0.7, 0.3) and
			// dial (0.7, 0.34) give a distance of 0.04, which is inside.
			bool prevFrameIsInTargetRadius = isInTargetRadius;

			if (targetDistance <= m_TargetRadius)
			{
				isInTargetRadius = true;

			}
			else
			{
				isInTargetRadius = false;
			}

			if (!prevFrameIsInTargetRadius && isInTargetRadius)
			onEnterTargetRadius.Invoke();
		}
		public void EnableRadio(Vector2 newTarget)
		{
			var t = Time.time - lastDisabledTime;
			// lastDisabledTime stays 0 until DisableRadio runs, so a first enable charges fully.
			// Otherwise the battery regains 6.67 per second since the disable. Example: 40 left
			// and 6 s off gives 80.02, capped at 100.
			if (lastDisabledTime < 1)
			{
				battery = 100;
			}
			else
			{
				battery = Mathf.Clamp(battery + (t * 6.67f), 0, 100);
			}

			radioIndicator.Reset();
			isCutscene = false;
			target = newTarget;
			enabledRadio = true;
			radioInput.enabled = true;
			radioDisplay.SetSignal(true);
			radioDisplay.SetBattery(battery);
			radioDisplay.StartBattery();
		}
		public void SetCutscene()
		{
			isCutscene = true;
		}
		public void DisableRadio()
		{
			enabledRadio = false;
			radioInput.enabled = false;
			// The display still shows the signal as present while off.
			radioDisplay.SetSignal(true);
			radioDisplay.SetBattery(battery);
			radioDisplay.StopBattery();

			lastDisabledTime = Time.time;

			isCutscene = false;
		}
		public void SetOutOfSignal(bool noise = false)
		{
			// Uses the same recharge rule as EnableRadio, but only when the radio was off: an enable has
			// already credited that interval, and time on earns nothing.
			var t = enabledRadio ? 0f : Time.time - lastDisabledTime;
			if (lastDisabledTime < 1 && !enabledRadio)
			{
				battery = 100;
			}
			else
			{
				battery = Mathf.Clamp(battery + (t * 6.67f), 0, 100);
			}

			if (noise)
			{
				// Picks among clips 0 to 2, because the upper bound is exclusive. Clip 3 is used
				// only for the random bursts, and this replaces the white-noise clip on the
				// source.
				audioSource.clip = noises[Random.Range(0, 3)];
				audioSource.Play();
			}

			enabledRadio = true;
			radioDisplay.SetSignal(false);
			radioDisplay.SetBattery(battery);
			radioDisplay.StartBattery();
			// Input is off, so the dials freeze while the display blinks "no signal".
			radioInput.enabled = false;
		}
		public void DisableInput()
		{
			radioInput.enabled = false;
		}
		public void SetTarget(Vector2 newTarget)
		{
			target = newTarget;
		}
	}
}
