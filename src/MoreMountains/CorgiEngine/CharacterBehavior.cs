using System;
using System.Collections;
using UnityEngine;
using Spine.Unity;

namespace MoreMountains.CorgiEngine
{
    /// <summary>
    /// Base of the hero: health, movement through its CorgiController, facing, melee and shoot
    /// actions, and the state the abilities and level pieces read and set.
    /// </summary>
    public class CharacterBehavior : MonoBehaviour, CanTakeDamage
    {
        public CharacterBehaviorState BehaviorState = new CharacterBehaviorState();
        public CharacterBehaviorParameters BehaviorParameters = new CharacterBehaviorParameters();
        public CharacterBehaviorPermissions Permissions = new CharacterBehaviorPermissions();

        // Character index, used to read this character's upgrade values.
        public int IndexCharacter;
        public int Health;
        public GameObject HurtEffect;

        [Header("Sounds")]
        public AudioClip PlayerHitSfx;
        public AudioClip PlayerDieSfx;

        // Seconds a punch or a kick keeps the character attacking.
        public float MeleeAttackDuration = 0.3f;

        [HideInInspector]
        public bool _isFacingRight = true;

        protected CorgiController _controller;
        protected SkeletonAnimator _SkeletonAnimator;
        protected Animator _animator;
        protected float _horizontalMove;
        protected float _verticalMove;
        private bool _nextMeleeIsKick;

        public virtual void Awake()
        {
            _controller = GetComponent<CorgiController>();
            _SkeletonAnimator = GetComponent<SkeletonAnimator>();
            _animator = GetComponent<Animator>();
            _isFacingRight = transform.localScale.x > 0;
        }

        /// <summary>
        /// Every spawn starts at full health, the value of upgrade slot 0.
        /// </summary>
        public virtual void Start()
        {
            GameData.CurrentPlayerHP = Health = GameData.GetValueUpgradeItem(IndexCharacter, 0);
        }

        /// <summary>
        /// The horizontal move drives the controller while the character is alive and the game
        /// lets it move; in swim and fly modes the vertical move does too. Facing follows the
        /// move's sign.
        /// </summary>
        public virtual void Update()
        {
            bool canMove = GameManager.Instance == null || GameManager.Instance.CanMove;
            if (BehaviorState.IsDead || !canMove)
            {
                _controller.SetHorizontalForce(0f);
                return;
            }
            _controller.SetHorizontalForce(_horizontalMove * BehaviorParameters.MovementSpeed);
            if ((_horizontalMove > 0 && !_isFacingRight) || (_horizontalMove < 0 && _isFacingRight))
            {
                Flip();
            }
            if (BehaviorState.Swimming || BehaviorState.Flying)
            {
                _controller.SetVerticalForce(_verticalMove * BehaviorParameters.MovementSpeed);
            }
        }

        protected virtual void Flip()
        {
            _isFacingRight = !_isFacingRight;
            Vector3 scale = transform.localScale;
            transform.localScale = new Vector3(-scale.x, scale.y, scale.z);
        }

        public virtual void OnTriggerEnter2D(Collider2D collider)
        {
        }

        public virtual void SetHorizontalMove(float value)
        {
            _horizontalMove = value;
        }

        public virtual void SetVerticalMove(float value)
        {
            _verticalMove = value;
        }

        public virtual void SetSwim()
        {
            BehaviorState.Swimming = true;
            BehaviorState.Flying = false;
        }

        public virtual void SetFly()
        {
            BehaviorState.Swimming = false;
            BehaviorState.Flying = true;
        }

        public virtual void SetDefault()
        {
            BehaviorState.Swimming = false;
            BehaviorState.Flying = false;
        }

        /// <summary>
        /// Puts the character at position, standing still and alive.
        /// </summary>
        public virtual void RespawnAt(Vector3 position)
        {
            transform.position = position;
            _controller.SetForce(Vector2.zero);
            BehaviorState.IsDead = false;
        }

