/*
 * Shows the end-of-level popup. A win with one to three stars, or a loss, shows the matching
 * button group and calls its Show, plays a one-shot Spine animation on track 0 and stores the
 * outcome in state. After the clip's duration, Idle is invoked by name and loops the idle clip
 * chosen by state: 0 for a loss, 1 to 3 for stars.
 */
using UnityEngine;
using Spine.Unity;

public class FishLevelPopup : MonoBehaviour {
	public SkeletonGraphic anim;
	[SpineAnimation]public string Lose,LoseIdle,Win1,Win2,Win3,WinIdle1,WinIdle2,WinIdle3;
	public GameObject GrBtLose,GrBtWin;
	private int state;

	void Start () {
	
	}

	void OnLevelWin_3Star(){
		ShowWin ();
		state = 3;
		anim.AnimationState.SetAnimation (0, Win3, false);
		// GetCurrent(0) returns the entry just set, so the delay equals the win clip's length in
		// seconds.
		Invoke ("Idle", anim.AnimationState.GetCurrent (0).animation.duration);
	}

	void ShowWin(){
		GrBtLose.SetActive (false);
		GrBtWin.SetActive (true);
		GrBtWin.GetComponent<GrButtonWin>().Show();
	}

	void OnLevelWin_2Star(){
		ShowWin ();
		state = 2;
		anim.AnimationState.SetAnimation (0, Win2, false);
		Invoke ("Idle", anim.AnimationState.GetCurrent (0).animation.duration);
	}

	void OnLevelWin_1Star(){
		ShowWin ();
		state = 1;
		anim.AnimationState.SetAnimation (0, Win1, false);
		Invoke ("Idle", anim.AnimationState.GetCurrent (0).animation.duration);
	}

	void OnLevelLose()
	{
		GrBtLose.SetActive (true);
		GrBtLose.GetComponent<GrButtonLose> ().Show ();
		GrBtWin.SetActive (false);
		state = 0;
		anim.AnimationState.SetAnimation (0, Lose, false);
		Invoke ("Idle", anim.AnimationState.GetCurrent (0).animation.duration);
	}

	void Idle()
	{
		switch (state) {
		case 0:
			anim.AnimationState.SetAnimation (0, LoseIdle, true);
			break;
		case 1:
			anim.AnimationState.SetAnimation (0, WinIdle1, true);
			break;
		case 2:
			anim.AnimationState.SetAnimation (0, WinIdle2, true);
			break;
		case 3:
			anim.AnimationState.SetAnimation (0, WinIdle3, true);
			break;
		}
	}
}
