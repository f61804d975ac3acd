/*
 * When the player enters this trigger, a full-screen image under "Canvas3" is faded in, the
 * current map is destroyed, LevelManager's sub-level prefab is instantiated, the image is faded
 * out again, and this object destroys itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using JsonFx.Json;
using MoreMountains.CorgiEngine;
using UnityEngine.UI;

public class LoadAsynMap : MonoBehaviour {

	public GameObject _MapCurrent;
	Image imageFade;

	// Use this for initialization
	void Start () {
		
	}
	
	void OnTriggerEnter2D(Collider2D c){
		if (c.gameObject.tag.Equals (Tags.Player)) {
			// Unparenting first means destroying _MapCurrent later cannot also destroy this object
			// and stop its coroutine, in case it sat under that map.
			this.transform.parent = null;
			LevelManager.Instance.ResetCheckPointToLoadSubLevel ();
			imageFade = GameObject.Find("Canvas3").transform.GetChild(0).GetComponent<Image>();
			Color colorAlpha = imageFade.color;
			imageFade.color = new Color(colorAlpha.r,colorAlpha.g,colorAlpha.b,0);
			imageFade.gameObject.SetActive (true);
			StartCoroutine (LoadMap ());
		}
	}
	IEnumerator LoadMap(){
		Color c = imageFade.color;
		// Starting at alpha 0, 51 steps of 0.02 carry alpha just past 1 before the loop ends.
		while (c.a <=  1) {
			c.a += 0.02f;
			imageFade.color = c;
			yield return new WaitForSeconds (0.01f);
		}

		Destroy (_MapCurrent.gameObject);
		yield return new WaitForSeconds (0.5f);

		Instantiate(LevelManager.Instance.SubLevelPrefab);

		while (c.a >=  0) {
			c.a -= 0.02f;
			imageFade.color = c;
			yield return new WaitForSeconds (0.01f);
		}

		imageFade.gameObject.SetActive (false);
		Destroy (this.gameObject);
	}

}
