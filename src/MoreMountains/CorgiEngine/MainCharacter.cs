/*
 * Drives the player character on top of the shared character behaviour: it applies damage and
 * healing, counts ammunition, runs timed power-ups and picks movement settings for walking,
 * swimming or flying. Health and bullets are clamped against per-character caps from GameData and
 * written back to GameData after each change, then pushed to the GameManager UI. Update advances
 * the magnet, shoe and shield timers each unpaused frame and ends each effect when its time runs
 * out. Shop purchases and revival reach the character as events registered in Start, so Start must
 * run before those events are posted.
 */
using System.Collections;
using UnityEngine;
namespace MoreMountains.CorgiEngine
{
    public class MainCharacter : CharacterBehavior
    {
        [Header("---------------------------------------")]
        public bool IsGodMode = false;
        /// <summary>
        /// Magnet and shoe flags stay on until Update's timers run past the durations that GameData
        /// gives for this character.
        /// </summary>
        public bool _IsUseMagnet = false;
        public bool _IsUseShoe = false;
        [Header("Shield Eff")]
        public GameObject ShieldEff;
        public int BulletNumber;
        public GameObject HealthEff;

        /// <summary>
        /// Movement config
        /// </summary>
        public PlayerConfig _MovementDefaultConfigCurrent;
        /// <summary>
        /// The two Current configs hold the active mode's normal and fast settings, and the Load
        /// methods swap them as a pair.
        /// </summary>
        public PlayerConfig _MovementFastConfigCurrent;
        public PlayerConfig _MovementDefaultConfig;
        public PlayerConfig _MovementFastConfig;
        public PlayerConfig _MovementSwimConfig;
        public PlayerConfig _MovementSwimFastConfig;
        public PlayerConfig _MovementFlyConfig;
        public PlayerConfig _MovementFlyFastConfig;

        /// <summary> 
        /// private value 
        /// </summary>   
        bool IsAutoRun = false;
        /// <summary>
        /// Position of whatever last dealt damage, recorded before health is reduced.
        /// </summary>
        private Vector3 _instigator;

        private float _TimeUseMagnet = 0f;
        private float _TimeUseShoe = 0f;
        private float _TimeUseShield = 0f;
        /// <summary>
        /// Length of the current shield in seconds, set to 3 after spawn or revival and to 10 by a
        /// shield pickup, against which _TimeUseShield is compared.
        /// </summary>
        float _TimeLifeShield = 0f;
        /// <summary>
        /// Blocks repeat damage from Cocgo triggers until ResetHurtWithCocgo runs half a second
        /// later.
        /// </summary>
        bool IsHurtWithCocgo = false;

        /// <summary>
        /// Awake this instance.
        /// </summary>
        public override void Awake()
        {
            base.Awake();
        }

        /// <summary>
        /// Start this instance.
        /// </summary>
        override public void Start()
        {
            base.Start();
            // The character spawns with a 3-second shield, and Update turns IsGodMode off when it
            // runs out.
            IsGodMode = true;
            _TimeLifeShield = 3;
            // The saved bullet count is loaded into both the field and GameData, then shown on the
            // UI.
            BulletNumber = GameData.CurrentPlayerBullet = GameData.GetAmountBulletCurrent();
            GameManager.Instance.OnPlayerBulletChanged(BulletNumber);

            // register event
            this.RegisterListener(EventID.OnPlayerBuyItem1, (sender, param) => OnPlayerBuyItem1((int)param));
            // Items 1 and 2 cast their event parameter to int, so those events must be posted with
            // an int payload.
            this.RegisterListener(EventID.OnPlayerBuyItem2, (sender, param) => OnPlayerBuyItem2((int)param));
            this.RegisterListener(EventID.OnPlayerBuyItem3, (sender, param) => OnPlayerBuyItem3());
            this.RegisterListener(EventID.OnPlayerBuyItem4, (sender, param) => OnPlayerBuyItem4());
            this.RegisterListener(EventID.OnPlayerBuyItem5, (sender, param) => OnPlayerBuyItem5());
            this.RegisterListener(EventID.OnPlayerRelife, (sender, param) => OnPlayerRelife());
        }

        void OnPlayerBuyItem1(int param)
        {
            AddBullet(param);
        }

        void OnPlayerBuyItem2(int param)
        {
            AddHealth(param);
        }

        void OnPlayerBuyItem3()
        {
            EatItemMagnet();
        }

        void OnPlayerBuyItem4()
        {
            EatItemShoe();
        }

