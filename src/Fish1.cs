/*
 * A fish enemy that swims back and forth between its spawn x and TargetX, then dashes at the
 * player when they come close. It stays idle and hidden until the main camera's trigger touches
 * it, and pause events save and restore that activity flag. Update steps a small state machine:
 * Move patrols and watches for the player, Move_Follow_ReadyAttack locks a heading, and Attack
 * follows that heading. A hit from a layer in Mask kills it, sinks it while spinning, and returns
 * it to its pool after 3 seconds.
 */
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;
using UnityEngine;

public class Fish1 : MonoBehaviour
{
	public enum State
	{
		Move = 0,
		Move_Follow_ReadyAttack = 1,
		Attack = 2,
		StopMove = 3
	}

	[HideInInspector]
	public int Type;

	[HideInInspector]
	public int Hp;

	//Mask
	public LayerMask Mask;

	//Component
	private Animator animator;

	private Transform Player;

	public float TargetX;

	private float CurrentX;

	private float MinXMove;

	private float MaxXMove;

	//State
	[HideInInspector]
	public State state;

	//Info
	private int damage;

	//Component
	private Collider2D collider2D;

	private Rigidbody2D rid2d;

	private PoolObject pool;

	private MeshRenderer mesh;

	private bool isAttack;

	private bool isStopAttack;

	private Vector3 MoveDir;

	private Quaternion QuaternionDir;

	private bool IsActive;

	/// <summary>
	/// Holds IsActive across a pause so unpausing does not wake a fish that was still off camera.
	/// </summary>
	private bool IsActiveBeforePause;

	/// <summary>
	/// Horizontal range at which the fish notices the player, and also the length of the wall
	/// raycast.
	/// </summary>
	private float DistanceFollow = 4.5f;

	private void Awake()
	{
		animator = GetComponent<Animator>();
		mesh = GetComponent<MeshRenderer>();
		mesh.enabled = false;
		collider2D = GetComponent<Collider2D>();
		rid2d = GetComponent<Rigidbody2D>();
		pool = GetComponent<PoolObject>();
		Hp = 10;
		animator.SetInteger("Hp", Hp);
		damage = GameData.GetDamageEnemy();
	}

	private void Start()
	{
		Player = GameManager.Instance.Player.transform;
		this.RegisterListener(EventID.OnPlayerRelife, delegate
		{
			OnPlayerRelife();
		});
		this.RegisterListener(EventID.OnLevelLose, delegate
		{
			OnGameEnd();
		});
		this.RegisterListener(EventID.OnLevelWin, delegate
		{
			OnGameEnd();
		});
		this.RegisterListener(EventID.OnGamePause, delegate
		{
			OnGamePause();
		});
		this.RegisterListener(EventID.OnGameUnPause, delegate
		{
			OnGameUnPause();
		});
	}

	private void OnGameUnPause()
	{
		IsActive = IsActiveBeforePause;
	}

	private void OnGamePause()
	{
		IsActiveBeforePause = IsActive;
		IsActive = false;
	}

	private void OnGameEnd()
	{
		isStopAttack = true;
	}

	private void OnPlayerRelife()
	{
		isStopAttack = false;
	}

	public void Init(Vector3 posInit, float _TargetX, float _ScaleSize)
	{
		transform.position = posInit;
		TargetX = _TargetX;
		transform.localScale = new Vector3(_ScaleSize, _ScaleSize, 1f);
		// Integer Random.Range excludes the upper bound, so Type is 1 or 2; the animator reads it.
		Type = Random.Range(1, 3);
		IsActive = false;
		if (mesh == null)
		{
			mesh = GetComponent<MeshRenderer>();
		}
		mesh.enabled = false;
	}

	private void OnEnable()
	{
		// Bounds come from the position at enable time, so Init's position only counts if Init
		// runs before the object is enabled. For example, enabling at x = 10 with TargetX = 4
		// gives a patrol from 4 to 10.
		CurrentX = transform.position.x;
		if (CurrentX < TargetX)
		{
			MinXMove = CurrentX;
			MaxXMove = TargetX;
		}
		else
		{
			MinXMove = TargetX;
			MaxXMove = CurrentX;
		}
		isAttack = false;
		isStopAttack = false;
		Hp = 10;
		state = State.Move;
	}

	private void Update()
	{
		if (state == State.StopMove || !IsActive)
		{
			return;
		}
		animator.SetInteger("Type", Type);
		animator.SetInteger("Hp", Hp);
		animator.SetBool("IsAttack", isAttack);
		switch (state)
		{
		case State.Move:
			FishMove();
			break;
		// This state lasts one frame: it fixes the heading, then hands over to Attack, which has
		// no exit here until the fish dies.
		case State.Move_Follow_ReadyAttack:
			GetFollowInfo();
			state = State.Attack;
			isAttack = true;
			break;
		case State.Attack:
			FollowAndAttack();
			break;
		}
	}

