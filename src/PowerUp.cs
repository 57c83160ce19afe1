/*
 * Moves a pickup left while a round runs; when the Player touches it, it plays its clip through
 * the shared tagged audio source, adds Power to the score and destroys itself.
 */
using UnityEngine;

public class PowerUp : MonoBehaviour
{

    public short Power;
    public AudioClip sound;
    AudioSource audioPlayer;
    public float speed = 5;

    // Start is called before the first frame update
    void Start()
    {

        // Each instance looks this up in Start, so the scene needs an AudioSource on an object
        // tagged SoundPowerUp.
        audioPlayer = GameObject.FindGameObjectWithTag("SoundPowerUp").GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        if (GameManager.instance.gameStart)
        {
            transform.position = new Vector2(transform.position.x + (-speed * Time.deltaTime), transform.position.y); // hareket kodu
        }
    }
    void OnTriggerEnter2D(Collider2D c)
    {
        if (c.gameObject.tag == "Player")
        {
            audioPlayer.clip = sound;
            audioPlayer.Play();
            PointsManager.instance.addPoint(Power);
            Destroy(transform.gameObject);
        }
    }

}
