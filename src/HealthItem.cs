/*
 * A pickup: when the player's collider enters its trigger, it plays a sound at its position, adds
 * Health to the MainCharacter and returns itself to its pool.
 */
using UnityEngine;
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;

public class HealthItem : MonoBehaviour {
	public int Health;
	public AudioClip SoundBonusSfx;
	PoolObject pool;
	void Awake () {
		pool = GetComponent<PoolObject> ();
	}
	
	void OnTriggerEnter2D(Collider2D other)
	{
		if (other.tag.Equals(Tags.Player)) {
			PersistentSingleton<SoundManager2>.Instance.PlaySound(SoundBonusSfx,this.transform.position);
			// The collider tagged Player must also carry MainCharacter, or GetComponent returns
			// null and the call throws.
			other.GetComponent<MainCharacter> ().AddHealth (Health);
			pool._OnDisable ();
		}
	}
}
