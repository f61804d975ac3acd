/*
 * Tracks an enemy's hit points and runs its hurt and death sequence. OnEnable resets health from
 * GameData.GetHealthEnemy() and clears the quest assignment, so a pooled enemy starts each use
 * fresh, and Start then sets tutorial enemies to 10. TakeDamage hands knockback to EnemyAINew,
 * flashes the skeleton red and, at zero health, waits 1.2 seconds before DestroyObject spawns
 * effects and coins, reports to the fight quest if flagged, and pools or destroys the object.
 * Update feeds current health to the Animator's "HP" parameter each frame.
 */
using UnityEngine;
using System.Collections;
using MoreMountains.Tools;

namespace MoreMountains.CorgiEngine
{
	/// <summary>
	/// Add this component to an object and it'll get health properties
	/// </summary>
	public class Health : MonoBehaviour, CanTakeDamage
    {
        public bool IsEnemyToturial;
        private PoolObject pool;

        protected Spine.Unity.SkeletonAnimator _SkeletonAnimator;

        public bool IsFightingQuest;

        [HideInInspector]
        public int IdEnemy;

        [HideInInspector]
        public int IdPosition;

        public int InitialHealth;
        public int CurrentHealth;

        public int MaxCoinBonus;
        public GameObject HurtEffect;
        public GameObject DestroyEffect;

        protected CorgiController _CorgiController;
        protected EnemyAINew AI;

        protected GameObject TakeDame;
        protected Vector2 _lastPosition;
        protected Vector2 _velocity;

        private Animator _Animator;

        /// <summary>
        /// Caches sibling components; Awake runs before OnEnable and Start, so they are ready
        /// before health is set.
        /// </summary>
        private void Awake()
        {
            _CorgiController = GetComponent<CorgiController>();
            _SkeletonAnimator = GetComponent<Spine.Unity.SkeletonAnimator>();

            _Animator = GetComponent<Animator>();
            AI = GetComponent<EnemyAINew>();

            pool = GetComponent<PoolObject>();
        }

        protected void Start()
        {
            if (IsEnemyToturial == false)
            {
                CurrentHealth = InitialHealth = GameData.GetHealthEnemy();
            }
            else
            {
                // Only CurrentHealth changes here; InitialHealth keeps the value OnEnable already
                // assigned.
                CurrentHealth = 10;
            }
        }

        protected void Update()
        {
            // Displacement since last frame over frame time, e.g. 0.5 units in a 0.02 s frame
            // gives 25 units per second.
            _velocity = ((Vector2)transform.position - _lastPosition) / Time.deltaTime;
            _lastPosition = transform.position;

            _Animator.SetInteger("HP", CurrentHealth);
        }

        protected void OnEnable()
        {
            // Death moves the object to layer 0, so this restores layer 12 when a pooled enemy is
            // reused.
            gameObject.layer = 12;

            CurrentHealth = InitialHealth = GameData.GetHealthEnemy();
            // Clearing these means a reused enemy reports to no fight quest until SetFight is
            // called again.
            IdEnemy = 0;
            IsFightingQuest = false;
            IdPosition = 0;
        }



        public virtual void TakeDamage(int damage, Vector2 force, GameObject instigator)
        {
            // Ignoring hits once dead keeps the death sequence from starting twice.
            if (CurrentHealth <= 0)
            {
                return;
            }
            // Airborne enemies take neither damage nor knockback.
            if (!_CorgiController.State.IsGrounded)
            {
                return;
            }

            // Type 10 still plays the hurt reaction but gets no push.
            if (AI.type == 10)
            {
                force = Vector2.zero;
            }
            StartCoroutine(AI.SetForceHurt(force, instigator));
            _Animator.SetTrigger("IsHurt");


            if (HurtEffect != null)
            {
                Instantiate(HurtEffect, instigator.transform.position, transform.rotation);
            }
            // No clamping: 3 health hit for 5 gives -2, which the check below treats as death.
            CurrentHealth -= damage;
            StartCoroutine(HurtEff());

            if (CurrentHealth <= 0)
            {
                gameObject.layer = 0;
                AI.EnemyDie();
                StartCoroutine(DieEff());
            }
        }

        /// <summary>
        /// Alternates red and white three times at 0.1 s steps, ending white.
        /// </summary>
        private IEnumerator HurtEff()
        {
            _SkeletonAnimator.skeleton.SetColor(Color.red);
            yield return new WaitForSeconds(0.1f);
            _SkeletonAnimator.skeleton.SetColor(Color.white);
            yield return new WaitForSeconds(0.1f);
            _SkeletonAnimator.skeleton.SetColor(Color.red);
            yield return new WaitForSeconds(0.1f);
            _SkeletonAnimator.skeleton.SetColor(Color.white);
            yield return new WaitForSeconds(0.1f);
            _SkeletonAnimator.skeleton.SetColor(Color.red);
            yield return new WaitForSeconds(0.1f);
            _SkeletonAnimator.skeleton.SetColor(Color.white);

        }

        private IEnumerator DieEff()
        {
            yield return new WaitForSeconds(1.2f);
            _SkeletonAnimator.skeleton.SetColor(Color.white);
            DestroyObject();
        }

        protected virtual void DestroyObject()
        {
            if (DestroyEffect != null)
            {
                GameObject instantiatedExplosion = (GameObject)Instantiate(DestroyEffect, transform.position, transform.rotation);
                instantiatedExplosion.transform.localScale = transform.localScale;
            }

            // The integer Random.Range excludes its maximum, so MaxCoinBonus 4 yields 1 to 3
            // coins.
            GameManager.Instance.CreatCoins(Random.Range(1, MaxCoinBonus), transform);
            if (IsFightingQuest)
            {
                LevelManager.Instance.SendMessToFightQuest(IdEnemy, IdPosition);
            }

            if (IsEnemyToturial == false)
            {
                pool._OnDisable();
            }
            else
            {
                Destroy(gameObject);
            }
        }

        /// <summary>
        /// Must follow OnEnable, which resets these values.
        /// </summary>
        public void SetFight(int _IdEnemy, bool _IsFightingQuest, int _IdPosition)
        {
            IdEnemy = _IdEnemy;
            IsFightingQuest = _IsFightingQuest;
            IdPosition = _IdPosition;
        }

        private void OnTriggerEnter2D(Collider2D other)
        {           
            // Falling out the bottom still reports to the quest and recycles the enemy, but grants
            // no coins.
            if (other.gameObject.tag.Equals("BoundBottom"))
            {
                if (IsFightingQuest)
                {
                    LevelManager.Instance.SendMessToFightQuest(IdEnemy, IdPosition);
                }
                pool._OnDisable();
            }
        }
    }
}
