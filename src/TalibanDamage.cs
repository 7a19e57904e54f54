/*
 * Base class for damageable enemies. Subclasses supply Damage and Helmet, and DamageHead routes
 * head hits so that, with a helmet present, the first hit only knocks the helmet off.
 */
using UnityEngine;

public abstract class TalibanDamage : MonoBehaviour {

    [SerializeField]
    private Rigidbody helmet;
	private bool isHelmetOff;

	public abstract void Damage(int damage, bool head = false);
	public abstract void Helmet();

	/// <summary>
	/// Without a helmet, head hits deal damage with head true. With one, the first call deals no
	/// damage, and later calls deal damage with head false.
	/// </summary>
	public void DamageHead(int damage) {
        if (helmet == null) {
            Damage(damage, true);
            return;
        }
		if (!isHelmetOff) {
			try {
				// The flag is set before the calls, so an exception inside the swallowing catch
				// still leaves the helmet counted as off.
				isHelmetOff = true;
				Helmet ();
				helmet.useGravity = true;
				helmet.AddForce(-125, 125, 3);
				helmet.AddTorque(100, 50, 10);
	            Destroy(helmet.gameObject, 3f);
			} catch {
			}
		} else {
			Damage (damage);
		}
	}
}
