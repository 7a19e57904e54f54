using UnityEngine;

public class BG_Dark : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        GetComponent<Renderer>().material.color = new Color(0, 0, 0, 1);
    }

    // Update is called once per frame
    void Update()
    {
        GetComponent<Renderer>().material.color = new Color(0, 0, 0, GetComponent<Renderer>().material.color.a - Time.deltaTime * 0.5f);
        if (GetComponent<Renderer>().material.color.a < 0)
        {
            GetComponent<Renderer>().enabled = false;
            GetComponent<Renderer>().material.color = new Color(0, 0, 0, 0);
            enabled = false;
        }
    }
}
