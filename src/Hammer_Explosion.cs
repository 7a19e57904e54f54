/*
 * Spawns explosion prefabs at fixed offsets from this object and passes scene reloads to the
 * ManagedChaseScene found on Canvas_5475269.
 */
using UnityEngine;

public class Hammer_Explosion : MonoBehaviour
{
    [SerializeField] private GameObject explosion;
    [SerializeField] private GameObject hood_explosion;
    ManagedChaseScene managedChaseScene;
    // Start is called before the first frame update
    void Start()
    {
        managedChaseScene = GameObject.Find("Canvas_5475269").GetComponent<ManagedChaseScene>();
    }

    public void ReloadScene()
    {
        // The coroutine runs on this component, so disabling or destroying this object stops the
        // reload.
        StartCoroutine(managedChaseScene.ReloadScene());
    }

    public void StartExplosion()
    {
        print("start explosion");
        GameObject gm = Instantiate(explosion);
        // Parenting first makes the offset relative to this object. Unparenting then leaves the
        // effect at that world spot, so it stays put when this object moves.
        gm.transform.SetParent(transform);
        gm.transform.localPosition = new Vector3(40.4f, 52f, -48.2f);
        gm.transform.SetParent(null);        
    }

    public void StartExplosionTwoScene()
    {
        print("start explosion");
        GameObject gm = Instantiate(explosion);
        gm.transform.SetParent(transform);
        // Unlike StartExplosion, the z offset is positive (48.2) and the effect sits 2 units
        // higher.
        gm.transform.localPosition = new Vector3(40.4f, 54f, 48.2f);
        gm.transform.SetParent(null);        
    }

    public void HoodExplosion()
    {
        print("start hood explosion");
        GameObject gm = Instantiate(hood_explosion);
        gm.transform.SetParent(transform);
        gm.transform.localPosition = new Vector3(-81.1f, 51.7f, -2.3f);
        gm.transform.SetParent(null);
    }
}
