/*
 * Lose panel. Show fills the level and coin texts and lays out the buttons by how many times the
 * player died on this level, read from PlayerPrefs under "DieNumber" plus IndexLevel. A relife
 * costs 100 coins times that count, and on the first death it can also be earned by watching a
 * video. Both RelifeGold and RelifeVideo end in GameManager.Relife.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using MoreMountains.CorgiEngine;
using Rooster;
using PathologicalGames;

public class GrButtonLose : MonoBehaviour {
	public RectTransform BtPlayAgain,BtRelifeVideo,BtRelifeGold,BtMain;
	public Text TextRelifeGold;
	public Text TextEarnCoinLose;
	public Text LeveCurrent;
	public GameObject PopupNotification;
	void Start () {
	}

	public void Show(){
		LeveCurrent.text = GameManager.Instance.LevelCurrent + "/7";
		TextEarnCoinLose.text = GameManager.Instance.CurrentEarnCoin.ToString ();
		int DieNumber = PlayerPrefs.GetInt ("DieNumber"+GameManager.Instance.IndexLevel);
		// With DieNumber 1, both relife buttons show at price 100 and four buttons are spread out.
		// With DieNumber 3, the video button is hidden, the price is 300 and three buttons are
		// centered. A missing key reads as 0 and takes the else branch with price 0.
		if (DieNumber == 1) {
			BtRelifeVideo.gameObject.SetActive (true);
			BtRelifeGold.gameObject.SetActive (true);
			TextRelifeGold.text = (100)+ "";
			BtPlayAgain.anchoredPosition = new Vector2 (-200,-320);
			BtRelifeVideo.anchoredPosition = new Vector2 (-65,-310);
			BtRelifeGold.anchoredPosition = new Vector2 (60,-310);
			BtMain.anchoredPosition = new Vector2 (190,-320);
		} else {
			BtRelifeVideo.gameObject.SetActive (false);
			BtRelifeGold.gameObject.SetActive (true);
			TextRelifeGold.text = (100*DieNumber) + "";
			BtPlayAgain.anchoredPosition = new Vector2 (-150,-320);
			BtRelifeGold.anchoredPosition = new Vector2 (0,-310);
			BtMain.anchoredPosition = new Vector2 (140,-320);
		}
	}

	public void Replay(){
		GameManager.Instance.OnButtonReplayClick ();
	}

	public void BackMap(){
		GameManager.Instance.OnButtonMapClick ();
	}

	public void RelifeVideo(){
		if (AdmobManager.Instance.CheckVideo ()) {
			AdmobManager.Instance.SetAction (OnRewarded ());
			AdmobManager.Instance.ShowVideo ();
		} else {
			// With no rewarded video, Relife is called right after ShowInterstitial rather than
			// from a reward callback. With neither ad ready, ads are requested again and a
			// connection notice is shown.
			if (AdmobManager.Instance.CheckInter ()) {
				AdmobManager.Instance.ShowInterstitial ();
				GameManager.Instance.Relife ();
			} else {
				AdmobManager.Instance.RequestAllAgain ();
				this.PopupNotification.SetActive (true);
				this.PopupNotification.GetComponent<PopupNotification> ().CheckConnect ();
			}
		}
	}

	/// <summary>
	/// Handed to AdmobManager as the reward action; the zero wait delays Relife by at least a
	/// frame.
	/// </summary>
	IEnumerator OnRewarded(){
		yield return new WaitForSeconds (0);
		GameManager.Instance.Relife ();
	}

	public void RelifeGold(){
		int coin = GameData.GetCoin();
		int DieNumber = PlayerPrefs.GetInt ("DieNumber"+GameManager.Instance.IndexLevel);
		// Uses the same 100 times DieNumber formula that Show displays; OnUpdateCoin receives the
		// new total, not the amount spent.
		int price = DieNumber * 100;
		if (coin >= price) {
			GameManager.Instance.OnUpdateCoin (coin - price);
			GameManager.Instance.Relife ();
		} else {
			this.PopupNotification.SetActive (true);
			this.PopupNotification.GetComponent<PopupNotification> ().CheckCoin ();
		}
	}
}
