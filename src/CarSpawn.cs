/*
 * Spawns a car or fake-car prefab at this object's position and rotation and hands talibType to
 * its SpawnTaliban component; only the fake-car variant returns the spawned transform.
 */
using UnityEngine;

public class CarSpawn : MonoBehaviour
{
    [SerializeField] GameObject car;
    [SerializeField] GameObject fakeCar;

    public void SpawnCar(GameObject talibType)
    {
        var spawnTaliban = Instantiate(car, transform.position, transform.rotation).GetComponent<SpawnTaliban>();
        spawnTaliban.Spawn(talibType);
    }


    public Transform SpawnFakeCar(GameObject talibType)
    {
        var fc = Instantiate(fakeCar, transform.position, transform.rotation);
        fc.GetComponent<SpawnTaliban>().Spawn(talibType);
        return fc.transform;
    }
}
