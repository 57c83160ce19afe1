/*
 * Spawns arrows and power-ups at random heights around the spawner on a repeating timer, which
 * startSpawning begins and stopSpawning cancels; GameManager reads arrowsSpawned to shorten
 * spawnDelay.
 */
using UnityEngine;

public class ArrowSpawner : MonoBehaviour
{
    /// <summary>
    /// This is set in Start only while it is still null.
    /// </summary>
    public static ArrowSpawner instance;
    public GameObject arrow;
    public GameObject[] powerUps;

    public float spawnDelay = 2;
    public float maxDistance = 4.5f;



    // Start is called before the first frame update
    void Start()
    {

        if (instance == null)
        {
            instance = this;
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void startSpawning()
    {
        // spawnDelay is read only here, so a new delay takes effect only after a stop and a
        // restart.
        InvokeRepeating("spawnArrow", .1f, spawnDelay);
}
    public void stopSpawning()
    {
        CancelInvoke("spawnArrow");
}
    void spawnArrow()
    {
        float yDistance = Random.Range(-maxDistance, maxDistance);
        // Range(0, 5) gives 0 to 4, so an arrow spawns with chance 4/5, with a power-up at a fresh
        // height alongside it 3/5 of those times; otherwise only a power-up spawns.
        if (Random.Range(0, 5) < 4)
        {
            Instantiate(arrow, new Vector2(transform.position.x, transform.position.y + yDistance), Quaternion.identity);
            GameManager.instance.arrowsSpawned++;
            yDistance = Random.Range(-maxDistance, maxDistance);
            if (Random.Range(0, 5) < 3)
            {
                Instantiate(powerUps[Random.Range(0, powerUps.Length)], new Vector2(transform.position.x, transform.position.y + yDistance), Quaternion.identity);
            }
        }
        else
        {
            Instantiate(powerUps[Random.Range(0, powerUps.Length)], new Vector2(transform.position.x, transform.position.y + yDistance), Quaternion.identity);

        }
    }
}
