/*
 * A tappable gift. When a rewarded video is ready, clicking it stops the character, hands
 * OnRewarded to AdmobManager and shows the video. OnRewarded drops five items from the "Item"
 * pool, each a coin or a mushroom, then re-enables movement and returns the gift to its pool.
 */
using UnityEngine;
using System.Collections;
using PathologicalGames;
using Rooster;
using MoreMountains.CorgiEngine;

public class Gift : MonoBehaviour {
	PoolObject pool;
	void Start () {
		pool = GetComponent<PoolObject> ();
	}
	
	void OnMouseDown(){
		if (AdmobManager.Instance.CheckVideo ()) {
			GameManager.Instance.StopMoveCharacter ();
			AdmobManager.Instance.SetAction (OnRewarded ());
			AdmobManager.Instance.ShowVideo ();
		}
	}

	IEnumerator OnRewarded(){
		for (int i = 0; i < 5; i++) {
			// Rolls 0 to 4 of 0 to 9 give a coin, so half the drops are coins. The rest pick a
			// mushroom: 0 to 79 gives Mushroom1 (80%), 80 to 84 Mushroom2 (5%), 85 to 94 Mushroom3
			// (10%) and 95 to 99 Mushroom4 (5%).
			int dropRoll = Random.Range (0, 10);
			if (dropRoll < 5) {
				Transform coin = PoolManager.Pools ["Item"].Spawn ("CoinPool", this.transform.position,Quaternion.identity);
				coin.gameObject.SetActive (true);
				coin.GetComponent<Rigidbody2D> ().AddForce (new Vector2 (Random.Range (-100, 100), Random.Range (100, 300)));
				coin.GetComponent<Coin> ().IsPool = true;
			} else {
				int random = Random.Range (0, 100);
				if (random < 80) {
					InstanceMushroom ("Mushroom1");
				} else if (random < 85) {
					InstanceMushroom ("Mushroom2");
				} else if (random < 95) {
					InstanceMushroom ("Mushroom3");
				} else {
					InstanceMushroom ("Mushroom4");
				}
			}
		}
		// Movement comes back and the gift is released one frame after the drops spawn.
		yield return null;
		GameManager.Instance.CanMove = true;
		pool._OnDisable ();
	}

	void InstanceMushroom(string name){
		Transform mushroom = PoolManager.Pools ["Item"].Spawn (name, this.transform.position,Quaternion.identity);
		mushroom.GetComponent<Rigidbody2D> ().AddForce (new Vector2 (Random.Range (-30, 30), 150));
	}
}
