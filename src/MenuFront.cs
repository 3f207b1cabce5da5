/*
 * Loads the Game scene once Space has been held for longer than m_holdSpaceTime seconds in total.
 */
using UnityEngine;

public class MenuFront : MonoBehaviour
{
   [SerializeField]
   private float m_holdSpaceTime;

   private float m_timeHeld = 0f;
   
   void Start()
   {   
   }
   
   void Update()
   {
        if( Input.GetKey( KeyCode.Space ) )
        {
            // Time accumulates across separate presses because m_timeHeld is never reset.
            m_timeHeld += Time.deltaTime;

            if( m_timeHeld > m_holdSpaceTime )
            {
            Application.LoadLevel("Game");
            }
        }
   }
}
