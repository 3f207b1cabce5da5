/*
 * Shifts an object by the camera's movement since start, scaled by m_parralaxMultiplier, while
 * keeping any movement applied to it by other code.
 */
using UnityEngine;

public class Parallax : MonoBehaviour
{
  Transform m_transform;
  Vector2 m_offsetPos = Vector2.zero;
  Vector2 m_cachedPos = Vector2.zero; 
  
  Vector2 m_originalCameraPos = Vector2.zero;

  [SerializeField]
  private float m_parralaxMultiplier;

  void Start()
  {
    m_transform = transform;
    m_originalCameraPos = Camera.main.transform.position;
    Update();
  }

  void Update()
  {
    // Adds whatever moved the object since this script last placed it. The zero start adopts the
    // initial position as the offset.
    m_offsetPos += (Vector2)m_transform.position - m_cachedPos;

    // For example, multiplier 0.5 and a camera moved 10 right place the object 5 right of its
    // offset.
    m_cachedPos = m_offsetPos + ((Vector2)Camera.main.transform.position - m_originalCameraPos) * m_parralaxMultiplier;
    
    m_transform.position = m_cachedPos.WithZ( m_transform.position.z );
    }
}
