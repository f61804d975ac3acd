/*
 * A shield pickup: when the player touches it, it plays its sound, gives the character a shield
 * through EatItemShield and returns itself to its pool.
 */
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;
using UnityEngine;

public class ShieldItem : MonoBehaviour {
    public AudioClip SoundBonusSfx;
    private PoolObject pool;

    // Use this for initialization
    private void Awake()
    {
        // Needs a PoolObject on the same GameObject for the despawn in the trigger handler.
        pool = GetComponent<PoolObject>();
    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag.Equals(Tags.Player))
        {
            PersistentSingleton<SoundManager2>.Instance.PlaySound(SoundBonusSfx, gameObject.transform.position);
            other.GetComponent<MainCharacter>().EatItemShield();
            pool._OnDisable();
        }
    }
}
