/*
 * Spawns one prefab picked at random from powerUps at the spawner's pose; a null slot spawns
 * nothing.
 */
using UnityEngine;

public class PowerUpSpawner : MonoBehaviour
{
    public GameObject[] powerUps;
    private int r;

    void Start()
    {
        // The int overload excludes the max, so r lies in 0 to Length - 1.
        r = Random.Range(0, powerUps.Length);

        if (powerUps[r] == null)
        {
            return;
        }

        Instantiate(powerUps[r], transform.position, transform.rotation);
    }

}