        void OnPlayerBuyItem5()
        {
            EatItemShield();
        }
       
        /// <summary>
        /// Receives the player attack.
        /// </summary>
        /// <param name="damage">Damage.</param>
        /// <param name="force">Force.</param>
        /// <param name="instigator">Instigator.</param>
        public override void TakeDamage(int damage, Vector2 force, GameObject instigator)
        {
            // Damage is ignored during the shield and once the character is dead. The force
            // argument is not applied here.
            if (IsGodMode || Health <= 0 || BehaviorState.IsDead)
            {
                return;
            }
            _instigator = instigator.transform.position;
            AddHealth(-damage);
            if (HurtEffect != null)
            {
                Instantiate(HurtEffect, transform.position, transform.rotation);
            }
            if (Health <= 0)
            {
                Kill();
            }
            else
            {
                FXPlayHitSound();
                StartCoroutine(HurtEff());
            }
        }

        public void TakeDamage2(int damage, Vector2 force, GameObject instigator)
        {
            if (IsGodMode || Health <= 0 || BehaviorState.IsDead)
            {
                return;
            }
            // When the instigator's horizontal scale equals the character's and the character is
            // attacking or jump-kicking, the hit is ignored. Otherwise it is handled as in
            // TakeDamage.
            if (instigator.transform.localScale.x == transform.localScale.x)
            {
                if(BehaviorState.Attacking || BehaviorState.IsJumpKick)
                {
                    return;
                }
            }
            _instigator = instigator.transform.position;
            AddHealth(-damage);
            if (HurtEffect != null)
            {
                Instantiate(HurtEffect, transform.position, transform.rotation);
            }
            if (Health <= 0)
            {
                Kill();
            }
            else
            {
                FXPlayHitSound();
                StartCoroutine(HurtEff());
            }
        }

        /// <summary>
        /// Flashes the skeleton red twice over about 0.3 seconds and ends on white.
        /// </summary>
        IEnumerator HurtEff()
        {
            _SkeletonAnimator.skeleton.SetColor(Color.red);
            yield return new WaitForSeconds(0.1f);
            _SkeletonAnimator.skeleton.SetColor(Color.white);
            yield return new WaitForSeconds(0.1f);
            _SkeletonAnimator.skeleton.SetColor(Color.red);
            yield return new WaitForSeconds(0.1f);
            _SkeletonAnimator.skeleton.SetColor(Color.white);
        }

        /// <summary>
        /// After t seconds, pushes the character away from the instigator's side, keeping force.y.
        /// For example, an instigator at x=5 and a character at x=3 give (-force.x, force.y), a
        /// push toward lower x.
        /// </summary>
        IEnumerator AddForceHit(float t,Vector2 force,Vector3 instigator)
        {
            yield return new WaitForSeconds(t);
            if(instigator.x > transform.position.x)
            {
                _controller.AddForce(new Vector2(-force.x, force.y));
            } else
            {
                _controller.AddForce(new Vector2(force.x, force.y));
            }
        }      

        public override void Kill()
        {
            FXPlayDieSound();
            BehaviorState.IsDead = true;
            _controller.SetForce(new Vector2(0f,0f));
            Health = 0;
            _controller.ResetParameters();
            ResetParameters();
            ResetUseItem();
            this.PostEvent(EventID.OnLevelLose);
        }

        void ResetUseItem()
        {
            _IsUseMagnet = false;
            _IsUseShoe = false;
            // Clearing IsGodMode here also ends any active shield when the character dies.
            IsGodMode = false;
            _TimeUseMagnet = 0;
            _TimeUseShield = 0;
            _TimeUseShoe = 0;         
        }

        void OnPlayerRelife()
        {
            IsHurtWithCocgo = false;
            BehaviorState.IsDead = false;
            // A revived character gets a fresh 3-second shield, and auto-run is applied again if
            // it was on before.
            IsGodMode = true;
            _TimeLifeShield = 3;
            if(IsAutoRun)
            {
                SetAutoRun();
            }
            // Adds half of the health cap using integer division, so a cap of 101 adds 50. This
            // starts from the 0 that Kill set.
            AddHealth(GameData.GetValueUpgradeItem(IndexCharacter,0)/2);
        }

