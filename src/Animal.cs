/*
 * Moves a sprite between off-screen points and the rest point taken in Awake, and swaps in pat or
 * dead sprites, timing each walk or pose with one timer that Update advances so callers can poll
 * GetAnimComplete. Enter sets the animal type that Pat and Smash read, so it comes first; it walks
 * in from the rest point plus m_enterOffset, and Exit walks from wherever the animal stands to the
 * rest point plus m_exitOffset. A pose stops any walk where it is.
 */
using UnityEngine;

/// <summary>
/// Walks in from off screen to where it was placed, takes a pat or smash pose, and walks off.
/// </summary>
public class Animal : MonoBehaviour
{
    [SerializeField]
    private Vector2 m_enterOffset = new Vector2( 600, 0 );

    [SerializeField]
    private Vector2 m_exitOffset = new Vector2( -600, 0 );

    [SerializeField]
    private float m_walkTime = 1.0f;

    [SerializeField]
    private float m_poseTime = 0.5f;

    private SpriteRenderer m_spriteRenderer;
    private AnimalType m_type;
    private Vector2 m_restPosition;
    private Vector2 m_walkFrom;
    private Vector2 m_walkTo;
    private bool m_walking;
    private float m_animTime;
    private float m_animTimer;

    public void Enter( AnimalType type )
    {
        m_type = type;
        m_spriteRenderer.sprite = m_type.m_idle;
        Walk( m_restPosition + m_enterOffset, m_restPosition );
    }

    public void Pat()
    {
        m_spriteRenderer.sprite = m_type.m_pat;
        m_type.m_cuePat.Play();
        Pose();
    }

    public void Smash()
    {
        m_spriteRenderer.sprite = m_type.m_dead;
        Pose();
    }

    public void Exit()
    {
        Walk( transform.position, m_restPosition + m_exitOffset );
    }

    /// <summary>
    /// True once the current walk or pose has run its time.
    /// </summary>
    public bool GetAnimComplete()
    {
        return m_animTimer >= m_animTime;
    }

    private void Awake()
    {
        m_spriteRenderer = GetComponent< SpriteRenderer >();
        m_restPosition = transform.position;
    }

    private void Walk( Vector2 from, Vector2 to )
    {
        m_walkFrom = from;
        m_walkTo = to;
        m_walking = true;
        m_animTime = m_walkTime;
        m_animTimer = 0;
        transform.position = from;
    }

    private void Pose()
    {
        m_walking = false;
        m_animTime = m_poseTime;
        m_animTimer = 0;
    }

    private void Update()
    {
        m_animTimer += Time.deltaTime;

        if( m_walking )
        {
            // Linear: with a 1 s walk, 0.25 s in it is a quarter of the way, and the clamp holds
            // it on the end point once time runs over.
            transform.position = m_walkFrom + ( m_walkTo - m_walkFrom ) * Mathf.Min( m_animTimer / m_animTime, 1 );
        }
    }
}
