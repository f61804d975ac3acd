/*
 * Collectible coin that, on touching the player, plays a sound, adds one coin and spawns an
 * effect, then returns to its pool or is destroyed. Touching the bottom bound removes it the same
 * way. While the player's magnet is on, a coin within 6 units latches and moves toward the player
 * each frame.
 */
using UnityEngine;
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;

public class Coin : MonoBehaviour {
	private Collider2D collider2d;
	[HideInInspector] public bool IsPool = false;
	private Animator ani;
	public AudioClip EatCoinSfx;
	protected MainCharacter _MainCharacter;
	PoolObject myPool;
	bool IsMoveToChar;
	private void Awake ()
		{
		ani = GetComponent<Animator> ();
		collider2d = GetComponent<Collider2D> ();
		myPool = GetComponent<PoolObject> ();
		}
	void OnEnable ()
		{
		// These are reset on every enable, so a reused coin starts unlatched and counts as
		// non-pooled until IsPool is set again.
		IsPool = false;

		IsMoveToChar = false;

		}
	void Start ()
		{
		if (GameManager.Instance.Player != null) 
			{
			_MainCharacter = GameManager.Instance.Player.GetComponent<MainCharacter> ();
			}
		}
	void Update ()
		{

		var myPos = transform.position;
		var charPos = _MainCharacter.transform.position;
		if (_MainCharacter._IsUseMagnet == true) {
			float distance = Vector2.Distance (myPos, charPos);
			if (distance <= 6f || IsMoveToChar==true ) 
				{

				IsMoveToChar = true;
				}
		}
		if (IsMoveToChar == true) 
		{
			// The coin moves 8 units per second, about 0.13 per frame at 60 fps, toward a point
			// 0.5 above the character's pivot.
			float step = 8 * Time.deltaTime;
			transform.position = Vector3.MoveTowards (myPos, charPos +new Vector3(0f,0.5f,0f), step);
		}
	}


	void OnTriggerEnter2D (Collider2D other)
		{
		
		if (other.gameObject.tag.Equals (Tags.Player)) 
			{
			
			//add coin
			SoundManager2.Instance.PlaySound(EatCoinSfx,transform.position);
			GameManager.Instance.AddCoin(1);
			EffManager.instance.CreatCoinEff (transform.position, transform.rotation);
			if (IsPool) 
				{
				myPool._OnDisable ();
				}
			else 
				{
				Destroy (gameObject);
				}
			

			}	

		}
	void OnCollisionEnter2D (Collision2D other)
		{

		if (other.gameObject.tag.Equals ("BoundBottom")) 
			{
			

			if (IsPool) 
				{
				myPool._OnDisable ();
				}
			else 
				{
				Destroy (gameObject);
				}
			}	

		}
}
