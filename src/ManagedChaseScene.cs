/*
 * Base class for chase-scene managers. It holds the player damage coefficient, a scream playlist
 * and a kill counter shared by subclasses, and declares the scene hooks each subclass must
 * implement.
 */
using System.Collections;
using UnityEngine;

public abstract class ManagedChaseScene : MonoBehaviour
{
	[SerializeField]
	[Range(1f, 3f)]
	private float playerDamageCoefficient;

	[SerializeField]
	private AudioClip[] screams;

	/// <summary>
	/// Starts at -1 so the first TalibScream call plays index 0.
	/// </summary>
	private int screamCounter = -1;

	protected int killedUnneccessary;

	public float GetPlayerDamageCoefficient()
	{
		return playerDamageCoefficient;
	}

	/// <summary>
	/// Plays the screams in order and wraps back to the first one after the last. It needs an
	/// AudioSource on the same GameObject.
	/// </summary>
	public void TalibScream()
	{
		if (screamCounter < screams.Length - 1)
		{
			screamCounter++;
		}
		else
		{
			screamCounter = 0;
		}
		GetComponent<AudioSource>().PlayOneShot(screams[screamCounter], 0.4f);
	}

	public void KillTalib()
	{
		killedUnneccessary++;
	}

	public abstract void SetPlayerDeadWithCar(bool carIsDead);

	public abstract void CountBullet(int bullet);

	public abstract void DeadCar();

	public abstract void SpawnCar();

	public abstract void DeadTaliban();

	public abstract void DriverHelp(bool on);

	public abstract void RecoveryDriverTimer();

	public abstract void RecoveryWaiting();

	public abstract IEnumerator EndScene2();

	public abstract IEnumerator ReloadScene();
}
