/*
 * Shows one randomly chosen line of text on every listed TextMesh and plays that line's sound if
 * it has one. The object destroys itself once m_destroyAfterTime seconds have passed.
 */
using UnityEngine;
using System;

public class EffectText : MonoBehaviour
{
   [Serializable]
   class EffectString
   {
      [Multiline]
      public string m_text;
      public AudioCue m_sound;
   }
   [SerializeField]
   EffectString[] m_textLines;

   [SerializeField]
   TextMesh[] m_textMeshes;

   float m_timer;
   [SerializeField]
   float m_destroyAfterTime = 1f;

   void Start()
   {
      EffectString effectString = m_textLines[UnityEngine.Random.Range(0, m_textLines.Length)];

      foreach( TextMesh textMesh in m_textMeshes )
      {
         textMesh.text = effectString.m_text;
      }

      if( effectString.m_sound != null )
      {
         effectString.m_sound.Play();
      }
   }

   void Update()
   {
      m_timer += Time.deltaTime;

      // The comparison is strict, so the object survives the frame where the timer exactly equals
      // the limit.
      if( m_timer > m_destroyAfterTime )
      {
         Destroy( gameObject );
      }
   }
}
