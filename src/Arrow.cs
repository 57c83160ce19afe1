/*
 * Moves an arrow left while a round runs; touching an object tagged Player ends the round by
 * spawning particles, saving the high score, setting the game flags, counting toward ads and
 * stopping the spawner.
 */
using UnityEngine;

public class Arrow : MonoBehaviour
{

    public GameObject particles;
    public float speed = 5;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (GameManager.instance.gameStart)
        {
            // The arrow moves speed units per second, so at 5 and a 0.02 s frame it moves 0.1
            // units.
            transform.position = new Vector2(transform.position.x + (-speed * Time.deltaTime), transform.position.y); // hareket kodu
        }
    }
    void OnTriggerEnter2D(Collider2D c)
    {
        if(c.gameObject.tag == "Player")
        {
            // The particles keep the prefab's own z, so they stay at its depth, and are destroyed
            // 0.3 seconds later.
            GameObject balloonParticles = Instantiate(particles, new Vector3(c.transform.position.x, c.transform.position.y, particles.transform.position.z), Quaternion.identity);
            Destroy(c.gameObject);
            Destroy(balloonParticles, 0.3f);
            PointsManager.instance.saveHighScore();
            GameManager.instance.gameStart = false;
            GameManager.instance.gameOver = true;
            GameManager.instance.addToAds();
            ArrowSpawner.instance.stopSpawning();
        }
    }
}
