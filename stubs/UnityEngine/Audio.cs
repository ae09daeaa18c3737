// Stand-in for the Unity engine (UnityEngine.dll): AudioSource. It plays nothing: each start of a clip is
// reported to the engine log ("[sound] name", "(loop)" for a looping Play); a muted source or volume 0 reports nothing.
namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        public bool mute;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = clip != null;
            if (isPlaying) Report(clip, loop, 1f);
        }
        public void Stop() => isPlaying = false;
        public void PlayOneShot(AudioClip clip) => PlayOneShot(clip, 1f);
        public void PlayOneShot(AudioClip clip, float volumeScale) { if (clip != null) Report(clip, false, volumeScale); }

        void Report(AudioClip c, bool looped, float scale)
        {
            if (!mute && volume * scale > 0f) Engine.Log("[sound] " + c.name + (looped ? " (loop)" : ""));
        }
    }
}
