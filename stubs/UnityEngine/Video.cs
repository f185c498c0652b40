// Stand-in for the engine's video player, not the engine: it shows no picture, it only plays its
// clip for the clip's length in game time.
namespace UnityEngine.Video
{
    public class VideoClip : Object
    {
        public double length;
    }

    public class VideoPlayer : Behaviour
    {
        public VideoClip clip;
        double time;

        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;

        internal override void Tick()
        {
            if (isPlaying && (time += Time.deltaTime) >= clip.length)
                isPlaying = false;
        }
    }
}
