/*
 * Toggles a pause each time InputManager raises its Esc event. Esc_ON moves Mrak_obj to local z
 * 0.5, tints it half-transparent black and sets the time scale to 0. Esc_OFF moves it to z -0.5,
 * clears the tint and restores the time scale to 1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;	
using DorvoTec;
public class Esc : MonoBehaviour
{
    public GameObject Mrak_obj;

    public bool Esc_b;



    /// <summary>
    /// Subscribing here and unsubscribing in OnDisable keeps a disabled or destroyed object off the
    /// static event.
    /// </summary>
    void OnEnable() {
        InputManager.onEsc += OnEsc;
    }

    void OnDisable() {
        InputManager.onEsc -= OnEsc;
    }

    void OnEsc() {
        Esc_b = !Esc_b;

        if(Esc_b == true){
            Esc_ON();
        }
        else
        {
            Esc_OFF();
        }
    }




    void Esc_ON(){
        Mrak_obj.transform.localPosition = new Vector3(0f,0f,0.5f);
        Mrak_obj.GetComponent<Renderer>().material.color = new Color(0f,0f,0f, 0.5f); 
        Time.timeScale = 0f;
    }
    void Esc_OFF(){
        Mrak_obj.transform.localPosition = new Vector3(0f,0f,-0.5f);
        Mrak_obj.GetComponent<Renderer>().material.color = new Color(0f,0f,0f, 0f);    
        Time.timeScale = 1f;
    }
}
