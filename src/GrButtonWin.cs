/*
 * Win panel. Show displays the level and coin totals and shows the double-coin button again.
 * DoubleCoin hides that button and, after a rewarded video, calls GameManager.DoubleCoin and
 * refreshes both coin texts. The remaining buttons forward to GameManager.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using MoreMountains.CorgiEngine;
using Rooster;

public class GrButtonWin : MonoBehaviour {
	public Text LeveCurrent;
	public Text TextEarnCoinWin;
	public Text TextEarnCoinMission;
	public GameObject PopupNotification;
	public GameObject BtDoubleCoin;
	public void Show(){
		BtDoubleCoin.SetActive (true);
		LeveCurrent.text = GameManager.Instance.LevelCurrent + "/7";
		TextEarnCoinWin.text = "" + GameManager.Instance.CurrentEarnCoin;
		TextEarnCoinMission.text = "" + GameManager.Instance.BonusCoin;
	}

	public void DoubleCoin(){
		if (AdmobManager.Instance.CheckVideo ()) {
			// The button is hidden before the video so the reward can be claimed once per Show.
			// With no video ready, a notice is shown and the button stays.
			BtDoubleCoin.SetActive (false);
			AdmobManager.Instance.SetAction (OnRewarded ());
			AdmobManager.Instance.ShowVideo ();
		} else {
			this.PopupNotification.SetActive (true);
			this.PopupNotification.GetComponent<PopupNotification> ().CheckVideo ();
		}
	}

	IEnumerator OnRewarded(){
		yield return new WaitForSeconds (0);
		GameManager.Instance.DoubleCoin ();
		TextEarnCoinWin.text = GameManager.Instance.CurrentEarnCoin.ToString ();
		TextEarnCoinMission.text = "" + GameManager.Instance.BonusCoin;
	}

	public void Replay(){
		GameManager.Instance.OnButtonReplayClick ();
	}

	public void BackMap(){
		GameManager.Instance.OnButtonMapClick ();
	}

	public void NextLevel(){
		GameManager.Instance.OnButtonNextMapClick ();
	}
}