        public override void Update()
        {
            // The base update still runs while paused, but the item timers below only advance
            // while the game is unpaused.
            base.Update();
            if(GameManager.Instance.IsPause)
            {
                return;
            }

            if (_IsUseMagnet)
            {
                _TimeUseMagnet += Time.deltaTime;
                if(_TimeUseMagnet >= GameData.GetValueUpgradeItem(IndexCharacter, 4))
                {
                    _TimeUseMagnet = 0;
                    _IsUseMagnet = false;
                }
            }

            if (_IsUseShoe)
            {
                _TimeUseShoe += Time.deltaTime;
                if (_TimeUseShoe >= GameData.GetValueUpgradeItem(IndexCharacter, 7))
                {
                    _TimeUseShoe = 0;
                    _IsUseShoe = false;
                    // When the shoe expires, the current mode's normal settings return in place of
                    // its fast ones.
                    StopMovementFastConfig();
                }
            }

            if (IsGodMode)
            {
                _TimeUseShield += Time.deltaTime;
                // Hiding ShieldEff happens on the same frame the shield ends. ShieldEff is
                // re-shown on every frame the shield is still active.
                if (_TimeUseShield >= _TimeLifeShield)
                {
                    _TimeUseShield = 0;
                    ShieldEff.SetActive(false);
                    IsGodMode = false;
                }
                else
                {
                    ShieldEff.SetActive(true);
                }
            }
        }

        void ResetHurtWithCocgo()
        {
            IsHurtWithCocgo = false;
        }

        public override void OnTriggerEnter2D(Collider2D other)
        {
            base.OnTriggerEnter2D(other);
            if(BehaviorState.IsDead)
            {
                return;
            }
            if (other.tag.Equals("BoundBottom") && !BehaviorState.IsDead)
            {
                // Falling into the bottom bound bounces the character up at 12 while keeping its
                // horizontal speed, then deals three times the enemy damage. The bounce happens
                // even when the shield blocks the damage.
                _controller.SetForce(new Vector2(_controller.Speed.x, 12));
                TakeDamage(GameData.GetDamageEnemy() * 3, Vector2.zero, other.gameObject);
            }
            
            if (other.tag.Equals("Cocgo") && !IsHurtWithCocgo)
            {
                IsHurtWithCocgo = true;
                if (!BehaviorState.IsDead)
                {
                    _controller.SetForce(new Vector2(_controller.Speed.x, 11));
                    TakeDamage(GameData.GetDamageEnemy(), new Vector2(5f, 5f), other.gameObject);
                }                
                // The guard resets after 0.5 s even if the damage was blocked, so touching a Cocgo
                // deals damage at most once per half second.
                Invoke("ResetHurtWithCocgo", 0.5f);
            }

            if (other.tag.Equals("Traplua") || other.tag.Equals("TrapSaw"))
            {
                if (!BehaviorState.IsDead)
                {
                    TakeDamage(GameData.GetDamageEnemy(), Vector2.zero, other.gameObject);
                }
            }
        }

        public void EatItemShield()
        {
            IsGodMode = true;
            _TimeUseShield = 0;
            // A shield pickup restarts the timer with a 10-second duration, replacing any spawn
            // shield still running.
            _TimeLifeShield = 10;
            ShieldEff.SetActive(true);
        }

        void ShowHealthEff()
        {
            HealthEff.SetActive(true);
            // Cancelling the pending close first means each new call keeps the effect on for a
            // full 1.5 s.
            CancelInvoke("CloseHealthEff");
            Invoke("CloseHealthEff", 1.5f);
        }

        void CloseHealthEff()
        {
            HealthEff.SetActive(false);
        }

        public void AddBullet(int amount)
        {
            BulletNumber += amount;
            // Clamps to the character's bullet cap, then to zero. For example, with a cap of 50,
            // 45 + 10 gives 50, and 3 - 5 gives 0.
            GameData.CurrentPlayerBullet = BulletNumber = BulletNumber >= GameData.GetValueUpgradeItem(IndexCharacter, 1) ? GameData.GetValueUpgradeItem(IndexCharacter, 1) : BulletNumber;
            GameData.CurrentPlayerBullet = BulletNumber = BulletNumber >= 0 ? BulletNumber : 0;
            GameManager.Instance.OnPlayerBulletChanged(BulletNumber);
        }

