/*
 * A serialized float range; GetRandom returns a value between its bounds, both included.
 */
using UnityEngine;

[System.Serializable]
public class MinMaxRange
{
    [SerializeField]
    private float m_min;

    [SerializeField]
    private float m_max;

    public float GetRandom()
    {
        return Random.Range( m_min, m_max );
    }
}
