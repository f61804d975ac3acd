using UnityEngine;
using PathologicalGames;

namespace MoreMountains.CorgiEngine
{
    /// <summary>
    /// A bullet: flies straight once initialized, hurts the first damageable thing it touches
    /// other than its owner, then goes back to its pool. It also goes back after LifeTime seconds.
    /// </summary>
    public class Projectile : MonoBehaviour
    {
        public float Speed = 15f;
        public int Damage = 1;
        public float LifeTime = 2f;

        // Per shot state; private so pooled copies never share it.
        private GameObject _owner;
        private Vector2 _direction;
        private Vector2 _ownerSpeed;
        private float _lifeTimer;
        private bool _isFlying;

        public virtual void Initialize(GameObject owner, Vector2 direction, Vector2 ownerSpeed)
        {
            _owner = owner;
            _direction = direction;
            _ownerSpeed = ownerSpeed;
            _lifeTimer = 0f;
            _isFlying = true;
        }

        protected virtual void Update()
        {
            if (!_isFlying)
            {
                return;
            }
            transform.position += (Vector3)((_direction * Speed + _ownerSpeed) * Time.deltaTime);
            _lifeTimer += Time.deltaTime;
            if (_lifeTimer >= LifeTime)
            {
                Despawn();
            }
        }

        /// <summary>
        /// The projectile itself is the instigator, so targets can tell a bullet by its tag.
        /// </summary>
        protected virtual void OnTriggerEnter2D(Collider2D collider)
        {
            if (!_isFlying || collider.gameObject == _owner)
            {
                return;
            }
            CanTakeDamage target = collider.GetComponent(typeof(CanTakeDamage)) as CanTakeDamage;
            if (target == null)
            {
                return;
            }
            target.TakeDamage(Damage, Vector2.zero, gameObject);
            Despawn();
        }

        void Despawn()
        {
            _isFlying = false;
            _owner = null;
            PoolObject pool = GetComponent<PoolObject>();
            if (pool != null)
            {
                pool._OnDisable();
            }
            else if (PoolManager.Pools["Item"].IsSpawned(transform))
            {
                PoolManager.Pools["Item"].Despawn(transform);
            }
            else
            {
                Destroy(gameObject);
            }
        }
    }
}
