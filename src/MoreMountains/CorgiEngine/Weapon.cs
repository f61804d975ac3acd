using UnityEngine;

namespace MoreMountains.CorgiEngine
{
    /// <summary>
    /// The hero's gun: how often it fires, where bullets leave it and which bullet it fires.
    /// </summary>
    public class Weapon : MonoBehaviour
    {
        // Seconds between two shots.
        public float FireRate = 0.25f;
        public Transform ProjectileFireLocation;
        // A Projectile on the bullet prefab, spawned from the "Item" pool.
        public Projectile Projectile;
        public AudioClip GunShootFx;
    }
}
