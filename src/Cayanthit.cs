/*
 * Hazard that damages the MainCharacter while it stays inside its trigger, and is destroyed with
 * an explosion effect when a player bullet hits it. A flag allows one hit per contact: each hit
 * sets it, and it is cleared when the character leaves the trigger or 1.5 seconds later by a
 * coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;
using DG.Tweening;

public class Cayanthit : MonoBehaviour ,CanTakeDamage
{
		private int DamageToGive;
		private bool isGiveDame;
	public virtual void Start()
		{
			DamageToGive = GameData.GetDamageEnemy ();
		}

	public void TakeDamage (int damage , Vector2 force , GameObject instigator)
		{
		if (instigator.tag.Equals (Tags.BulletPlayer)) 
			{
			EffManager.instance.CreatExplodeEff (transform.position);
			Destroy (gameObject);
			}
		}

	public void OnTriggerStay2D (Collider2D collider)
		{

		if (!GetComponent<Cayanthit> ().enabled) 
			{
			return;
			}
		var character = collider.GetComponent<MainCharacter> ();

		if (character == null || isGiveDame == true) 
			{
			return;
			}
		// Knockback is fixed at 5 units along x, whichever side the character is on.
		character.TakeDamage (DamageToGive, new Vector2 (5f, 0f), gameObject);
		isGiveDame = true;
		StartCoroutine (ResetGiveDame (1.5f));
		}

	public void OnTriggerExit2D (Collider2D collider)
		{
		var character = collider.GetComponent<MainCharacter> ();
		if (character == null) 
			{
			return;
			}
		isGiveDame = false;
		}

	IEnumerator ResetGiveDame(float delay)
		{
		yield return new WaitForSeconds (delay);
		isGiveDame = false;
		}
}
