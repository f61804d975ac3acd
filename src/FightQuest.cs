/*
 * Runs an arena fight. When the player walks between BoundLeft and BoundRight, the bounds go to
 * the StaticEnvironment layer, the camera is clamped to them and a "Fight" image animates in,
 * after which a random batch of enemies spawns at PositionClones slots. Each enemy's Health is
 * given its slot through SetFight. OnEnemyDieOnFight frees that slot, counts the kill and spawns a
 * replacement from Enemies until the kill count reaches the starting config count. ShowGoEffect
 * then releases the bounds, widens the camera back to its initial limits and pulses a "Go" image,
 * which Update hides once the player is past the right bound.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MoreMountains.CorgiEngine;
using PathologicalGames;
using DG.Tweening;
using UnityEngine.UI;
using Com.LuisPedroFonseca.ProCamera2D;

public class FightQuest : MonoBehaviour
{
	#region data 
	GameObject FightImage, GoImage;
	[Header ("Bounds")]
	public Transform BoundLeft;
	public Transform BoundRight;
	[Header ("Transforms, Where Enemy Init")]
	public PositionClone[] PositionClones;
	public List<EnemyConfig> Enemies;
	[Header("Number Enemy Max Can Show In Screen")]
	public int MinEnemyShow,MaxEnemyShow,MaxEnemyShootInScreen,CurrentEnemyShootInScreen;
	int TotalEnemesShow;
	GameObject _Camera;
	GameObject _Player;
	float RightBoundaryInit, LeftBoundaryInit;
	/// <summary>
	/// Set once in Start from Enemies.Count, before CreatEnemy begins removing configs, so it keeps
	/// the total number of kills the fight needs.
	/// </summary>
	private float EnemyNeedClean;
	private int EnemiesKilled;
	[HideInInspector]
	public bool IsShowFightEffect;
	private bool IsFightQuestDone;

	private int indexPos;
	/// <summary>
	/// Indexed by enemy type minus one, so these eleven names cover types 1 through 11.
	/// </summary>
	private string[] enemyPoolNames = {
		"MO1Enemy","MO2Enemy","MO3Enemy","MO4Enemy","MO5Enemy","MO6Enemy","MushroomEnemy","SnailEnemy","TurtleEnemy","ChuotChui","MO7Enemy"
	};
	#endregion

	#region init
	void Start () {
		_Camera = GameManager.Instance._Camera;
		_Player = GameManager.Instance.Player.gameObject;
		// These are read from scene objects found by name, not from the BoundLeft and BoundRight
		// fields; ChangeBoundCameraEff restores the camera to these x values.
		RightBoundaryInit = GameObject.Find("BoundRight").transform.position.x;
		LeftBoundaryInit =GameObject.Find("BoundLeft").transform.position.x;

		FightImage =GameObject.Find("FightQuestImageGr").transform.GetChild(0).gameObject;
		GoImage =GameObject.Find("FightQuestImageGr").transform.GetChild(1).gameObject;
		EnemyNeedClean = Enemies.Count;
		// On relife before the fight is done, the bounds move to layer "BoundFightQuest". Update
		// switches them back to StaticEnvironment on later frames while the player stays inside.
		this.RegisterListener (EventID.OnPlayerRelife, (sender, param) => OnPlayerRelife ());
	}

	void OnPlayerRelife(){
		if (!IsFightQuestDone) {
			BoundLeft.gameObject.layer = LayerMask.NameToLayer ("BoundFightQuest");
			BoundRight.gameObject.layer = LayerMask.NameToLayer ("BoundFightQuest");
		}
	}
	#endregion

	void OnEnemyDieOnFightPosition(int positionId){
		PositionClones [positionId].Value = 0;
	}

	/// <summary>
	/// enemyId is the type handed to Health.SetFight, so 5 and 6 match the shooter check in
	/// CreatEnemy. Example: with 6 configs, the sixth kill calls ShowGoEffect instead of spawning.
	/// </summary>
	public void OnEnemyDieOnFight(int enemyId , int positionId){
		PositionClones [positionId].Value = 0;
		if (enemyId == 5 || enemyId == 6) {
			CurrentEnemyShootInScreen--;
		}
		EnemiesKilled++;
		if (EnemiesKilled == EnemyNeedClean) {
			ShowGoEffect ();
		} else {
			if (Enemies.Count > 0) {
				CreatEnemy ();
			}
		}
	}

	void ShowGoEffect(){
		IsFightQuestDone = true;
		// Layer 0 is Unity's Default layer, which takes the bounds off StaticEnvironment.
		BoundRight.gameObject.layer = 0;
		BoundLeft.gameObject.layer = 0;
		StartCoroutine (ChangeBoundCameraEff ());
		GoImage.gameObject.SetActive (true);
		GoImage.GetComponent<RectTransform>().DOScale(new Vector3(0.85f,0.85f,1), 0.5f).SetEase(Ease.Linear).SetLoops(-1,LoopType.Yoyo);
	}

	/// <summary>
	/// Raises the camera's right limit by 0.1 per step until it passes RightBoundaryInit; going
	/// from 20 to 30 takes about 100 steps. A wait that short lasts at least a frame. The left
	/// limit is restored in one jump only after that.
	/// </summary>
	IEnumerator  ChangeBoundCameraEff(){
		float rightBoundary = _Camera.GetComponent<ProCamera2DNumericBoundaries> ().RightBoundary;
		while(rightBoundary <= RightBoundaryInit) {
			rightBoundary += 0.1f;
			_Camera.GetComponent<ProCamera2DNumericBoundaries> ().RightBoundary = rightBoundary;
			yield return new WaitForSeconds (0.005f);
		}
		_Camera.GetComponent<ProCamera2DNumericBoundaries> ().LeftBoundary = LeftBoundaryInit;
	}

	void Update () {
		if (!IsFightQuestDone) {
			// The 2-unit margins start the fight only once the player is well inside the arena.
			if (_Player.transform.position.x > BoundLeft.transform.position.x + 2) {
				if (_Player.transform.position.x < BoundRight.transform.position.x - 2) {
					if (!IsShowFightEffect) {
						IsShowFightEffect = true;
						ShowFightEffect ();
					} else {
						BoundLeft.gameObject.layer = LayerMask.NameToLayer ("StaticEnvironment");
						BoundRight.gameObject.layer = LayerMask.NameToLayer ("StaticEnvironment");

						_Camera.GetComponent<ProCamera2DNumericBoundaries> ().LeftBoundary = BoundLeft.transform.position.x;
						_Camera.GetComponent<ProCamera2DNumericBoundaries> ().RightBoundary = BoundRight.transform.position.x;
					}
				}
			}
		}

		// Hides the Go image once the player is more than 1 unit past the right bound, whether or
		// not the fight is done.
		if(_Player.transform.position.x > (BoundRight.transform.position.x + 1)){
			if(GoImage.activeInHierarchy){
				GoImage.SetActive(false);
			}
		}
	}

	void ShowFightEffect(){
		BoundLeft.gameObject.layer = LayerMask.NameToLayer("StaticEnvironment");
		BoundRight.gameObject.layer = LayerMask.NameToLayer("StaticEnvironment");

		_Camera.GetComponent<ProCamera2DNumericBoundaries> ().LeftBoundary = BoundLeft.transform.position.x;
		_Camera.GetComponent<ProCamera2DNumericBoundaries> ().RightBoundary = BoundRight.transform.position.x;

		FightImage.transform.localScale = Vector3.zero;
		FightImage.GetComponent<Image> ().color = new Color (1,1,1,1);
		FightImage.gameObject.SetActive (true);

		// Scales the image from 0 to 1 over 1 s after a 0.5 s delay, then fades it out over 1 s
		// after another 1 s delay, so the enemies appear about 3.5 s after the fight starts.
		FightImage.GetComponent<RectTransform> ().DOScale (new Vector3 (1f, 1f, 1), 1f).SetEase (Ease.Linear).SetDelay (0.5f).OnComplete (() => {
			FightImage.GetComponent<Image> ().DOColor (new Color (1f, 1f, 1f, 0f), 1f).SetEase (Ease.Linear).SetDelay (1).OnComplete (() => {
				// Random.Range with ints excludes its max, and the bound is redrawn on each pass;
				// with Min 2 and Max 5 each draw is 2 to 3. CreatEnemy can also return without
				// spawning.
				for (int i = 0; i < Random.Range(MinEnemyShow,MaxEnemyShow - 1); i++) {
					CreatEnemy ();
				}
				FightImage.gameObject.SetActive (false);
			});
		});
	}

	/// <summary>
	/// Spawns one enemy at the next free slot, going round the slots in turn; a taken slot moves on
	/// and retries. With no config left or every slot taken nothing spawns; the next kill tries again.
	/// </summary>
	void CreatEnemy(){
		if (TotalEnemesShow >= MaxEnemyShow || Enemies.Count == 0 || !System.Array.Exists (PositionClones, p => p.Value == 0)) {
			return;
		}
		// The slot being checked is kept before indexPos advances, so the enemy spawns there and
		// the next call starts at the following slot.
		int posIndex = indexPos;
		if (PositionClones [posIndex].Value == 0) {
			// The chosen config is removed after a spawn, so each config spawns at most once.
			int configIndex = Random.Range (0, Enemies.Count);
			// type is 1-based into enemyPoolNames: type 1 spawns "MO1Enemy".
			int enemyId = Enemies[configIndex].type;
			if (enemyId == 5 || enemyId == 6) {
				// At the shooter cap a new random config is drawn while one that is not a shooter is
				// left, else nothing spawns until a shooter dies; with one config left the cap is
				// ignored so the fight can finish.
				if (CurrentEnemyShootInScreen >= MaxEnemyShootInScreen && Enemies.Count > 1) {
					if (Enemies.Exists (e => e.type != 5 && e.type != 6)) {
						CreatEnemy ();
					}
				} else {
					indexPos ++;
					if (indexPos > PositionClones.Length - 1) {
						indexPos = 0;
					}
					CurrentEnemyShootInScreen ++;
					Transform enemy = PoolManager.Pools ["Enemy"].Spawn (enemyPoolNames [enemyId - 1], PositionClones [posIndex].T.transform.position, Quaternion.identity);
					Health health = enemy.GetComponent<Health> ();
					health.SetFight (enemyId, true,posIndex);
					// Marks the slot as taken; OnEnemyDieOnFight clears it through the posIndex
					// handed to SetFight.
					PositionClones [posIndex].Value = 1;
					Enemies.RemoveAt (configIndex);
				}
			} else {
				indexPos ++;
				if (indexPos > PositionClones.Length - 1) {
					indexPos = 0;
				}
				Transform enemy = PoolManager.Pools ["Enemy"].Spawn (enemyPoolNames [enemyId - 1], PositionClones [posIndex].T.transform.position, Quaternion.identity);
				Health health = enemy.GetComponent<Health> ();
				health.SetFight (enemyId, true,posIndex);
				PositionClones [posIndex].Value = 1;
				Enemies.RemoveAt (configIndex);
			}
		} else {
			// Ends at a free slot, since the check above returns when every slot is taken.
			indexPos ++;
			if (indexPos > PositionClones.Length - 1) {
				indexPos = 0;
			}
			CreatEnemy ();
		}
	}
}

[System.Serializable]
public class PositionClone{
	/// <summary>
	/// T is the spawn point; a Value of 0 means free and 1 means taken.
	/// </summary>
	public Transform T;
	public int Value;
}

[System.Serializable]
public class EnemyConfig{
	/// <summary>
	/// type picks enemyPoolNames[type - 1]; types 5 and 6 count toward the shooter cap.
	/// </summary>
	public int type;
}
