/*
 * Starts each scene under an opaque black overlay and fades it out. Once End_b is set, it fades
 * the overlay back in and loads _next_level. Both fades change alpha by 1 per second of scaled
 * time, so they halt while the pause holds the time scale at 0.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Mrak : MonoBehaviour {

    public string _next_level;

    public GameObject Mrak_obj;

    public bool End_b;

    
    void Start () {
        Mrak_obj.transform.localPosition = new Vector3(0f,0f,0.5f);
        Mrak_obj.GetComponent<Renderer>().material.color = new Color(0f,0f,0f, 1f);
    }
	
	void Update () {

        if(End_b == true){
            if(_next_level == "Village"){
                PlayerPrefs.SetFloat("LoadLevel", 6.1f);
            }

            Mrak_obj.transform.localPosition = new Vector3(0f,0f,0.5f);
            Mrak_obj.GetComponent<Renderer>().material.color += new Color (0f, 0f, 0f, Time.deltaTime / 1f); 
            // At 60 fps each frame adds about 0.017 to alpha, so alpha passes 1 after roughly one
            // second and the scene loads.
            if(Mrak_obj.GetComponent<Renderer>().material.color.a > 1){
                SceneManager.LoadScene(_next_level);
            }
        }
        else
        {
            Mrak_obj.GetComponent<Renderer>().material.color += new Color (0f, 0f, 0f, -Time.deltaTime / 1f); 
            if(Mrak_obj.GetComponent<Renderer>().material.color.a < 0){
                Mrak_obj.transform.localPosition = new Vector3(0f,0f,-0.5f);
                Mrak_obj.GetComponent<Renderer>().material.color = new Color(0f,0f,0f, 0f);
            }
        }


	}
}
