/*
 * Moves a hand vertically around its starting height as a damped spring. Position is a fraction
 * scaled by m_MaxHeight. While charging, the hand stays wherever SetHandPosition puts it.
 * Otherwise Update springs it back towards 0. The Hit methods give it a downward kick and a
 * damping factor for each strength.
 */
using UnityEngine;

public class MonsterChargeHand : MonoBehaviour
{
    [SerializeField]
    private float m_MaxHeight = 100.0f;

    [SerializeField]
    private float m_SoftVelocity = -0.5f;

    [SerializeField]
    private float m_MediumVelocity = -5.0f;

    [SerializeField]
    private float m_HardVelocity = -10.0f;

    [SerializeField]
    private float m_SpringVelocity = 3.0f;

    /// <summary>
    /// Overwritten by each Hit method, so the bounce after a hit depends on the most recent
    /// strength.
    /// </summary>
    private float m_SpringDamping = 0.9f;

    private bool m_Charging = false;

    private float m_InitialPosition = 0.0f;
    
    private float m_HandPosition = 0.0f;

    private float m_HandVelocity = 0.0f;

    public void SetCharging( bool charging )
    {
        m_Charging = charging;
    }

    public void HitSoft()
    {
        m_SpringDamping = 0.8f;
        m_HandVelocity = m_SoftVelocity;
    }

    public void HitMedium()
    {
        m_SpringDamping = 0.95f;
        m_HandVelocity = m_MediumVelocity;
    }

    public void HitHard()
    {
        m_SpringDamping = 0.9f;
        m_HandVelocity = m_HardVelocity;
    }

    public void SetHandPosition( float position )
    {
        m_HandPosition = position;
        transform.position = new Vector3( transform.position.x, m_InitialPosition + m_MaxHeight * m_HandPosition, transform.position.z );
    }

    private void Start()
    {
        // Recorded at start so every position is relative to the hand's placed height.
        m_InitialPosition = transform.position.y;
    }

    private void Update()
    {
        // Skipped while charging, so SetHandPosition is the only thing moving the hand then.
        if( !m_Charging )
        {
            // Damping is applied once per frame, not per second. For example, position 1, velocity
            // 0 and spring 3 give velocity -3, and with deltaTime 0.02 the position moves to 0.94.
            m_HandVelocity = m_SpringDamping * m_HandVelocity - m_SpringVelocity * m_HandPosition;
            m_HandPosition += m_HandVelocity * Time.deltaTime;
            transform.position = new Vector3( transform.position.x, m_InitialPosition + m_MaxHeight * m_HandPosition, transform.position.z );
        }
    }
}
