/*
 * A sound asset of clips and a volume; Play hands it to SystemAudio, which plays one random clip
 * at that volume.
 */
using UnityEngine;

public class AudioCue : ScriptableObject
{
    [SerializeField]
    private AudioClip[] m_clips;

    [SerializeField]
    private float m_volume = 1.0f;

    public AudioClip GetRandomClip()
    {
        return Utils.GetRandomArrayValue( m_clips );
    }

    public float GetVolume()
    {
        return m_volume;
    }

    public void Play()
    {
        SystemAudio.Play( this );
    }
}
