using UnityEngine;

/// <summary>
/// One orb of the AttackAbility ring. AttackAbility.SetOrbAmount marks the orbs the current orb
/// count unlocks as activated; the orb's hits are dealt by its PlayerHitbox ("AttackOrbs").
/// </summary>
public class AttackAbilityOrb : MonoBehaviour
{
    public bool activated;
}
