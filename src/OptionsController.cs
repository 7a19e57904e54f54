/*
 * Keeps a subtitles toggle in step with CoreManager. It reads the stored setting at the end of the
 * first frame and writes the toggle's own state back whenever SubsChanged runs.
 */
using System.Collections;
using System.Collections.Generic;
using DorvoTec;
using UnityEngine;
using UnityEngine.UI;

public class OptionsController : MonoBehaviour {
    
    [SerializeField] private Toggle subsToggle;

	void Start () {
        StartCoroutine(PostInit());
    }

    private IEnumerator PostInit()
    {
        yield return new WaitForEndOfFrame();
        subsToggle.isOn = CoreManager.GetSubsOn();
    }
    
    public void SubsChanged(bool on)
    {
        CoreManager.SetSubsOn(subsToggle.isOn);
    }

    

}
