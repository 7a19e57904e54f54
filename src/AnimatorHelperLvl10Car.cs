/*
 * Public, parameterless hooks that stop the listed particle systems, set the global time scale to
 * 0.3 or back to 1, or send event 12, 13 or 15 to the scene's ManagerLvlBase.
 */
using DorvoTec.Scripting;
using UnityEngine;

public class AnimatorHelperLvl10Car : MonoBehaviour
{
	public ParticleSystem[] particles;

	public void StopParticles()
	{
		foreach (ParticleSystem particleSystem in particles)
		{
			particleSystem.Stop();
		}
	}

	public void SlowMotion()
	{
		// Time.timeScale is global, so everything stays slowed until NormalMotion runs.
		Time.timeScale = 0.3f;
	}

	public void NormalMotion()
	{
		Time.timeScale = 1f;
	}

	public void DetachTalib()
	{
		// Each call searches the scene anew, and it throws if no ManagerLvlBase is active.
		Object.FindObjectOfType<ManagerLvlBase>().EventAdd(12);
	}

	public void SetTalibLookAtJoe()
	{
		Object.FindObjectOfType<ManagerLvlBase>().EventAdd(13);
	}

	public void JoeRun()
	{
		Object.FindObjectOfType<ManagerLvlBase>().EventAdd(15);
	}
}
