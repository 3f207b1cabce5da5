/*
 * Up and Down arrows, latched by UpdateControls, accelerate an invisible target height kept within
 * 0..m_MaxHeight. The visible hand chases the target through a damped spring. Each Update also
 * classifies fast downward passes of the target through fixed heights as Fast or Normal
 * collisions. It reports whether the target is high enough to count as lifted. Key flags are
 * cleared at the end of every Update, so UpdateControls must be called each frame for a held key
 * to keep acting.
 */
using UnityEngine;

public class MonsterMoveHand : MonoBehaviour
{
    /// <summary>
    /// Kind of downward hit detected this frame. It is None on every frame without a crossing.
    /// </summary>
    public enum HandCollision
    {
        None,
        Normal,
        Fast
    }

    [SerializeField]
    private float m_MaxHeight = 100.0f;

    [SerializeField]
    private float m_SpringStrength = 3.0f;

    [SerializeField]
    private float m_SpringDamping = 0.9f;

    [SerializeField]
    private float m_FastVelocity = 1000.0f;

    [SerializeField]
    private float m_NormalVelocity = 500.0f;

    /// <summary>
    /// Rate per second at which holding a key builds up target acceleration.
    /// </summary>
    [SerializeField]
    private float m_TargetAccelAccel = 10000.0f;

    /// <summary>
    /// Decay rates come in pairs: the plain one applies while a key is held, and the Decel one
    /// applies when none is.
    /// </summary>
    [SerializeField]
    private float m_TargetAccelDampening = 5.0f;

    [SerializeField]
    private float m_TargetAccelDampeningDecel = 5.0f;

    [SerializeField]
    private float m_TargetDampening = 5.0f;

    [SerializeField]
    private float m_TargetDampeningDecel = 5.0f;

    /// <summary>
    /// Fraction of m_MaxHeight the target must reach to count as lifted.
    /// </summary>
    [SerializeField]
    private float m_liftRatioRequired = 0.5f;
    
    [SerializeField]
    private SpriteRenderer m_spriteRenderer;

    [SerializeField]
    private Sprite m_spriteHandUp;

    [SerializeField]
    private Sprite m_spriteHandIdle;

    private float m_TargetPosition = 0.0f;

    private float m_TargetVelocity = 0.0f;

    private float m_TargetAccel = 0.0f;

    private float m_InitialPosition = 0.0f;

    private float m_HandPosition = 0.0f;

    private float m_HandVelocity = 0.0f;

    private HandCollision m_LastHandCollision = HandCollision.None;
        
    /// <summary>
    /// Set from the target height, not the visible hand, so it responds before the spring catches
    /// up.
    /// </summary>
    private bool m_IsLifted;

   private bool m_moveUpKeyDown;
   private bool m_moveDownKeyDown;

    public HandCollision GetHandCollision()
    {
        return m_LastHandCollision;
    }

    public bool GetIsLifted()
    {
        return m_IsLifted;
    }

    /// <summary>
    /// Lets other code nudge the target directly. It is clamped at once so the target never leaves
    /// 0..m_MaxHeight.
    /// </summary>
    public void MoveTargetPosition( float movement )
    {
        m_TargetPosition += movement;
        m_TargetPosition = Mathf.Clamp( m_TargetPosition, 0, m_MaxHeight );
   }

   public void UpdateControls()
   {
      // Latched until the end of this object's next Update.
      m_moveUpKeyDown = Input.GetKey(KeyCode.UpArrow);
      m_moveDownKeyDown = Input.GetKey(KeyCode.DownArrow);
   }
    
    private void Start()
    {
        m_InitialPosition = transform.position.y;
        m_TargetPosition = 0.0f; 
        m_HandPosition = 0.0f;
    }

