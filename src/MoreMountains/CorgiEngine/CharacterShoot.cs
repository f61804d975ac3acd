/*
 * Lets a character fire its weapon, either one tap at a time (ShootOnce) or continuously while
 * held (ShootStart). ChangeWeapon instantiates the weapon at WeaponAttachment and parents it to
 * the character. Each shot spends one of MainCharacter's bullets and calls MainCharacter.Shoot.
 * After DelayShoot, FireProjectile spawns a pooled projectile facing the character's side and
 * plays the gun sound. Both modes reset the shared _fireTimer, and ShootStop clears the firing
 * flags.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PathologicalGames;
namespace MoreMountains.CorgiEngine
{
	/// <summary>
	/// Add this class to a character and it’ll be able to shoot with its weapon
	/// </summary>
	public class CharacterShoot : MonoBehaviour
	{
		/// Weapon 
		public Weapon InitialWeapon;
		/// Where the weapon is attached
		public Transform WeaponAttachment;
		/// <summary>
		/// Seconds between a shot being triggered and its projectile spawning.
		/// </summary>
		[SerializeField]
		private float DelayShoot;
		protected Weapon _weapon;
		/// The time elapsed since the last bullet fired
		protected float _fireTimer ;
		/// The timestamp of the next bullet that will be fired by the weapon
		protected float _nextfireTimer;
		protected float _horizontalMove;
		protected float _verticalMove;
		protected MainCharacter _MainCharacter;
		protected CorgiController _controller;
		protected virtual void Start()
		{
			_MainCharacter = this.GetComponent<MainCharacter> ();
			_controller = GetComponent<CorgiController> ();

			if(WeaponAttachment==null)
			{
			WeaponAttachment=this.transform;
			}
			
			ChangeWeapon(InitialWeapon);
		}

		public virtual void ShootOnce()
		{
			// ShootStart repeats these guards in the same order: permission and death, then
			// CanShoot, then CanMoveFreely.
			if (!_MainCharacter.Permissions.ShootEnabled || _MainCharacter.BehaviorState.IsDead)
			{
				return ;
			}
			if (!_MainCharacter.BehaviorState.CanShoot)
			{
				return ;
			}

			if(!_MainCharacter.BehaviorState.CanMoveFreely)
			{
				return;
			}

			// Example: with FireRate 0.3, a shot at time 10.0 sets the next allowed time to 10.3;
			// calls at or before 10.3 are refused because the test is strictly greater.
			if((Time.time > _nextfireTimer) && (_MainCharacter.BulletNumber>0))
			{
				_MainCharacter.AddBullet(-1);

				_nextfireTimer = Time.time + _weapon.FireRate;
				_MainCharacter.Shoot();
				StartCoroutine (FireProjectile (DelayShoot));
				// Resetting the hold timer makes a held button after a tap wait a full FireRate.
				_fireTimer=0;
			}
		}
		
		public virtual void ShootStart()
		{
			if (!_MainCharacter.Permissions.ShootEnabled || _MainCharacter.BehaviorState.IsDead)
			{
				return ;
			}
			
			if (!_MainCharacter.BehaviorState.CanShoot)
			{
				return ;
			}

			if(!_MainCharacter.BehaviorState.CanMoveFreely)
			{
				return;
			}


			
			_MainCharacter.BehaviorState.FiringStop = false;
			_MainCharacter.BehaviorState.Firing = true;			
			
			// Called every frame while held, this accumulates frame time and fires once the total
			// exceeds FireRate and a bullet is left, then restarts from zero.
			_fireTimer=_fireTimer+Time.deltaTime;
			
			// Example: FireRate 0.25 at 60 frames per second fires about every 16th call; with no
			// bullets the timer keeps growing, so the next bullet fires at once.
			if (_fireTimer > _weapon.FireRate && _MainCharacter.BulletNumber>0)
			{
				_MainCharacter.AddBullet(-1);
				_MainCharacter.Shoot();
				StartCoroutine (FireProjectile (DelayShoot));
				_fireTimer=0;
			}
		}

		public virtual void ShootStop()
		{
			if (!_MainCharacter.Permissions.ShootEnabled)
			{
				return ;
			}
			
			if (!_MainCharacter.BehaviorState.CanShoot)
			{
				_MainCharacter.BehaviorState.FiringDirection=3; 
				return ;
			}

			
			_MainCharacter.BehaviorState.FiringStop = true;
			_MainCharacter.BehaviorState.Firing = false;			
		}
		public virtual void ChangeWeapon(Weapon newWeapon)
		{
			// On the first call from Start _weapon is still null, so no stop is sent.
			if (_weapon!=null)
			{
				ShootStop();
			}
			
			_weapon = (Weapon)Instantiate(newWeapon, WeaponAttachment.transform.position, WeaponAttachment.transform.rotation);
			// Parenting keeps the weapon moving with the character.
			_weapon.transform.parent = this.transform;
		}
		IEnumerator FireProjectile(float delay)
		{
			yield return new WaitForSeconds(delay);			
			
			// The fire location is checked after the delay, when the projectile is actually
			// spawned.
			if (_weapon.ProjectileFireLocation==null)
			{
				yield break;
			}
			
			Vector2 direction=Vector2.right;
			
			// Direction comes from the sign of localScale.x at spawn time, not when the shot was
			// triggered.
			bool facingRight=this.transform.localScale.x>0;
			
			if (facingRight)
			{
				direction=Vector2.right;
			}
			else
			{
				direction=Vector2.left;
			}
			
			// Drawn from the "Item" pool at the fire location's position and rotation.
			Transform projectile= PoolManager.Pools["Item"].Spawn (_weapon.Projectile.transform,_weapon.ProjectileFireLocation.position,
			                           _weapon.ProjectileFireLocation.rotation);
			
			Projectile projectileComponent = projectile.GetComponent<Projectile>();
			
			projectileComponent.Initialize(this.gameObject, direction, Vector2.zero);
			
			FXPlayGunSound();
		
		}
		
		public virtual void SetHorizontalMove(float value)
		{
			_horizontalMove=value;		
		}
		
		public virtual void SetVerticalMove(float value)
		{
			_verticalMove=value;
		}
		public virtual void Flip()
		{
		}
		
		protected virtual void FXPlayGunSound()
		{
			// Sound plays only if the weapon has a clip assigned.
			if (_weapon.GunShootFx!=null)
			{
				SoundManager2.Instance.PlaySound(_weapon.GunShootFx,transform.position);
			}
		}
	}
}
