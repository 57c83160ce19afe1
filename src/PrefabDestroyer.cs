/*
 * Destroys anything entering its trigger and gives one point per arrow.
 */
using UnityEngine;

public class PrefabDestroyer : MonoBehaviour
{
    void OnTriggerEnter2D(Collider2D c)
    {
        if(c.gameObject.tag == "Arrow")
        {
            PointsManager.instance.addPoint(1);
        }
        Destroy(c.gameObject);
    }
}