        public void AddHealth(int value)
        {
            Health += value;
            // Health is clamped to the range 0 to the cap at index 0. For example, with a cap of
            // 100, 90 + 20 gives 100 and the UI ratio is 1.0, while 10 - 25 gives 0.
            GameData.CurrentPlayerHP = Health = Health <= 0 ? 0 : Health;
            if (Health >= GameData.GetValueUpgradeItem(IndexCharacter, 0))
            {
                GameData.CurrentPlayerHP = Health = GameData.GetValueUpgradeItem(IndexCharacter, 0);
            }
            GameManager.Instance.UpdatePlayerHealth(Health / (float)GameData.GetValueUpgradeItem(IndexCharacter, 0));
        }

        public void EatStarkey()
        {
            GameManager.Instance.OnPlayerEatStarKey();
        }

        public IEnumerator GoLaudai()
        {
            // Finds the object named "Lau-dai". Its position is read here but does not affect the
            // movement below.
            var pos = GameObject.Find("Lau-dai").transform.position;
            transform.localScale = new Vector3(1f, 1f, 1f);
            // Sets scale to (1,1,1), moves with horizontal input 1 for one second, then stops.
            GetComponent<CharacterBehavior>().SetHorizontalMove(1f);
            yield return new WaitForSeconds(1f);
            GetComponent<CharacterBehavior>().SetHorizontalMove(0f);
        }

        public void EatItemMagnet()
        {
            _TimeUseMagnet = 0f;
            _IsUseMagnet = true;
        }

        public void EatItemShoe()
        {
            _TimeUseShoe = 0f;
            _IsUseShoe = true;
            // Applies the fast variant of whichever mode is current, so a shoe used while swimming
            // uses the swim fast settings.
            LoadMovementFastConfig();
        }

        public void SetAutoRun()
        {
            IsAutoRun = true;
            SetHorizontalMove(1f);
        }

        public void LoadMovementSwimConfig()
        {
            // Swapping both configs means a later shoe or its expiry uses this mode's values.
            _MovementDefaultConfigCurrent = _MovementSwimConfig;
            _MovementFastConfigCurrent = _MovementSwimFastConfig;
            UpdateMovementConfig();
        }

        public void LoadMovementFlyConfig()
        {
            _MovementDefaultConfigCurrent = _MovementFlyConfig;
            _MovementFastConfigCurrent = _MovementFlyFastConfig;
            UpdateMovementConfig();
        }

        public void LoadMovementDefaultConfig()
        {
            _MovementDefaultConfigCurrent = _MovementDefaultConfig;
            _MovementFastConfigCurrent = _MovementFastConfig;
            UpdateMovementConfig();
        }

        void StopMovementFastConfig()
        {
            // Restores only gravity, jump height and speed. Permissions and components are left as
            // UpdateMovementConfig set them.
            _controller.DefaultParameters.Gravity = _MovementDefaultConfigCurrent.gravity;
            BehaviorParameters.JumpHeight = _MovementDefaultConfigCurrent.jumpHeight;
            BehaviorParameters.MovementSpeed = _MovementDefaultConfigCurrent.speedMove;
        }

        void LoadMovementFastConfig()
        {
            _controller.DefaultParameters.Gravity = _MovementFastConfigCurrent.gravity;
            BehaviorParameters.JumpHeight = _MovementFastConfigCurrent.jumpHeight;
            BehaviorParameters.MovementSpeed = _MovementFastConfigCurrent.speedMove;
        }

        void UpdateMovementConfig()
        {
            // Always applies the normal config, so switching mode while the shoe is active
            // replaces the fast settings even though _IsUseShoe stays true until its timer ends.
            _controller.DefaultParameters.Gravity = _MovementDefaultConfigCurrent.gravity;
            BehaviorParameters.JumpHeight = _MovementDefaultConfigCurrent.jumpHeight;
            BehaviorParameters.MovementSpeed = _MovementDefaultConfigCurrent.speedMove;
            Permissions.JumpEnabled = _MovementDefaultConfigCurrent.jumpEnable;
            Permissions.MeleeAttackEnabled = _MovementDefaultConfigCurrent.meeattackEnable;
            Permissions.JetpackEnabled = _MovementDefaultConfigCurrent.jetpackEnable;
            // The CharacterMelee and CharacterJetpack components are turned on or off to match the
            // permissions, so both components must be present on this object.
            if (!Permissions.MeleeAttackEnabled)
            {
                GetComponent<CharacterMelee>().enabled = false;
            } else
            {
                GetComponent<CharacterMelee>().enabled = true;
            }
            if (!Permissions.JetpackEnabled)
            {
                GetComponent<CharacterJetpack>().enabled = false;
            }
            else
            {
                GetComponent<CharacterJetpack>().enabled = true;
            }
        }
    }
}
