/*
 * Each frame, copies the owner TextMesh's text to the other one while both are assigned.
 */
using UnityEngine;

public class OverlayText : MonoBehaviour
{
   [SerializeField]
   private TextMesh m_ownerText;
   [SerializeField]
   private TextMesh m_otherText;

   void Update()
   {
        if( m_ownerText != null && m_otherText != null )
        {
        m_otherText.text = m_ownerText.text;
        }
   }
}
