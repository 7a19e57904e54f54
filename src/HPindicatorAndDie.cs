/*
 * Tracks two health pools, the player's and the vehicle's, shows each as the fill amount of a UI
 * image, and reacts to hits with sound, blood effects and animation. Damage goes to the vehicle
 * pool when the caller asks for it or when SetHide has set the in-vehicle flag; otherwise it goes
 * to the player pool. A coroutine started in Start refills player health every frame. Once either
 * pool reaches zero, IsDead returns true and further Damage calls are ignored.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class HPindicatorAndDie : MonoBehaviour
{
	[SerializeField]
	private Image hpImg;

	[SerializeField]
	private Image hpImgHummer;

	[SerializeField]
	private Image hpImgIcon;

	[SerializeField]
	private Animator damageBloodAnimator;

	[SerializeField]
	private AnimSolider animSolider;

	[SerializeField]
	private GameObject[] bloods;

	[SerializeField]
	[Space(10f)]
	private float speedRecovery;

	[SerializeField]
	[Range(1f, 300f)]
	private int maxHpPlayer;

	[SerializeField]
	[Range(1f, 1000f)]
	private int maxHpHammer;

	[SerializeField]
	private ParticleSystem carDamageParticles;

	[SerializeField]
	private AudioClip playerDamage;

	[SerializeField]
	private AudioClip carDead;

	[SerializeField]
	private AudioClip[] carDamage;

	private float hp;

	private float hpHammer;

	private bool inHammer;

	private Color hideColor = new Color(0f, 1f, 0f, 0.3f);

	private Coroutine indicator;

	private Coroutine indicatorRecovery;

	private AudioSource aSource;

	private void Start()
	{
		Time.timeScale = 1f;
		hp = maxHpPlayer;
		hpHammer = maxHpHammer;
		aSource = base.gameObject.AddComponent<AudioSource>();
		StartCoroutine(IErecoveryIndicator());
	}

	public bool IsDead()
	{
		// Exact float comparison works here because Damage clamps each pool to exactly 0f at the
		// bottom.
		return hp == 0f || hpHammer == 0f;
	}

	public void Damage(int damagePower, bool toHammer = false)
	{
		if (IsDead())
		{
			return;
		}
		// While the player is in the vehicle, every hit lands on the vehicle, even when toHammer
		// is false.
		if (toHammer || inHammer)
		{
			aSource.PlayOneShot(carDamage[Random.Range(0, carDamage.Length)]);
			// Example: with 100 vehicle health left out of 500, a 30-point hit leaves 70, so the
			// fill is 0.14 and the damage particles start below the 0.2 threshold.
			hpHammer = Mathf.Clamp(hpHammer - damagePower, 0f, maxHpHammer);
			hpImgHummer.fillAmount = hpHammer / maxHpHammer;
			if (hpImgHummer.fillAmount < 0.2f)
			{
				carDamageParticles.Play();
			}
			if (hpHammer == 0f)
			{
				animSolider.SetDead(true);
				animSolider.CarDead(false);
				aSource.PlayOneShot(carDead);
			}
		}
		else
		{
			aSource.PlayOneShot(playerDamage);
			GameObject blood = Object.Instantiate(bloods[Random.Range(0, bloods.Length)]);
			blood.transform.SetParent(animSolider.transform);
			blood.transform.localPosition = new Vector3(0.03f, 0.2f, 0f);
			blood.transform.localRotation = Quaternion.Euler(0f, Random.Range(180, 360), 0f);
			blood.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
			Object.Destroy(blood, 2f);
			damageBloodAnimator.SetTrigger("Damage");
			// Player damage is scaled by 1.5, so a 10-point hit removes 15 health.
			hp = Mathf.Clamp(hp - damagePower * 1.5f, 0f, maxHpPlayer);
			hpImg.fillAmount = hp / maxHpPlayer;
			if (hp == 0f)
			{
				animSolider.SetDead(true);
				// Stopping the recovery coroutine keeps hp at zero. Without this, recovery would
				// lift hp off zero and IsDead would become false again.
				StopAllCoroutines();
				return;
			}
			animSolider.Damage();
		}
	}

	public void SetHide(bool hide)
	{
		inHammer = hide;
		hpImg.CrossFadeAlpha((!hide) ? 1f : 0.3f, 0.3f, ignoreTimeScale: true);
		hpImgIcon.CrossFadeColor((!hide) ? Color.white : hideColor, 0.3f, ignoreTimeScale: true, useAlpha: true);
		hpImg.transform.localScale = ((!hide) ? Vector3.one : new Vector3(0.9f, 0.9f));
		hpImgHummer.transform.localScale = ((!hide) ? Vector3.one : new Vector3(1.1f, 1.1f));
		// Both fills are refreshed here so the bars match the current values after they are
		// rescaled.
		hpImg.fillAmount = hp / maxHpPlayer;
		hpImgHummer.fillAmount = hpHammer / maxHpHammer;
	}

	private IEnumerator IErecoveryIndicator()
	{
		while (true)
		{
			// The step is applied once per frame and is not scaled by deltaTime. Inside the
			// vehicle it is seven times speedRecovery, compared with 0.9 times outside.
			float recoveryStep = ((!inHammer) ? (speedRecovery * 0.9f) : (speedRecovery * 7f));
			hp = Mathf.Clamp(hp + recoveryStep, 0f, maxHpPlayer);
			hpImg.fillAmount = hp / maxHpPlayer;
			yield return new WaitForEndOfFrame();
		}
	}
}
