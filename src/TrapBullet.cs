/*
 * Repeatedly launches pooled bullets upward from this position, every 2.5 to 3 seconds.
 */
using DG.Tweening;
using UnityEngine;

public class TrapBullet : MonoBehaviour
{
    public Transform Bullet;
    Transform Cache;

    public float ForceMin = 550f, ForceMax = 600f;

    // Use this for initialization
    void Start()
    {
        Creat();
    }

    void Creat()
    {
        Cache = PathologicalGames.PoolManager.Pools["Enemy"].Spawn(Bullet, transform.position, Quaternion.identity);
        // A reused pool instance may still carry its old velocity, so it is zeroed before a fresh
        // upward force of 550 to 600 is applied.
        Cache.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        Cache.GetComponent<Rigidbody2D>().AddForce(new Vector2(0, Random.Range(ForceMin, ForceMax)));

        // Reschedules itself, which keeps the loop running.
        Invoke("Creat", Random.Range(2.5f, 3f));
    }
}
