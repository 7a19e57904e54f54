/*
 * ActionF(x) increments counter x, shows the new count in text x when assigned, and plays
 * audioClip x. The arrays share indices, and an x outside any of them throws.
 */
using UnityEngine;
using UnityEngine.UI;

public class Shagi : MonoBehaviour {

	public AudioSource audioSourse;
	public AudioClip[] audioClip;
	public Text[] text;
	public int[] integer;
	public GameObject GmO;

	public void ActionF(int x){
		integer [x]++;
		if (text[x] != null) {
			text[x].text = integer [x].ToString ();
		}
		audioSourse.clip = audioClip [x];
		audioSourse.Play ();
		print ("clip "+x);
	}

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown (KeyCode.H)) {
		}
	}
}
