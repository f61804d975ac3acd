/*
 * When the player enters this trigger, it registers itself with LevelManager as the current
 * submap, fades the "Canvas3" image to opaque, and then hides it. It then hands the four bound
 * positions and PlayerPosNew to LevelManager. On the first entry only, it spawns enemies from the
 * JSON config. EnemyDie counts deaths and opens the exit once none remain.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using JsonFx.Json;
using LitJson;
using MoreMountains.CorgiEngine;
using UnityEngine.UI;
using PathologicalGames;
public class LoadSubMap : MonoBehaviour {

	public Transform PlayerPosNew;
	public Transform BoundLeft;
	public Transform BoundRight;
	public Transform BoundTop;
	public Transform BoundBottom;
	public GameObject ArrowOut;
	public GameObject BlockExit;

	Image imageFade;

	public TextAsset SubmapConfig;
	bool isLoadEnemy;


	int NumberEnemy;
	// Use this for initialization
	void Start () {
		
	}
	
	void OnTriggerEnter2D(Collider2D c){
		if (c.gameObject.tag.Equals (Tags.Player)) {
			LevelManager.Instance.SetSubmap (this.GetComponent<LoadSubMap> ());
			StartCoroutine (FadeScreen ());
		}
	}
	IEnumerator FadeScreen(){
		imageFade = GameObject.Find("Canvas3").transform.GetChild(0).GetComponent<Image>();
		imageFade.color = new Color (1, 1, 1, 0);
		imageFade.gameObject.SetActive (true);

		Color c = imageFade.color;
		while (c.a <=  1) {
			c.a += 0.02f;
			imageFade.color = c;
			yield return new WaitForSeconds (0.01f);
		}

		Load ();

		imageFade.gameObject.SetActive (false);
	}
	void Load(){
		InitPosition ();
		// isLoadEnemy is set as soon as LoadEnemy starts, so entering the trigger again
		// repositions the player without spawning a second wave.
		if (SubmapConfig != null && !isLoadEnemy) {

			StartCoroutine (LoadEnemy ());
		}
	}
	public void InitPosition(){
		LevelManager.Instance.LoadBoundCameraSubmap (
			BoundLeft.position.x, BoundRight.position.x,BoundTop.position.y,BoundBottom.position.y,PlayerPosNew.position
		);

	}
	IEnumerator LoadEnemy(){
		isLoadEnemy = true;
		string[] namepool = new string[]{"MO1Enemy",
			"MO2Enemy",
			"MO3Enemy",
			"MO4Enemy",
			"MO5Enemy",
			"MO6Enemy",
			"MushroomEnemy",
			"SnailEnemy",
			"TurtleEnemy",
			"ChuotChui",
			"MO7Enemy",
			"ThanlanEnemy",
			"Skeleton"
		};
		JsonData _JsonData = JsonMapper.ToObject(SubmapConfig.text);

		LoadSubMap l = this.GetComponent<LoadSubMap>();
		// The count is set to the full array length before any spawn, so deaths during the
		// staggered 0.1 s spawning still count down from the total.
		NumberEnemy = _JsonData.Count;
		for (int i = 0; i < _JsonData.Count; i++) {
			string name = _JsonData [i] ["name"].ToString ();
			int type = int.Parse(_JsonData [i] ["type"].ToString ());
			float x = float.Parse(_JsonData [i] ["pos_x"].ToString ());	
			float y = float.Parse(_JsonData [i] ["pos_y"].ToString ());
			// type is 1-based into namepool, e.g. type 7 spawns "MushroomEnemy" from the "Enemy"
			// pool at (pos_x, pos_y).
			Transform t = PoolManager.Pools ["Enemy"].Spawn (namepool [type - 1], new Vector3 (x, y, 0), Quaternion.identity);
			EnemyAINew e = t.GetComponent<EnemyAINew> ();

			e.SubMapParent = l;
			yield return new WaitForSeconds (0.1f);
		}
	}
	public void EnemyDie(){
		NumberEnemy--;
		// Only the exact transition to zero shows ArrowOut and hides BlockExit; further calls go
		// negative and do nothing.
		if (NumberEnemy == 0) {
			if (ArrowOut != null) {
				ArrowOut.SetActive (true);
			}
			if (BlockExit != null) {
				BlockExit.SetActive (false);
			}

		}
	}
}
