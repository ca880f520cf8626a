// Stand-in for the Unity engine: AudioSource; what it was asked to play is kept, nothing is heard.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public List<AudioClip> PlayedClips = new List<AudioClip>();

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            PlayedClips.Add(clip);
        }

        public void PlayOneShot(AudioClip oneShot)
        {
            PlayedClips.Add(oneShot);
        }
    }
}
