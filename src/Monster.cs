using System.Collections;
using UnityEngine;

public class Monster : MonoBehaviour
{
    [SerializeField]
    private Sprite m_headSpriteIdle;

    [SerializeField]
    private Sprite m_headSpriteIdleUp;

    [SerializeField]
    private Sprite m_headSpritePat;

    [SerializeField]
    private Sprite m_headSpriteSmash;

    [SerializeField]
    private SpriteRenderer m_head;

    private MonsterMoveHand m_monsterMoveHand;

    [SerializeField]
    [Tooltip( "Time after setting head frame to smash/pat before it goes back to idle" )]
    private float m_headActionFrameTime = 0.5F;
    
    public void Pat()
    {
        StartCoroutine( CoroutinePat() );
    }
      
    public void Smash()
    {
        StartCoroutine( CoroutineSmash() );
    }
    
    void Start()
    {
        
    }

    /// <summary>
    /// The head switches between its plain and raised idle frames with the hand, and only from those,
    /// so pat and smash frames are never overwritten.
    /// </summary>
    void Update()
    {
        // find the move hand if it hasn't been found.
        if( m_monsterMoveHand == null )
        {
            // The search repeats every frame until a MonsterMoveHand exists.
            m_monsterMoveHand = FindObjectOfType<MonsterMoveHand>();
        }

        // set the head sprite based on the movement of the move hand rather than having active scripting
        if( m_monsterMoveHand != null && ( m_head.sprite == m_headSpriteIdle || m_head.sprite == m_headSpriteIdleUp ) )
        {
            m_head.sprite = m_monsterMoveHand.GetIsLifted() ? m_headSpriteIdleUp : m_headSpriteIdle;
        }
    }

    /// <summary>
    /// The frame is held for m_headActionFrameTime. An earlier coroutine still running will set
    /// idle early. The head goes back to plain idle, and Update raises it again next frame if the
    /// hand is still lifted.
    /// </summary>
    private IEnumerator CoroutinePat()
    {
        m_head.sprite = m_headSpritePat;

        yield return new WaitForSeconds( m_headActionFrameTime );
       
        m_head.sprite = m_headSpriteIdle;
    }

    private IEnumerator CoroutineSmash()
    {
        m_head.sprite = m_headSpriteSmash; 

        yield return new WaitForSeconds( m_headActionFrameTime );
       
        m_head.sprite = m_headSpriteIdle;
    }
}
