// Stand-in for Unity's audio (UnityEngine.AudioSource, AudioClip): no sound, only the playback position,
// which Time.Step moves on by the frame's delta times the pitch.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
            => new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public float time { get; set; }
        public bool isPlaying { get; private set; }
        // Host only: the clips given to PlayOneShot, in order.
        public readonly List<AudioClip> oneShots = new List<AudioClip>();

        public void Play() => isPlaying = clip != null;

        public void Stop()
        {
            isPlaying = false;
            time = 0;
        }

        public void PlayOneShot(AudioClip clip) => oneShots.Add(clip);

        internal static void AdvanceAll(float delta)
        {
            foreach (var source in Component.all.OfType<AudioSource>().Where(s => s.isPlaying).ToList())
            {
                if (source.clip == null) { source.Stop(); continue; }
                source.time += delta * source.pitch;
                if (source.time < source.clip.length) continue;
                if (source.loop) source.time %= source.clip.length;
                else source.Stop();
            }
        }
    }
}

namespace UnityEngine.Audio
{
    // Placeholder so that `using UnityEngine.Audio;` compiles.
    public sealed class AudioMixer : Object { }
}
