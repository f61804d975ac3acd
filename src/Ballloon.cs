/*
 * A floating balloon enemy that sinks toward the player once they are near and blasts after a
 * delay. Update tracks the player's transform, read once in Start, and moves the shared state
 * field from 0 to 1, which starts the Explode coroutine. A player bullet sets state to 2 and runs
 * Explode2 instead. The same state value drives the animator every frame.
 */
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Ballloon : MonoBehaviour
{
	private Animator animator;

	private Collider2D col2d;

	private Rigidbody2D rid2d;

	private PoolObject pool;

	private int damage;

	private int state;

	private Transform PlayerTransform;

	public AudioClip audioexplode1;

	public AudioClip audioexplode2;

	private void Awake()
	{
		animator = GetComponent<Animator>();
		col2d = GetComponent<Collider2D>();
		rid2d = GetComponent<Rigidbody2D>();
		pool = GetComponent<PoolObject>();
		animator.SetInteger("state", 0);
		damage = GameData.GetDamageEnemy();
	}

	public void Init(Vector3 posInit)
	{
		transform.position = posInit;
	}

	private void Start()
	{
		PlayerTransform = GameManager.Instance.Player.transform;
	}

	private void OnEnable()
	{
		state = 0;
		col2d.enabled = true;
		rid2d.gravityScale = 0f;
	}

	private void Update()
	{
		// The drop begins once the balloon is at most 6 units right of the player, or anywhere
		// left of them. The zero check makes it happen once, since the random scale is never zero.
		if (transform.position.x <= PlayerTransform.position.x + 6f && rid2d.gravityScale == 0f)
		{
			rid2d.gravityScale = Random.Range(0.07f, 0.08f);
		}
		// The state 0 guard starts the fuse only once, and a balloon already shot (state 2) never
		// arms.
		if (Vector3.Distance(PlayerTransform.position, transform.position) <= 2.5f && state == 0)
		{
			state = 1;
			rid2d.gravityScale = 0.01f;
			StartCoroutine(Explode());
		}
		animator.SetInteger("state", state);
	}

	/// <summary>
	/// Damage is checked after the 1 s fuse, within a tighter 2-unit radius, so a player who moves
	/// away escapes. Afterwards the balloon rises and stops colliding. A balloon shot during the
	/// fuse (state 2) does not blast.
	/// </summary>
	private IEnumerator Explode()
	{
		yield return new WaitForSeconds(1f);
		if (state == 2)
		{
			yield break;
		}
		CheckExplode();
		yield return new WaitForSeconds(0.3f);
		rid2d.gravityScale = -0.3f;
		col2d.enabled = false;
		yield return new WaitForSeconds(5f);
		Object.Destroy(gameObject);
	}

	private void CheckExplode()
	{
		if (Vector3.Distance(PlayerTransform.position, transform.position) <= 2f)
		{
			PlayerTransform.GetComponent<CanTakeDamage>().TakeDamage(damage, Vector2.zero, gameObject);
		}
	}

	private IEnumerator Explode2()
	{
		// The collider is switched off first so further bullets or contact cannot retrigger the
		// handler.
		col2d.enabled = false;
		yield return new WaitForSeconds(0.2f);
		rid2d.gravityScale = 0.5f;
		yield return new WaitForSeconds(3f);
		Object.Destroy(gameObject);
	}

	private void OnTriggerEnter2D(Collider2D c)
	{
		if (c.gameObject.tag.Equals(Tags.BulletPlayer))
		{
			state = 2;
			if (audioexplode2 != null)
			{
				PersistentSingleton<SoundManager2>.Instance.PlaySound(audioexplode2, transform.position);
			}
			StartCoroutine(Explode2());
		}
	}
}
