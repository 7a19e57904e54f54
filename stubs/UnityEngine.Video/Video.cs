// Stand-in for Unity's Video module: VideoClip and VideoPlayer.
// Not Unity: no video is decoded or shown; a player only records that it was told to play (see README, stubs/).
namespace UnityEngine.Video
{
    public sealed class VideoClip : Object
    {
    }

    public class VideoPlayer : Behaviour
    {
        /// <summary>How many times Play was called (host-readable).</summary>
        public int playCount { get; private set; }

        public void Play()
        {
            playCount++;
        }
    }
}
