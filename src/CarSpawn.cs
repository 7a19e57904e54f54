using UnityEngine;

public class CarSpawn : MonoBehaviour
{
    [SerializeField] GameObject car;
    [SerializeField] GameObject fakeCar;

    public void SpawnCar(GameObject talibType)
    {
        var ttf = Instantiate(car, transform.position, transform.rotation).GetComponent<SpawnTaliban>();
        ttf.Spawn(talibType);
    }


    public Transform SpawnFakeCar(GameObject talibType)
    {
        var fc = Instantiate(fakeCar, transform.position, transform.rotation);
        fc.GetComponent<SpawnTaliban>().Spawn(talibType);
        return fc.transform;
    }
}
