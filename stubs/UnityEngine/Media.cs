// Stands in for the Unity engine (not rebuilt): sound, camera, animation, particles and renderer as
// plain state that the example and the tests can read. Nothing is heard or drawn.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public float length { get; set; }
    }

    public sealed class AudioSource : Behaviour
    {
        private float playEnds;

        public AudioClip clip;
        public float volume = 1f;
        public bool loop;

        /// <summary>Every clip this source was asked to play, in order (not a Unity member).</summary>
        public readonly List<AudioClip> played = new List<AudioClip>();

        public bool isPlaying
        {
            get { return playEnds > Time.time; }
        }

        public void Play()
        {
            playEnds = loop || clip == null ? float.MaxValue : Time.time + clip.length;
            if (clip != null)
            {
                played.Add(clip);
            }
        }

        public void Stop()
        {
            playEnds = 0f;
        }

        public void PlayOneShot(AudioClip clip)
        {
            played.Add(clip);
        }
    }

    public sealed class Camera : Behaviour
    {
        public Color backgroundColor;
        public float fieldOfView = 60f;

        public static Camera main
        {
            get
            {
                return Engine.objects.Where(o => o.activeInHierarchy && o.tag == "MainCamera")
                    .Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
            }
        }

        public float aspect
        {
            get { return (float)Screen.width / Screen.height; }
        }
    }

    public sealed class AnimationState
    {
    }

    public sealed class Animation : Behaviour
    {
        public WrapMode wrapMode { get; set; }

        /// <summary>The clips queued so far (not a Unity member).</summary>
        public readonly List<string> queued = new List<string>();

        public AnimationState CrossFadeQueued(string animation, float fadeLength, QueueMode queue)
        {
            queued.Add(animation);
            return new AnimationState();
        }
    }

    public sealed class ParticleSystem : Component
    {
        public bool enableEmission { get; set; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public enum WrapMode
    {
        Default = 0,
        Once = 1,
        Loop = 2,
        PingPong = 4,
        ClampForever = 8
    }

    public enum QueueMode
    {
        CompleteOthers = 0,
        PlayNow = 2
    }

    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }
}
