/*
 * A fish enemy that bobs up and down at one unit per second between its spawn y and TargetY. Like
 * the horizontal fish, it waits hidden and inactive until the main camera's trigger reaches it. A
 * hit from a layer in Mask, other than a Block-tagged collider, kills it. Death only stops
 * movement and lets it sink; OnEnable restores collider, gravity and Hp for reuse.
 */
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;
using UnityEngine;

public class Fish2 : MonoBehaviour
{
	public enum StateFish
	{
		Move = 0,
		Move_Follow_ReadyAttack = 1,
		Attack = 2,
		StopMove = 3
	}

	[HideInInspector]
	public int Hp;

	//Mask
	public LayerMask Mask;

	//Component
	private Animator animator;

	public float TargetY;

	private float CurrentY;

	private float MinYMove;

	private float MaxYMove;

	//Info
	private int damage;

	//Component
	private Collider2D collider2D;

	private Rigidbody2D rigidbody2D;

	private MeshRenderer mesh;

	/// <summary>
	/// IsUp is not reset in OnEnable, so a reused fish resumes the direction it last had.
	/// </summary>
	private bool IsUp = true;

	private bool isDie;

	private bool IsActive;

	private void Awake()
	{
		collider2D = GetComponent<Collider2D>();
		rigidbody2D = GetComponent<Rigidbody2D>();
		animator = GetComponent<Animator>();
		Hp = 10;
		animator.SetInteger("Hp", Hp);
		damage = GameData.GetDamageEnemy();
		mesh = GetComponent<MeshRenderer>();
		mesh.enabled = false;
	}

	private void Start()
	{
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
		// Unpause sets IsActive true whatever it was before the pause, including for a fish the
		// camera has not reached yet.
		IsActive = true;
	}

	private void OnGamePause()
	{
		IsActive = false;
	}

	public void Init(Vector3 posInit, float _TargetY)
	{
		transform.position = posInit;
		TargetY = _TargetY;
		if (mesh == null)
		{
			mesh = GetComponent<MeshRenderer>();
		}
		mesh.enabled = false;
		IsActive = false;
	}

	private void OnEnable()
	{
		isDie = false;
		// Bounds use the y at enable time; spawning at y = 2 with TargetY = 5 bobs between 2 and
		// 5.
		CurrentY = transform.position.y;
		if (CurrentY < TargetY)
		{
			MinYMove = CurrentY;
			MaxYMove = TargetY;
		}
		else
		{
			MinYMove = TargetY;
			MaxYMove = CurrentY;
		}
		Hp = 10;
		animator.SetInteger("Hp", Hp);
		collider2D.enabled = true;
		rigidbody2D.gravityScale = 0f;
	}

	private void Update()
	{
		if (!isDie && IsActive)
		{
			animator.SetInteger("Hp", Hp);
			FishMove();
		}
	}

	private void FishMove()
	{
		if (!IsUp)
		{
			transform.position += Vector3.down * Time.deltaTime;
			if (transform.position.y <= MinYMove)
			{
				IsUp = true;
			}
		}
		else
		{
			transform.position += Vector3.up * Time.deltaTime;
			if (transform.position.y >= MaxYMove)
			{
				IsUp = false;
			}
		}
	}

	private void OnTriggerEnter2D(Collider2D c)
	{
		if (c.gameObject.tag != "Block" && (Mask.value & (1 << c.gameObject.layer)) == 1 << c.gameObject.layer)
		{
			FishDie();
		}
		if (c.gameObject.tag.Equals(Tags.Player))
		{
			// Contact deals twice the map's enemy damage.
			c.gameObject.GetComponent<CanTakeDamage>().TakeDamage(damage * 2, Vector2.zero, gameObject);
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
			mesh.enabled = false;
		}
	}

	private void FishDie()
	{
		Hp = 0;
		isDie = true;
		animator.SetInteger("Hp", Hp);
		// Nothing here returns the fish to a pool; with the collider off and gravity on, it sinks
		// until OnEnable resets it.
		collider2D.enabled = false;
		rigidbody2D.gravityScale = 0.5f;
	}

	private void OnDrawGizmos()
	{
		Gizmos.color = Color.red;
		Gizmos.DrawLine(new Vector3(transform.position.x, TargetY - 0.2f, 0f), new Vector3(transform.position.x, TargetY + 0.2f, 0f));
		Gizmos.DrawLine(new Vector3(transform.position.x - 0.2f, TargetY, 0f), new Vector3(transform.position.x + 0.2f, TargetY, 0f));
	}
}
