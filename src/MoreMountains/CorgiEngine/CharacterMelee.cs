/*
 * Gives a character punch, kick and jump-kick strikes, with damage taken from GameData upgrade
 * values for its IndexCharacter. Melee() asks CharacterBehavior for a jump kick first and falls
 * back to a punch or kick. Attack1, Attack2, Attack3 and Attack3Boss each start CheckTargetCo,
 * which ray-casts forward and damages every CanTakeDamage it crosses. Character 0 instead resolves
 * its jump kick in Update with a box cast under JumpKickPoint while falling. Update also clears
 * the jump-kick and attacking flags as the character lands or leaves the ground.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Com.LuisPedroFonseca.ProCamera2D;
using PathologicalGames;
namespace MoreMountains.CorgiEngine
{
	/// <summary>
	/// Add this class to a character and it’ll be able to melee (punch, kick and jump kick).
	/// </summary>
	public class CharacterMelee : MonoBehaviour
	{

		/// <summary>
		/// Picks the upgrade values read in Start and the melee ray length, and splits the jump
		/// kick: 0 uses the falling box cast, 1 and above a ray cast on landing.
		/// </summary>
		public int IndexCharacter;
		/// What layers should be hit
		[Tooltip("What layers should be hit")]
		public LayerMask CollisionMask;
		public int DamagePunchToGive=1;
		public int DamageKickToGive=1;
		public int DamageJumpKickToGive=1;
		public Transform JumpKickPoint;

		protected CharacterBehavior _characterBehavior;
		protected CorgiController _CorgiController;
		private  ProCamera2DShake _cameraShake;
		/// Sounds

		[Header("Sounds")]
		public AudioClip PlayerPunchSfx;
		public AudioClip PlayerKickSfx;
		public AudioClip PlayerJumpKickSfx;

		MainCharacter _MainCharacter;
		private float _meleeRayLength;

		/// <summary>
		/// Set on every grounded frame and cleared after the first jump-kick hit, which also stops
		/// further jump-kick checks until the character lands again.
		/// </summary>
		private bool IsEnableForceJumpKick;
		private int CountPunch;
		private int AttackType;
		protected virtual void Start ()
		{
			
			// Upgrade slots 2, 5 and 3 of this character index overwrite the inspector defaults
			// for punch, kick and jump-kick damage.
			DamagePunchToGive= GameData.GetValueUpgradeItem(IndexCharacter,2);
			DamageKickToGive= GameData.GetValueUpgradeItem(IndexCharacter,5);
			DamageJumpKickToGive= GameData.GetValueUpgradeItem(IndexCharacter,3);

			// Requires the camera held by GameManager.Instance._Camera to carry a ProCamera2DShake
			// component.
			_cameraShake = GameManager.Instance._Camera.GetComponent<ProCamera2DShake>();
			_MainCharacter =this.GetComponent<MainCharacter>();
			_characterBehavior = GetComponent<CharacterBehavior>();
			_CorgiController = GetComponent<CorgiController> ();	

			// The melee ray length stays 0 for any index other than 0, 1 or 2.
			if(IndexCharacter==0)
			{
				_meleeRayLength=1.3f;
			}
			else if(IndexCharacter==1)
			{
				_meleeRayLength=1.6f;
			}
			else if(IndexCharacter==2)
			{
				_meleeRayLength=1.6f;
			}
		}
		protected virtual void Update ()
		{
			if(!IsEnableForceJumpKick && _CorgiController.State.IsGrounded)
			{
				IsEnableForceJumpKick=true;
			}
			if( IndexCharacter ==0 && !_CorgiController.State.IsGrounded)
			{
				// Checks run every frame only while descending (Speed.y below zero), so the kick
				// lands on the way down.
				if(_CorgiController.Speed.y <0  && _characterBehavior.BehaviorState.IsJumpKick && IsEnableForceJumpKick)
				{
					CheckTargetJumpKickCharater1 ();
				}
			}
			
			// Must run before the block below clears IsJumpKick on landing, or characters 1 and
			// above would never get this strike; Attack3 passes false, so Boss-tagged targets are
			// spared.
			if(_CorgiController.State.IsGrounded && _characterBehavior.BehaviorState.IsJumpKick  
			   && IndexCharacter >=1 ) 
			{
				Attack3();
			}

			// Landing ends the jump kick, and being airborne without a jump kick drops any ground
			// attack state.
			if(_CorgiController.State.IsGrounded && _characterBehavior.BehaviorState.IsJumpKick) 
			{
				_characterBehavior.BehaviorState.IsJumpKick=false;
				_characterBehavior.BehaviorState.Attacking=false;

			}else if(!_CorgiController.State.IsGrounded && !_characterBehavior.BehaviorState.IsJumpKick && _characterBehavior.BehaviorState.Attacking )
            {
				_characterBehavior.BehaviorState.Attacking=false;

			}
		}
		void CheckTargetJumpKickCharater1()
		{			
			// A zero-distance cast of a 1 by 0.5 box acts as an overlap test at JumpKickPoint.
			RaycastHit2D[] hits = Physics2D.BoxCastAll(this.JumpKickPoint.position, new Vector2(1f,0.5f), 0,Vector2.zero,0f,CollisionMask);

			if (hits == null)
                return;


			foreach (RaycastHit2D hit in hits)
			{
				// Hits above the character are skipped.
				if(transform.position.y < hit.transform.position.y)
				{
					continue;				
				}

				CanTakeDamage target= hit.collider.gameObject.GetComponent (typeof(CanTakeDamage)) as CanTakeDamage;
				
				if (target != null) 
				{
					// Knockback is a fixed (7,0) whatever way the character faces.
					target.TakeDamage (DamageJumpKickToGive,new Vector2(7,0),this.gameObject);
					
					// Sent animation hit and shake
					if(IsEnableForceJumpKick)
					{						
						_cameraShake.Shake();// Shake
						StartCoroutine (this.AddForceJumpEff( new Vector2(2,7)));
						IsEnableForceJumpKick=false;						
					}

					// The effect x offset is added as a positive value either way: 0.65 facing
					// right, 0.7 otherwise.
					if(this.transform.localScale.x>0)
					{
						PoolManager.Pools["Effect"].Spawn ("DamageEffect",hit.point + new Vector2(0.65f,0.25f), transform.rotation);
					}
					else
					{
						PoolManager.Pools["Effect"].Spawn ("DamageEffect",hit.point + new Vector2(0.7f,0.25f), transform.rotation);
					}
				}
			}
		}
		IEnumerator AddForceJumpEff(Vector2 force)
		{
			// IsStopUpdate stays true only for the 0.2 second wait while the recoil force is
			// applied.
			_CorgiController.IsStopUpdate=true;
			
			// Recoil pushes away from the facing side: (2,7) facing right becomes (-2,7).
			if(_characterBehavior._isFacingRight)
			{
				_CorgiController.SetForce(new Vector2(-force.x,force.y));									
			}
			else
			{
				_CorgiController.SetForce(new Vector2(force.x,force.y));	
			}
			yield return new WaitForSeconds (0.2f);
			
			_CorgiController.IsStopUpdate=false;
		}
		/// <summary>
		/// Call this method to trigger a melee attack
		/// </summary>
		public void Melee()
		{
			if (!_characterBehavior.Permissions.MeleeAttackEnabled)
			{
				return;
			}
			
			if (_characterBehavior.BehaviorState.IsDead)
			{
				return;
			}

			
  			// JumpKick() is called inside the condition; the else branch calls it again and
  			// reaches Melee1 only if that call returns false.
  			if (_characterBehavior.BehaviorState.CanMelee && ( !_characterBehavior.BehaviorState.Attacking) &&  _characterBehavior.JumpKick())
			{				
				SoundManager2.Instance.PlaySound(PlayerJumpKickSfx, transform.position);
			}
			else if(_characterBehavior.BehaviorState.CanMelee && (!_characterBehavior.BehaviorState.Attacking) && !_characterBehavior.JumpKick())
			{

				Melee1 ();
			}
		}
		void Melee1()
		{
		// AttackType and the punch sound are set only when Punch_Kick reports that an attack
		// started.
		if (_characterBehavior.Punch_Kick ()) {
				AttackType=0;
				SoundManager2.Instance.PlaySound(PlayerPunchSfx, transform.position);				
			}

		}

		void Attack1()
		{			
			// Attack1 and Attack2 differ only in damage and knockback (2 versus 4); Attack3Boss is
			// Attack3 with Boss targets allowed.
			StartCoroutine (CheckTargetCo(true,DamagePunchToGive,new Vector2(2,0)));
		}
		void Attack2()
		{
			StartCoroutine (CheckTargetCo(true,DamageKickToGive,new Vector2(4,0)));
		}
		void Attack3()
		{		
			StartCoroutine (CheckTargetCo(false,DamageJumpKickToGive,new Vector2(6,0)));			
		}
		void Attack3Boss()
		{		
			StartCoroutine (CheckTargetCo(true,DamageJumpKickToGive,new Vector2(6,0)));			
		}

		IEnumerator CheckTargetCo(bool isEnableAttackBoss,int damage,Vector2 force)
		{
				///Raycast
				Vector2 raycastOrigin = new Vector2(this.transform.position.x,this.transform.position.y);
			
				// The sign of localScale.x picks a left or right cast, and _meleeRayLength sets its length.
				RaycastHit2D[] hits = Physics2D.RaycastAll(raycastOrigin, Vector2.right * this.transform.localScale.x, _meleeRayLength, CollisionMask);
			
		 		if (hits == null)
					yield break;
				else
				{
					// Every collider along the ray is checked, so one strike can damage several
					// targets.
					foreach (RaycastHit2D hit in hits)
					{
						CanTakeDamage target= hit.collider.gameObject.GetComponent (typeof(CanTakeDamage)) as CanTakeDamage;
						// With false, as Attack3 passes, a target tagged Boss takes no damage.
						if (target != null && (isEnableAttackBoss || !hit.collider.gameObject.tag.Equals(Tags.Boss))) 
						{
							target.TakeDamage (damage,force,this.gameObject);
							
							if(this.transform.localScale.x>0)
							{
								// The effect x offset is 0.65 facing right and 0.5 otherwise.
								PoolManager.Pools["Effect"].Spawn ("DamageEffect",hit.point + new Vector2(0.65f,0.25f), transform.rotation);
							}
							else
							{
								PoolManager.Pools["Effect"].Spawn ("DamageEffect",hit.point + new Vector2(0.5f,0.25f), transform.rotation);
							}
						}
				}
			}
		}

		/// <summary>
		/// Clears Attacking after the given delay in seconds.
		/// </summary>
		protected virtual IEnumerator Melee2End(float delay)
		{
			yield return new WaitForSeconds(delay);
			_characterBehavior.BehaviorState.Attacking=false;
		}
	}
}