        /// <summary>
        /// In the air only. The jump kick lasts until CharacterMelee sees the landing.
        /// </summary>
        public virtual bool JumpKick()
        {
            if (!Permissions.MeleeAttackEnabled || _controller.State.IsGrounded)
            {
                return false;
            }
            BehaviorState.IsJumpKick = true;
            BehaviorState.Attacking = true;
            SetTrigger("JumpKick");
            return true;
        }

        /// <summary>
        /// On the ground only, punch and kick in turn. The animation's events Attack1 (punch) and
        /// Attack2 (kick) make CharacterMelee hit; the attack ends after MeleeAttackDuration.
        /// </summary>
        public virtual bool Punch_Kick()
        {
            if (!_controller.State.IsGrounded)
            {
                return false;
            }
            BehaviorState.Attacking = true;
            SetTrigger(_nextMeleeIsKick ? "Kick" : "Punch");
            _nextMeleeIsKick = !_nextMeleeIsKick;
            StartCoroutine(MeleeEnd(MeleeAttackDuration));
            return true;
        }

        IEnumerator MeleeEnd(float delay)
        {
            yield return new WaitForSeconds(delay);
            BehaviorState.Attacking = false;
        }

        public virtual void Shoot()
        {
            SetTrigger("Shoot");
        }

        /// <summary>
        /// Clears attacks, firing and the requested moves, so a revived character stands still.
        /// </summary>
        public virtual void ResetParameters()
        {
            BehaviorState.Attacking = false;
            BehaviorState.IsJumpKick = false;
            BehaviorState.Firing = false;
            _horizontalMove = 0f;
            _verticalMove = 0f;
        }

        public virtual void TakeDamage(int damage, Vector2 force, GameObject instigator)
        {
            if (BehaviorState.IsDead)
            {
                return;
            }
            Health -= damage;
            if (Health <= 0)
            {
                Kill();
            }
            else
            {
                FXPlayHitSound();
            }
        }

        public virtual void Kill()
        {
            FXPlayDieSound();
            Health = 0;
            BehaviorState.IsDead = true;
            _controller.SetForce(Vector2.zero);
        }

        protected virtual void FXPlayHitSound()
        {
            if (PlayerHitSfx != null)
            {
                SoundManager2.Instance.PlaySound(PlayerHitSfx, transform.position);
            }
        }

        protected virtual void FXPlayDieSound()
        {
            if (PlayerDieSfx != null)
            {
                SoundManager2.Instance.PlaySound(PlayerDieSfx, transform.position);
            }
        }

        void SetTrigger(string name)
        {
            if (_animator != null)
            {
                _animator.SetTrigger(name);
            }
        }
    }

    /// <summary>
    /// What the character is doing now.
    /// </summary>
    [Serializable]
    public class CharacterBehaviorState
    {
        public bool IsDead;
        public bool CanMoveFreely = true;
        public bool CanMelee = true;
        public bool CanShoot = true;
        public bool Attacking;
        public bool IsJumpKick;
        public bool Firing;
        public bool FiringStop;
        public int FiringDirection;
        public bool Swimming;
        public bool Flying;
        public bool Gripping;
        public bool LadderColliding;
        public bool LadderTopColliding;
        public bool LadderClimbing;
        public float LadderClimbingSpeed;
    }

    /// <summary>
    /// Movement tuning, replaced by the level's movement config.
    /// </summary>
    [Serializable]
    public class CharacterBehaviorParameters
    {
        public float MovementSpeed = 8f;
        public float JumpHeight = 3f;
    }

    /// <summary>
    /// Abilities the character may use.
    /// </summary>
    [Serializable]
    public class CharacterBehaviorPermissions
    {
        public bool JumpEnabled = true;
        public bool MeleeAttackEnabled = true;
        public bool JetpackEnabled = true;
        public bool ShootEnabled = true;
    }
}
