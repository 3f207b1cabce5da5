/*
 * Activates one screen at a time and writes the frustration fill, pat count, game-over text and
 * polaroid images into the elements it is given.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI : MonoBehaviour
{
    public enum ScreenId
    {
        Title,
        Main,
        GameOver
    }

    [SerializeField]
    [Tooltip( "One screen for each ScreenId, in its order" )]
    private GameObject[] m_screens;

    [SerializeField]
    private ChargeStrengthIndicator m_strengthIndicator;

    [SerializeField]
    private Image m_frustration;

    [SerializeField]
    private Text m_score;

    [SerializeField]
    private Text m_gameOverText;

    [SerializeField]
    private Image[] m_polaroids;

    public void ShowScreen( ScreenId id )
    {
        for( int i = 0; i < m_screens.Length; i++ )
        {
            // Screens match ScreenId by index, so Title activates m_screens[0] and hides the rest;
            // an id past the end hides every screen.
            m_screens[ i ].SetActive( i == (int)id );
        }
    }

    public ChargeStrengthIndicator GetStrengthIndicator()
    {
        return m_strengthIndicator;
    }

    public void SetFrustration( int percent )
    {
        // 50 gives a fill of 0.5.
        m_frustration.fillAmount = percent / 100.0f;
    }

    public void SetScore( int pats )
    {
        m_score.text = pats.ToString();
    }

    public void SetGameOverText( string text )
    {
        m_gameOverText.text = text;
    }

    /// <summary>
    /// The images left over are hidden.
    /// </summary>
    public void SetPolaroidSprites( List< Sprite > sprites )
    {
        for( int i = 0; i < m_polaroids.Length; i++ )
        {
            // With two sprites, images 0 and 1 show them and image 2 is disabled with its sprite
            // cleared; sprites beyond the image count go unshown.
            m_polaroids[ i ].enabled = i < sprites.Count;
            m_polaroids[ i ].sprite = i < sprites.Count ? sprites[ i ] : null;
        }
    }
}
