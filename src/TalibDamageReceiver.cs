/*
 * Forwards damage to a TalibanDamage component on another object and makes helmet loss do nothing.
 */
using UnityEngine;

public class TalibDamageReceiver : TalibanDamage {
    [SerializeField]
    private GameObject talibanDamage;
	public override void Helmet() {
	}

	public override void Damage(int damage, bool head) {
        talibanDamage.GetComponent<TalibanDamage>().Damage(damage, head);
	}
}