    private void Update()
    {
        // The height before this frame's move, needed to detect a crossing.
        float initialPosition = m_TargetPosition;

      if( m_moveUpKeyDown )
        {
            m_TargetAccel += m_TargetAccelAccel * Time.deltaTime;
        }
      if( m_moveDownKeyDown )
      {
            m_TargetAccel -= m_TargetAccelAccel * Time.deltaTime;
        }

      float accelDampen = m_moveUpKeyDown || m_moveDownKeyDown ? m_TargetAccelDampening : m_TargetAccelDampeningDecel;

        // Acceleration decays towards zero each frame, then feeds velocity. Rates are per second
        // via deltaTime.
        m_TargetAccel -= m_TargetAccel * accelDampen * Time.deltaTime;
        m_TargetVelocity += m_TargetAccel * Time.deltaTime;

      float veloDampen = m_moveUpKeyDown || m_moveDownKeyDown ? m_TargetDampening : m_TargetDampeningDecel;
       
        // At either bound, any velocity or acceleration pushing further out is zeroed. The check
        // uses the height from the start of the frame.
        if( m_TargetPosition >= m_MaxHeight )
        {
            m_TargetVelocity = Mathf.Min( 0.0f, m_TargetVelocity );
            m_TargetAccel = Mathf.Min( 0.0f, m_TargetAccel );
        }

        if( m_TargetPosition <= 0 )
        {
            m_TargetVelocity = Mathf.Max( 0.0f, m_TargetVelocity );
            m_TargetAccel = Mathf.Max( 0.0f, m_TargetAccel );
        }

        m_TargetVelocity -= m_TargetVelocity * veloDampen * Time.deltaTime;
        m_TargetPosition += m_TargetVelocity * Time.deltaTime;

        // For example, m_MaxHeight 100 and ratio 0.5 count as lifted once the target is at 50 or
        // more.
        m_IsLifted = m_TargetPosition >= m_MaxHeight * m_liftRatioRequired;

        if( m_IsLifted )
        {
            m_spriteRenderer.sprite = m_spriteHandUp;
        }
        else
        {
            m_spriteRenderer.sprite = m_spriteHandIdle;
        }
    
        // Reset every frame, so a collision is reported only on the single frame of its crossing.
        m_LastHandCollision = HandCollision.None;

        // Thresholds 50 and 100 are fixed heights, not scaled by m_MaxHeight. Fast needs a pass
        // through 50 at a speed above m_FastVelocity. Normal needs a pass through 100 or 50 at a
        // speed above m_NormalVelocity up to m_FastVelocity. For example, target 60 to 45 at -1200
        // is Fast, and at -700 it is Normal with the defaults.
        if( initialPosition > 50 && m_TargetPosition <= 50 && Mathf.Abs( m_TargetVelocity ) > m_FastVelocity )
        {
            if( Debug.isDebugBuild )
            {
                Debug.Log( "Pat collision detected at velocity: " + m_TargetVelocity ); 
            }
            m_LastHandCollision = HandCollision.Fast;
        }
        else if( initialPosition > 100 && m_TargetPosition <= 100 && Mathf.Abs( m_TargetVelocity ) <= m_FastVelocity && Mathf.Abs( m_TargetVelocity ) > m_NormalVelocity )
        {
            if( Debug.isDebugBuild )
            {
                Debug.Log( "Pat collision detected at velocity: " + m_TargetVelocity ); 
            }
            m_LastHandCollision = HandCollision.Normal;
        }
        else if( initialPosition > 50 && m_TargetPosition <= 50 && Mathf.Abs( m_TargetVelocity ) <= m_FastVelocity && Mathf.Abs( m_TargetVelocity ) > m_NormalVelocity )
        {
            m_LastHandCollision = HandCollision.Normal;
        }

        // Clamped only after detection so the crossing test sees the unclamped move.
        m_TargetPosition = Mathf.Clamp( m_TargetPosition, 0, m_MaxHeight );

        float handOffset = m_HandPosition - m_TargetPosition;
        // Spring towards the target, with damping applied per frame. For example, hand 0, target
        // 100, velocity 0 and strength 3 give velocity 300, so with deltaTime 0.02 the hand moves
        // to 6.
        m_HandVelocity = m_SpringDamping * m_HandVelocity - m_SpringStrength * handOffset;
        m_HandPosition += m_HandVelocity * Time.deltaTime;
        // Unlike the charge hand, the offset is in world units, not a fraction of m_MaxHeight.
        transform.position = new Vector2( transform.position.x, m_InitialPosition + m_HandPosition );

      // Clearing the latched keys means input acts only in the Update that follows an
      // UpdateControls call.
      m_moveUpKeyDown = false;
      m_moveDownKeyDown = false;
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.green;
        // Editor-only marker for the target height, drawn as a sphere of radius 20.
        Gizmos.DrawSphere( new Vector3( transform.position.x, m_InitialPosition + m_TargetPosition, 20 ), 20 );
    }
}
