using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays cues on a pool of AudioSources. It makes its own object when first needed, and again after
/// a scene load has destroyed it.
/// </summary>
public class SystemAudio : MonoBehaviour
{
    private static SystemAudio s_instance;

    [SerializeField]
    private float m_fadeTime = 0.25f;

    private List< AudioSource > m_sources = new List< AudioSource >();

    /// <summary>
    /// A source that has finished is reused before a new one is added.
    /// </summary>
    public static AudioSource Play( AudioCue cue )
    {
        SystemAudio system = GetInstance();
        AudioSource source = system.m_sources.Find( s => !s.isPlaying );
        if( source == null )
        {
            source = system.gameObject.AddComponent< AudioSource >();
            system.m_sources.Add( source );
        }

        source.clip = cue.GetRandomClip();
        source.volume = cue.GetVolume();
        source.Play();
        return source;
    }

    /// <summary>
    /// A null source does nothing.
    /// </summary>
    public static void StopFade( AudioSource source )
    {
        if( source != null )
        {
            SystemAudio system = GetInstance();
            system.StartCoroutine( system.CoroutineFade( source ) );
        }
    }

    private static SystemAudio GetInstance()
    {
        if( s_instance == null )
        {
            s_instance = new GameObject( "SystemAudio" ).AddComponent< SystemAudio >();
        }
        return s_instance;
    }

    private IEnumerator CoroutineFade( AudioSource source )
    {
        float startVolume = source.volume;
        for( float time = 0; time < m_fadeTime; time += Time.deltaTime )
        {
            source.volume = startVolume * ( 1 - time / m_fadeTime );
            yield return null;
        }
        source.Stop();
    }
}
