/*
 * A vertical charge bar split into soft, medium and hard zones stacked from bottom to top, with a
 * marker image placed along its height. SetZoneDisplay sizes the zones from relative weights, and
 * SetIndicatorPosition places the marker by a fraction from 0 to 1. The Hit methods replay a flash
 * animation on one zone.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChargeStrengthIndicator : MonoBehaviour
{
    [SerializeField]
    RectTransform m_SoftStrengthArea;

    [SerializeField]
    RectTransform m_MediumStrengthArea;

    [SerializeField]
    RectTransform m_HardStrengthArea;

    [SerializeField]
    Image m_Indicator;

    public void Show()
    {
        gameObject.SetActive( true );
    }
    
    public void Hide()
    {
        gameObject.SetActive( false );
    }

    /// <summary>
    /// The weights are normalised. Medium's lower edge sits above soft's share, and hard's sits
    /// above soft plus medium. For example, soft 1, medium 1, hard 2 and height 100 give m 0.25 and
    /// h 0.5, so medium starts 25 up and hard starts 50 up.
    /// </summary>
    public void SetZoneDisplay( float soft, float medium, float hard )
    {
        float total = soft + medium + hard;

        float m = medium / total;
        float h = hard / total;

        RectTransform parent = transform as RectTransform;
        
        m_MediumStrengthArea.offsetMin = new Vector2( 0, parent.rect.height - parent.rect.height * (m + h) );
        m_HardStrengthArea.offsetMin = new Vector2( 0, parent.rect.height - parent.rect.height * h );
    }

    public void SetIndicatorPosition( float position )
    {
        RectTransform parent = transform as RectTransform;

        // Maps 0 to half the height below the parent's origin and 1 to half above it. For example,
        // height 200 and position 0.75 give y 50.
        m_Indicator.rectTransform.localPosition = new Vector2( 0, parent.rect.height * position - parent.rect.height * 0.5f );
    }

    public void HitSoft()
    {
        // A normalized time of 0 restarts the state, so a repeated hit replays the animation from
        // its first frame.
        m_SoftStrengthArea.GetComponent<Animator>().Play( "HitSoft", -1, 0.0f );
    }

    public void HitMedium()
    {
        m_MediumStrengthArea.GetComponent<Animator>().Play( "HitMedium", -1, 0.0f );
    }

    public void HitHard()
    {
        m_HardStrengthArea.GetComponent<Animator>().Play( "HitHard", -1, 0.0f );
    }

    /// <summary>
    /// Start runs once, on the first frame the object is active, and hides the bar until Show is
    /// called.
    /// </summary>
    void Start()
    {
        gameObject.SetActive( false );
    }
}
