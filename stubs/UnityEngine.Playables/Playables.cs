// Stand-in for Unity's Timeline/Playables PlayableDirector.
// Not Unity: no timeline is played; Play runs a clock for `duration` scaled seconds, then the director stops (see README, stubs/).
using System;

namespace UnityEngine.Playables
{
    public enum PlayState
    {
        Paused,
        Playing
    }

    // In Unity a PlayableDirector is a Behaviour; here it is a MonoBehaviour so that the engine's
    // Update reaches it and it can stop once its duration has passed.
    public class PlayableDirector : MonoBehaviour
    {
        double elapsed;

        /// <summary>How long the timeline lasts, in scaled seconds; the host sets it as the timeline asset would.</summary>
        public double duration { get; set; }

        public PlayState state { get; private set; }

        public event Action<PlayableDirector> stopped;

        public void Play()
        {
            if (state == PlayState.Playing)
            {
                return;
            }
            elapsed = 0.0;
            state = PlayState.Playing;
        }

        public void Stop()
        {
            if (state != PlayState.Playing)
            {
                return;
            }
            state = PlayState.Paused;
            elapsed = 0.0;
            if (stopped != null)
            {
                stopped(this);
            }
        }

        void Update()
        {
            if (state != PlayState.Playing)
            {
                return;
            }
            elapsed += Time.deltaTime;
            if (elapsed >= duration)
            {
                Stop();
            }
        }
    }
}
