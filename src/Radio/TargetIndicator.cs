/*
 * Drives a bulb image from a radio's target distance each frame: beyond the max distance the bulb
 * stays clear, inside the target radius it is held white, and in between Update runs one blink
 * cycle at a time, each pausing longer the farther the target is.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Radio {
    public class TargetIndicator : MonoBehaviour {
        [SerializeField]
        private Radio m_Radio;                // Radio to indicate

        [SerializeField]
        private float m_BlinkMaxDistance;     // If target is greater than this distance, radio doesn't blink as default state.

        [SerializeField]
        private Vector2 m_BlinkDelayRange;    // As the distance reqches to the target, radio is getting to blink faster than before.
                                              //     (Complete not blinking : max distance) --- (Not blinking mode stopped : min)

        [SerializeField]
        private float m_BlinkTime;            // Take this time to switch on and off for blinking. 

        [Header("UI")]
        [SerializeField]
        private Image m_Bulb;

        private Coroutine cor_Blink;          // Blink animation is on.
        private Coroutine cor_SwitchOn;       // Light up fading animation.

        /// <summary>
        /// Stops every running fade and blink, then clears both handles so Update may start new
        /// ones.
        /// </summary>
        public void Reset() {
            StopAllCoroutines();
            cor_Blink = cor_SwitchOn = null;
            m_Bulb.color = Color.clear;
        }

        void Update() {
            float distance = m_Radio.targetDistance;

            if ( distance > m_BlinkMaxDistance ) {
                // A blink already running is left to finish before the bulb is cleared.
                if ( cor_Blink == null )
                    m_Bulb.color = Color.clear;

                return;
            }

            if ( m_Radio.isInTargetRadius ) {
                if ( m_Bulb.color != Color.white && cor_SwitchOn == null )
                    cor_SwitchOn = StartCoroutine( DoSwitchBulb( m_BlinkDelayRange.x, Color.white ) );

                m_Bulb.color = Color.white;
                return;
            }

            if ( cor_SwitchOn != null ) {
                StopCoroutine( cor_SwitchOn );
                cor_SwitchOn = null;
            }

            // The pause grows linearly with distance; e.g. range (0.2, 1.2), max 10, distance 5
            // gives 0.2 + 1.0 × 5 / 10 = 0.7 s. It is used only when a new cycle starts.
            float delay = m_BlinkDelayRange.x + (m_BlinkDelayRange.y - m_BlinkDelayRange.x) * distance / m_BlinkMaxDistance;
            if ( cor_Blink == null )
                cor_Blink = StartCoroutine( DoBlink( delay ) );
        }

        IEnumerator DoBlink( float delay ) {
            float halfTime = m_BlinkTime / 2.0f;

            StartCoroutine( DoSwitchBulb( halfTime, Color.white ) );
            yield return new WaitForSeconds( halfTime );

            StartCoroutine( DoSwitchBulb( halfTime, Color.clear ) );
            yield return new WaitForSeconds( halfTime + delay );

            // Clearing the handle lets Update start the next cycle with a freshly computed delay.
            cor_Blink = null;
        }

        IEnumerator DoSwitchBulb( float time, Color targetColor ) {
            float t = 0.0f;
            Color startColor = m_Bulb.color;
            
            while ( t < time ) {
                t += Time.deltaTime;
                // Color.Lerp clamps t / time, so the last frame lands on targetColor even when t
                // overshoots.
                m_Bulb.color = Color.Lerp( startColor, targetColor, t / time );
                yield return null;
            }
        }
    }
}
