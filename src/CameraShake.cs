/*
 * Each Shake runs its own coroutine, reading duration and peak offset from CameraShakeData, and
 * the reach shrinks linearly to zero. The rest point comes from Start, so overlapping shakes all
 * write around that one point.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class CameraShakeData
{
    public float m_duration = 0.3f;
    public float m_strength = 10.0f;
}

/// <summary>
/// Shakes the camera around where it rests, dying away over the duration, then puts it back.
/// </summary>
public class CameraShake : MonoBehaviour
{
    private Vector3 m_restPosition;

    public void Shake( CameraShakeData data )
    {
        StartCoroutine( CoroutineShake( data ) );
    }

    private void Start()
    {
        m_restPosition = transform.position;
    }

    private IEnumerator CoroutineShake( CameraShakeData data )
    {
        for( float time = 0; time < data.m_duration; time += Time.deltaTime )
        {
            // With duration 0.3 and strength 10, offsets at 0.15 s lie within ±5 on x and y.
            float strength = data.m_strength * ( 1 - time / data.m_duration );
            transform.position = m_restPosition + new Vector3( Random.Range( -strength, strength ), Random.Range( -strength, strength ), 0 );
            yield return null;
        }
        transform.position = m_restPosition;
    }
}
