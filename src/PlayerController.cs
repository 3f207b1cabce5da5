/*
 * Asks the hand to read this frame's input, then turns its collision into a hit result, lighting
 * the strength indicator for a smash or pat. The indicator is not serialized, so
 * SetStrengthIndicator must come before the first hit.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    public enum HitResult
    {
        None,
        Lifted,
        Pat,
        Smash
    }

    [SerializeField]
    private MonsterMoveHand m_moveHand;

    private ChargeStrengthIndicator m_strengthIndicator;

    public void SetStrengthIndicator( ChargeStrengthIndicator indicator )
    {
        m_strengthIndicator = indicator;
    }

    /// <summary>
    /// The hand latches this frame's keys. The hit it reports is the one from its last Update.
    /// </summary>
    public HitResult UpdateControls()
    {
        m_moveHand.UpdateControls();

        // A collision outranks lifting: only with neither Fast nor Normal does GetIsLifted choose
        // Lifted or None.
        switch( m_moveHand.GetHandCollision() )
        {
            case MonsterMoveHand.HandCollision.Fast:
                m_strengthIndicator.HitHard();
                return HitResult.Smash;
            case MonsterMoveHand.HandCollision.Normal:
                m_strengthIndicator.HitMedium();
                return HitResult.Pat;
        }

        return m_moveHand.GetIsLifted() ? HitResult.Lifted : HitResult.None;
    }
}
