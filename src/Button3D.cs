/*
 * Base for clickable 3D buttons: Unity's Start and Update hand off to the virtual StartButton and
 * UpdateButton hooks. Covered and NotCovered flip the covered flag, which subclasses can read
 * together with the three materials.
 */
using UnityEngine;
using UnityEngine.UI;

public class Button3D : MonoBehaviour {

    public Material notCoveredMat;
    public Material clickedMat;
    public Material coveredMat;



   public Renderer my_Renderer;
   protected bool Th_b;
   protected bool Lost_Th_b;
   protected int  Lost_Th_kol;


    protected bool covered;

    private void Start() {
        // StartButton runs before my_Renderer is looked up, so an override cannot use the renderer
        // from inside StartButton.
        StartButton();
        my_Renderer = GetComponentInChildren<Renderer>();
    }

    private void Update() {
        UpdateButton();
    }

    public virtual void StartButton() {
        // Start function for our child class
    }

    public virtual void UpdateButton() {
        // Update function for our child class
    }

    public virtual void Covered() {
        covered = true;
    }

    public virtual void NotCovered() {
        covered = false;
    }

    public virtual void Clicked() {
        
    }

   public virtual void Dw(){}
   public virtual void Th(){}




}