	private void FishMove()
	{
		// Positive x scale means the fish moves left at 1 unit per second, and negative means
		// right. A flip at a bound reverses the scale and so the direction.
		if (transform.localScale.x > 0f)
		{
			transform.position += Vector3.left * Time.deltaTime;
			if (transform.position.x <= MinXMove)
			{
				Flip();
			}
		}
		else if (transform.localScale.x < 0f)
		{
			transform.position += Vector3.right * Time.deltaTime;
			if (transform.position.x >= MaxXMove)
			{
				Flip();
			}
		}
		if (isStopAttack)
		{
			return;
		}
		// A StaticEnvironment hit between fish and player blocks the attack.
		if(CheckWall())
		{
			return;
		}
		float distanceToPlayer = Mathf.Abs(transform.position.x - Player.transform.position.x);
		// An attack needs the player within 4.5 units horizontally and on the side the fish is
		// swimming toward.
		if (distanceToPlayer <= DistanceFollow && Player.transform.position.x < transform.position.x)
		{
			if (transform.localScale.x > 0f)
			{
				state = State.Move_Follow_ReadyAttack;
				return;
			}
		}
		if (distanceToPlayer <= DistanceFollow && Player.transform.position.x > transform.position.x && transform.localScale.x < 0f)
		{
			state = State.Move_Follow_ReadyAttack;
		}
	}

	private bool CheckWall()
	{
		MoveDir = Player.transform.position - transform.position;
		// The ray points at the player and stops at DistanceFollow, so a wall farther away than
		// that does not block.
		RaycastHit2D wallHit = MMDebug.RayCast(new Vector2(transform.position.x, transform.position.y), MoveDir, DistanceFollow, 1 << LayerMask.NameToLayer("StaticEnvironment"), Color.yellow, true);
		if (wallHit)
		{
			return true;
		}
		return false;
	}

	private void Flip()
	{
		transform.localScale = new Vector3(transform.localScale.x * -1f, transform.localScale.y, 1f);
	}

	private void GetFollowInfo()
	{
		Vector3 toPlayer = Player.transform.position - transform.position;
		// Left-facing fish add 180°. For example, a player straight below gives atan2 = -90°,
		// which becomes 90°.
		float angle = transform.localScale.x > 0f ? 180f + Mathf.Atan2(toPlayer.y, toPlayer.x) * Mathf.Rad2Deg : Mathf.Atan2(toPlayer.y, toPlayer.x) * Mathf.Rad2Deg;
		QuaternionDir = Quaternion.Euler(new Vector3(0f, 0f, angle));
		// MoveDir is stored once, so the dash follows a straight line at 3 units per second to
		// where the player was, not to the player's later position.
		MoveDir = Player.transform.position - transform.position;
	}

	private void FollowAndAttack()
	{
		transform.position += MoveDir.normalized * 3f * Time.deltaTime;
		transform.rotation = Quaternion.Lerp(transform.rotation, QuaternionDir, Time.deltaTime * 3f);
	}

	private void OnTriggerEnter2D(Collider2D c)
	{
		// Any collider whose layer bit is set in Mask kills the fish unless its tag is Block.
		if (c.gameObject.tag != "Block" && (Mask.value & (1 << c.gameObject.layer)) == 1 << c.gameObject.layer)
		{
			StartCoroutine(FishDie());
		}
		if (c.gameObject.tag.Equals(Tags.Player))
		{
			c.gameObject.GetComponent<CanTakeDamage>().TakeDamage(damage, Vector2.zero, gameObject);
		}
		if (c.gameObject.tag.Equals("MainCamera"))
		{
			IsActive = true;
			mesh.enabled = true;
		}
	}

	private void OnTriggerExit2D(Collider2D other)
	{
		if (other.gameObject.tag.Equals("MainCamera"))
		{
			// Only the mesh is hidden; IsActive stays true, so the fish keeps moving off screen.
			mesh.enabled = false;
		}
	}

	private System.Collections.IEnumerator FishDie()
	{
		Hp = 0;
		state = State.StopMove;
		animator.SetInteger("Hp", Hp);
		collider2D.enabled = false;
		rid2d.gravityScale = 0.5f;
		rid2d.AddTorque(200f);
		yield return new WaitForSeconds(3f);
		rid2d.velocity = Vector3.zero;
		rid2d.angularVelocity = 0f;
		rid2d.gravityScale = 0f;
		transform.rotation = Quaternion.identity;
		// Physics, rotation and collider are reset before pool._OnDisable so a reused fish starts
		// upright, still and collidable.
		collider2D.enabled = true;
		pool._OnDisable();
	}

	private void OnDrawGizmos()
	{
		Gizmos.color = Color.red;
		Gizmos.DrawLine(new Vector3(TargetX - 0.2f, transform.position.y, 0f), new Vector3(TargetX + 0.2f, transform.position.y, 0f));
		Gizmos.DrawLine(new Vector3(TargetX, transform.position.y - 0.2f, 0f), new Vector3(TargetX, transform.position.y + 0.2f, 0f));
	}
}
