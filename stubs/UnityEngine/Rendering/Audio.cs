// Stand-in for UnityEngine (Unity engine): AudioSource and AudioClip as property holders; nothing is heard, what starts and stops playing is printed.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        internal AudioClip() { }
        public float length { get; internal set; }
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1;
        public float pitch { get; set; } = 1;
        public bool loop { get; set; }
        public float dopplerLevel { get; set; } = 1;
        public float spatialBlend { get; set; }
        public float minDistance { get; set; } = 1;
        /// <summary>
        /// Stays true here after a non-looping clip would have ended; Unity's isPlaying turns false
        /// when playback finishes.
        /// </summary>
        public bool isPlaying { get; private set; }
        AudioClip playing;
        public void Play()
        {
            isPlaying = clip != null && isActiveAndEnabled;
            if (isPlaying && !(loop && clip == playing)) Debug.Log("[Audio] play " + clip.name + (loop ? " (loop)" : ""));
            playing = isPlaying ? clip : null;
        }
        public void Stop()
        {
            if (isPlaying) Debug.Log("[Audio] stop " + clip.name);
            isPlaying = false;
            playing = null;
        }
    }
}
