// Stand-in for the Unity engine: the components that draw or play. Nothing is drawn: each says what it
// shows for Host.Listing. What plays prints a line.
using System;

namespace UnityEngine
{
    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;

        internal override string Shows => sprite?.name;
    }

    public class TextMesh : Component
    {
        public string text;

        internal override string Shows => text;
    }

    public class Camera : Component
    {
        /// <summary>
        /// Returns the first live Camera whatever its tag, unlike Unity, which wants the MainCamera
        /// tag.
        /// </summary>
        public static Camera main => FindObjectOfType< Camera >();
    }

    public class Animator : Component
    {
        internal string m_state;

        /// <summary>
        /// Only records the state name; layer and normalizedTime are ignored.
        /// </summary>
        public void Play( string stateName, int layer, float normalizedTime ) => m_state = stateName;
    }

    public class ParticleSystem : Component
    {
        int m_count;

        public void Emit( int count ) => m_count += count;

        internal override string Shows => m_count > 0 ? m_count + " particles" : null;
    }

    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public float volume = 1;
        float m_endTime;

        public bool isPlaying => Host.s_time < m_endTime;

        public void Play()
        {
            m_endTime = Host.s_time + clip.length;
            Console.WriteLine( "Sound: " + clip.name );
        }

        public void Stop() => m_endTime = 0;
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        public float fillAmount = 1;

        public RectTransform rectTransform => transform as RectTransform;

        internal override string Shows => $"{sprite?.name} fill {fillAmount}";
    }

    public class Text : Behaviour
    {
        public string text;

        internal override string Shows => text;
    }
}
