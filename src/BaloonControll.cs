/*
 * Keeps the player at x = -1.6 and, while a round is running, sets light gravity and, on each
 * mouse press, plays a clip and pushes the body up by force.
 */
using UnityEngine;

public class BaloonControll : MonoBehaviour
{
    public AudioSource audioPlayer;
    public AudioClip audioClip;
    public float force = 20;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // The x position is reset every frame, so forces only change its height.
        transform.position = new Vector3(-1.6f, transform.position.y);
        if (GameManager.instance.gameStart && GameManager.instance.gameOver == false)
        { 
            transform.GetComponent<Rigidbody2D>().gravityScale = 0.4f;
            if (Input.GetMouseButtonDown(0))
            {
                audioPlayer.clip = audioClip;
                audioPlayer.Play();
                transform.GetComponent<Rigidbody2D>().AddForce(transform.up * force);
            }
        }
    }
}
