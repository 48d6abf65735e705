/*
 * Damages the pl_Health singleton on every physics step that a layer-11 collider stays inside this
 * trigger while health is above zero, then optionally destroys or disables itself.
 */
using UnityEngine;

public class DamageTrigger : MonoBehaviour
{
	public bool destroyAfterDamage;
	public bool disableAfterDamage;
	public bool damageDuringShieldAbility;
	public int damageValue = 1;

	private void OnTriggerStay2D(Collider2D collision)
	{
		// Without the shield flag, damage is skipped while the magic circle is in ironFeet; with
		// the flag set, the second branch damages whatever that state is.
		if (collision.gameObject.layer == 11 && pl_MagicCircle.instance.specialMagicState != pl_MagicCircle.SpecialMagicStates.ironFeet && pl_Health.instance.healthValue > 0 && !damageDuringShieldAbility)
		{
			pl_Health.instance.TakeDamage(damageValue);
		
			if (destroyAfterDamage)
				Destroy(gameObject);

			if (disableAfterDamage)
				gameObject.SetActive(false);
		}
		else if (collision.gameObject.layer == 11 && pl_Health.instance.healthValue > 0 && damageDuringShieldAbility)
        {
            pl_Health.instance.TakeDamage(damageValue);

            if (destroyAfterDamage)
                Destroy(gameObject);

            if (disableAfterDamage)
                gameObject.SetActive(false);
        }
	}

	/// <summary>
	/// With destroyAfterDamage set, the object also destroys itself 0.2 seconds after Start, even
	/// if nothing touched it.
	/// </summary>
	private void Start()
	{
		if (destroyAfterDamage)
			Destroy(gameObject, 0.2f);
	}
}
