using UnityEngine;

namespace DorvoTec.Scripting
{
    // Healing mini-game: a marker runs across the pulse line once per beat at the set beats per
    // minute. One use press per beat is judged: inside the middle zone it scores yes, outside it
    // scores no, and a beat with no press scores no. A higher hard level narrows the zone. The
    // monitor stops once either score reaches its threshold.
    public class PulseMonitor : MonoBehaviour
    {
        [SerializeField]
        private Transform marker;
        [SerializeField]
        private float width = 1f;

        private int speed;
        private float zone;
        private float pulse;
        private bool pressed;
        private bool work;
        private int scoreWin;
        private int scoreLost;
        private int yesScore;
        private int noScore;

        private void OnEnable()
        {
            InputManager.onUse += OnUse;
        }

        private void OnDisable()
        {
            InputManager.onUse -= OnUse;
        }

        public void OnPulsemonitor(int hardLevel, int scoreWin, int scoreLost)
        {
            this.scoreWin = scoreWin;
            this.scoreLost = scoreLost;
            zone = 0.25f / (hardLevel + 1);
            pulse = 0;
            pressed = false;
            yesScore = 0;
            noScore = 0;
            work = true;
            gameObject.SetActive(true);
        }

        public void OffPulsemonitor()
        {
            work = false;
            yesScore = 0;
            noScore = 0;
            gameObject.SetActive(false);
        }

        public void SetSpeed(int speed)
        {
            this.speed = speed;
        }

        public int GetYesScore()
        {
            return yesScore;
        }

        public int GetNoScore()
        {
            return noScore;
        }

        private void Update()
        {
            if (!work) return;
            pulse += Time.deltaTime * speed / 60f;
            if (pulse >= 1f)
            {
                pulse = Mathf.Repeat(pulse, 1f);
                if (!pressed) AddScore(false);
                pressed = false;
            }
            if (marker != null) marker.localPosition = new Vector3((pulse - 0.5f) * width, 0, 0);
        }

        private void OnUse()
        {
            if (!work || pressed) return;
            pressed = true;
            AddScore(Mathf.Abs(pulse - 0.5f) < zone);
        }

        private void AddScore(bool yes)
        {
            if (yes) yesScore++;
            else noScore++;
            work = yesScore < scoreWin && noScore < scoreLost;
        }
    }
}
