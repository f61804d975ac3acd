/*
 * Runs a single level scene. On wake it loads the saved character prefab and hands it to the
 * camera; on start it loads the current map and subscribes to the win, lose and boss events. Coin,
 * star and bullet changes are written to saved data and mirrored to the UI. The pause, shop and
 * end-of-level flows share the CanMove, IsPause and state fields together with Time.timeScale, and
 * the button handlers leave through the Loading, SelectMap or Home scenes. IndexLevel, which keys
 * most saved values, is copied from LevelManager in Init, so it keeps its inspector value when
 * isTest is set.
 */
using UnityEngine;
using System.Collections;
using MoreMountains.Tools;
using System.Collections.Generic;
using System.Linq;
using Com.LuisPedroFonseca.ProCamera2D;
using PathologicalGames;
using Rooster;
using UnityEngine.SceneManagement;
namespace MoreMountains.CorgiEngine
{
	public class GameManager : MonoBehaviour
	{
		public static GameManager Instance;
		/// <summary>
		/// Pause and Play are only set while the state is neither Win nor Lose, so a finished level
		/// keeps its result while paused.
		/// </summary>
		public enum GameState
		{
			Play,
			Pause,
			Win,
			Lose
		}

		[HeaderAttribute("===  Star =====")]
		public int starCount;
		public bool CanMove = true;
		public int Points { get; private set; }
		public float TimeScale { get; private set; }
		public bool StoredLevelMapPosition { get; set; }
		public Vector2 LevelMapPosition { get; set; }
		protected float _savedTimeScale = 1f;
		[HideInInspector]
		public int CurrentEarnCoin;
		public int BonusCoin;
		public GameObject _Camera;
		public CharacterBehavior Player;
		public bool IsPause;
		public int LevelCurrent;
		public int WorldCurrent;
		public int IndexLevel;
		public bool isTest;

		[HeaderAttribute("===  Sound Fx =====")]
		public AudioClip SoundLoseLevel;
		public AudioClip SoundWinLevel;
		public AudioClip SoundTouch;

		public GameState state;
		[HideInInspector]
		public List<StarKey> listStar;
		// Kept so OnDestroy removes the same listeners Start registered.
		System.Action<Component, object> onLevelWin, onLevelLose, onPlayerSeeBoss;

		void Awake()
		{
			if (Instance == null)
			{
				Instance = this;
			}
			else
			{
				Destroy(gameObject);
			}

			int characterIndex = PlayerPrefs.GetInt("IndexCharacterCurrent");
			// The prefab path comes from the saved index; for example, index 2 loads
			// Character/NV2, and the camera then follows it with a (1, 2) offset.
			GameObject playerObject = Instantiate(Resources.Load("Character/NV" + characterIndex), Vector3.zero, Quaternion.identity) as GameObject;
			this.Player = playerObject.GetComponent<CharacterBehavior>();

			this._Camera.GetComponent<ProCamera2D>().AddCameraTarget(this.Player.transform, 1, 1, 0, new Vector2(1, 2));
		}

		protected virtual void Start()
		{
			Init();
			this.RegisterListener(EventID.OnLevelWin, onLevelWin = (sender, param) => {
				StartCoroutine(OnLevelWin());
			});
			this.RegisterListener(EventID.OnLevelLose, onLevelLose = (sender, param) => {
				StartCoroutine(OnLevelLose());
			});
			this.RegisterListener(EventID.OnPlayerSeeBoss, onPlayerSeeBoss = (sender, param) => {
				StartCoroutine(OnPlayerSeeBoss());	
			});		
		}

		void Init()
		{
			CanMove = true;
			IsPause = false;
			if(!isTest)
			{
				WorldCurrent = GameData.GetMapCurrent();
				LevelCurrent = GameData.GetLevelCurrent();

				// Levels are numbered seven per world, so world 2 level 3 gives 10; a saved flag
				// for that number loads the -Sub variant of the map prefab.
				int IndexInSceneMap = LevelCurrent + (WorldCurrent - 1) * 7;

				if (PlayerPrefs.GetInt("IsCheckPointInSubLevel" + IndexInSceneMap) == 1)
				{				
					Instantiate(Resources.Load("Map/" + GameData.LevelNext + "-Sub"), Vector3.zero, Quaternion.identity);
				}
				else
				{				
					Instantiate(Resources.Load("Map/" + GameData.LevelNext), Vector3.zero, Quaternion.identity);
				}

				IndexLevel = LevelManager.Instance.IndexLevel;
			}
		}

		public void OnPlayerBulletChanged(int param)
		{
			GameData.SetAmountBulletCurrent(param);
            UIManager.Instance.UpdateBulletAmount(param);
		}

		/// <summary>
		/// CurrentEarnCoin and the saved total grow by one per call, while the coin balance grows
		/// by value.
		/// </summary>
		public void AddCoin(int value)
		{		
			CurrentEarnCoin += 1;		
			GameData.Coin += value;								
			GameData.SaveCoin(GameData.Coin);
			GameData.SaveTotalCoin(GameData.GetTotalCoin() + 1);
            UIManager.Instance.UpdateTextCoin(GameData.Coin);
		}

		public void OnUpdateCoin(int param)
		{
			GameData.Coin = param;
			GameData.SaveCoin(GameData.Coin);
            UIManager.Instance.UpdateTextCoin(param);		
		}

        public void UpdatePlayerHealth(float param)
        {
            UIManager.Instance.UpdatePlayerHealth(param);
        }

		/// <summary>
		/// The star count is saved per level, so LoadStar can restore it when the scene reloads.
		/// </summary>
		public	void OnPlayerEatStarKey()
		{
			starCount += 1;			
			PlayerPrefs.SetInt("StarCurrent" + IndexLevel, starCount);

            UIManager.Instance.UpdateStar(starCount);
		}

        public void OnPlayerEatKey()
        {
            Player.GetComponent<CharacterKeyManager>().EatKey();
        }

		public void ResetStar()
		{	
			starCount = 0;			
			PlayerPrefs.SetInt("StarCurrent" + IndexLevel,0);
		}

		/// <summary>
		/// Stars are sorted by x, and outside a sub level the first starCount of them are destroyed
		/// so collected stars do not return; the list must hold at least starCount stars.
		/// </summary>
		public void LoadStar()
		{
			starCount = PlayerPrefs.GetInt("StarCurrent" + IndexLevel);
            UIManager.Instance.UpdateStar(starCount);
			listStar = FindObjectsOfType<StarKey>().OrderBy(t => t.transform.position.x).ToList();

			if(!LevelManager.Instance.IsSubLevel)
			{
				for(int i = 0; i < starCount; i++)
				{
					Destroy(listStar[i].gameObject);
				}	
			}			
		}

		/// <summary>
		/// Fades the music down by 0.05 every 0.1 s, switches to track 1, then fades it back up to
		/// 0.7, shaking the "Main Camera" at each stage.
		/// </summary>
		IEnumerator OnPlayerSeeBoss()
		{
			GameObject.Find("Main Camera").GetComponent<ProCamera2DShake>().Shake();
			while (SoundManager.instance.GetSourceMusic().volume > 0)
			{
				SoundManager.instance.GetSourceMusic().volume -= 0.05f;
				yield return new WaitForSeconds(0.1f);
			}
			GameObject.Find("Main Camera").GetComponent<ProCamera2DShake>().Shake();
			SoundManager.instance.PlayMusicBG(1); 
			while (SoundManager.instance.GetSourceMusic().volume < 0.7f)
			{
				SoundManager.instance.GetSourceMusic().volume += 0.05f;
				yield return new WaitForSeconds(0.1f);
			}
			GameObject.Find("Main Camera").GetComponent<ProCamera2DShake>().Shake();
		}

		/// <summary>
		/// Ignored while the character is frozen or the shop is already open; opening the shop
		/// freezes and stops the character but leaves timeScale unchanged, unlike PauseScreen.
		/// </summary>
		public void OnShowShopInMap()
		{			
			if (!CanMove)
				return;

			if (UIManager.Instance.IsOpenGuiShop())
				return;			

			IsPause = true;
			SoundManager2.Instance.PlaySound(SoundTouch, transform.position);			
			UIManager.Instance.OpenGuiShop();
			this.PostEvent(EventID.OnGamePause);
			FreezeCharacter();
			StopMoveCharacter();
		}

		public void OnCloseShopInMap(bool IsPlaySound)
		{
			if (IsPlaySound)
				SoundManager2.Instance.PlaySound(SoundTouch, transform.position);

			UIManager.Instance.CloseGuiShop();

			this.PostEvent(EventID.OnGameUnPause);
			CanMove = true;
			IsPause = false;						
		}

		/// <summary>
		/// Freezes the character and sets timeScale to 0; ContinueScreen sets it back to exactly 1,
		/// not to a saved value.
		/// </summary>
		public void PauseScreen(bool IsPlaySound)
		{
			if (IsPlaySound) 
				SoundManager2.Instance.PlaySound(SoundTouch, transform.position);			

			FreezeCharacter();

			if (state != GameState.Win && state != GameState.Lose)
				state = GameState.Pause;

			UIManager.Instance.OpenGuiPause();
			this.PostEvent(EventID.OnGamePause);
			IsPause = true;

			Time.timeScale = 0;
		}

		public void ContinueScreen(bool IsPlaySound)
		{
			if (IsPlaySound) 
				SoundManager2.Instance.PlaySound(SoundTouch, transform.position);

			if (state != GameState.Win && state != GameState.Lose)
				state = GameState.Play;

			UIManager.Instance.CloseGuiPause();

			this.PostEvent(EventID.OnGameUnPause);
			CanMove = true;
			IsPause = false;

			Time.timeScale = 1;
		}	

        /// <summary>
        /// Each loss increments a per-level death counter, and analytics receive a failure report
        /// only when the previous count was 0. A 0.4 slow motion lasting about thirty scaled frames
        /// comes before the lose screen.
        /// </summary>
        IEnumerator OnLevelLose()
        {
            int dieNumber = PlayerPrefs.GetInt("DieNumber" + IndexLevel);
            PlayerPrefs.SetInt("DieNumber" + IndexLevel, dieNumber + 1);

            FreezeCharacter();
            StopMoveCharacter();
            Time.timeScale = 0.4f;
            yield return new WaitForSeconds(Time.deltaTime * 30);
            Time.timeScale = 1;

            if (dieNumber == 0)
            {
                GoogleAnalyticManager.Instance.ReportEvent(EventCategory.LevelFailV6, "LevelFail" + LevelCurrent + " World " + WorldCurrent);
            }

            SoundManager2.Instance.PlaySound(SoundLoseLevel, transform.position);
            state = GameState.Lose;
            UIManager.Instance.OnLevelLose();

            GPSManager.Instance.PutTotalCoin();
        }

		/// <summary>
		/// Unlocks the next level before paying the reward. A first win pays 100 plus 10 per level
		/// after the first, and later wins pay a tenth of that; for example, IndexLevel 5 gives
		/// 140, then 14. At least 1 star is awarded, and the saved best is only replaced by a
		/// higher count.
		/// </summary>
		IEnumerator OnLevelWin()
		{					
			FreezeCharacter();
			StopMoveCharacter();
			StartCoroutine(Player.GetComponent<MainCharacter>().GoLaudai());
			UnlockNextLevel();		

			if(PlayerPrefs.GetInt("FirstWinLevel" + IndexLevel) == 0)
			{
				PlayerPrefs.SetInt("FirstWinLevel" + IndexLevel, 1);
				BonusCoin = 100 + (LevelManager.Instance.IndexLevel - 1) * 10;
			}
			else
			{
				BonusCoin = (100 + (LevelManager.Instance.IndexLevel - 1) * 10) / 10;
			}
												
			OnUpdateCoin(GameData.Coin + BonusCoin);						
			LevelManager.Instance.Reset();         
            yield return new WaitForSeconds(1); 
            SoundManager2.Instance.PlaySound(SoundWinLevel, transform.position);
			if (starCount <= 1)
				starCount = 1;

			if (starCount > GameData.GetStarLevel(this.WorldCurrent, this.LevelCurrent))
				GameData.SetStarLevel(this.WorldCurrent, this.LevelCurrent, starCount);

            GoogleAnalyticManager.Instance.ReportEvent(EventCategory.LevelPassedV6, "LevelPassed " + LevelCurrent + " World " + WorldCurrent);

            state = GameState.Win;
            UIManager.Instance.OnLevelWin(starCount);

            GPSManager.Instance.PutTotalCoin();
            GPSManager.Instance.PutLevel();
            GPSManager.Instance.PutTotalStar();
		}

		/// <summary>
		/// Level 7 ends a world: from world 4 nothing is unlocked, otherwise level 1 of the next
		/// world is unlocked.
		/// </summary>
		void UnlockNextLevel()
		{
			if(LevelCurrent == 7)
			{
				if(WorldCurrent + 1 <= 4)
					GameData.UnlockLevel(WorldCurrent + 1, 1);
			}
			else
			{
				GameData.UnlockLevel(WorldCurrent, LevelCurrent + 1);
			}
		}

		/// <summary>
		/// Pays the level bonus plus the collected coins once more, then doubles both fields.
		/// </summary>
		public void DoubleCoin()
		{
			SoundManager2.Instance.PlaySound(SoundTouch, transform.position);
			OnUpdateCoin(GameData.Coin + BonusCoin + CurrentEarnCoin);
			BonusCoin *= 2;
			CurrentEarnCoin *= 2;
		}

		/// <summary>
		/// Resumes play after a loss by closing the finish screen, raising the relife event and
		/// letting LevelManager reposition the player.
		/// </summary>
		public void Relife()
		{
			CanMove = true;
            state = GameState.Play;
            UIManager.Instance.CloseGuiFinishLevel();

			this.PostEvent(EventID.OnPlayerRelife);			
			LevelManager.Instance.InitPlayerPosition();		

		}

		/// <summary>
		/// Escape closes the open overlay in the order shop, rate popup, pause; otherwise it
		/// pauses, unless the finish screen is shown.
		/// </summary>
		void Update()
		{
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				if (UIManager.Instance.IsOpenGuiShop())
				{
					OnCloseShopInMap(false);
				}				
				else if (UIManager.Instance.IsPopupRateOpen())
				{
					NoRateGame();
				}
				else if (UIManager.Instance.IsOpenGuiPause())
				{
					ContinueScreen(false);
				}
				else if (!UIManager.Instance.IsOpenGuiFinishLevel())
				{
					PauseScreen(false);					
				}
			}
		}

		void ShowDialogQuit()
		{			
            UIManager.Instance.ShowDialogQuit();
		}

		public void QuitGame()
		{
			Application.Quit();
		}

		public void CloseDialogQuit()
		{
            UIManager.Instance.CloseDialogQuit();
		}

		void OnDestroy()
		{
			this.RemoveListener(EventID.OnLevelWin, onLevelWin);
			this.RemoveListener(EventID.OnLevelLose, onLevelLose);
			this.RemoveListener(EventID.OnPlayerSeeBoss, onPlayerSeeBoss);
		}		

		public virtual void Reset()
		{			
			Points = 0;
			TimeScale = 1.0f;	
			CanMove = false;					
		}

		/// <summary>
		/// Spawns pooled coins at T, each pushed sideways by up to ±120 and upward by 150 to 200,
		/// and marks them as pooled.
		/// </summary>
		public virtual void CreatCoins(int NumberCoin, Transform T)
		{			
			for (int i = 1; i <= NumberCoin; i++)
			{
				Transform coin = PoolManager.Pools["Item"].Spawn("CoinPool", T.position, Quaternion.identity);
				coin.gameObject.SetActive(true);
				coin.GetComponent<Rigidbody2D>().AddForce(new Vector2(Random.Range(-120, 120), Random.Range(150, 200)));
				coin.GetComponent<Rigidbody2D>().gravityScale = 1f;
				coin.GetComponent<Coin>().IsPool = true;
			}
		}

		/// <summary>
		/// Only one previous scale is kept, so a second call before ResetTimeScale overwrites it.
		/// </summary>
		public virtual void SetTimeScale(float newTimeScale)
		{
			_savedTimeScale = Time.timeScale;
			Time.timeScale = newTimeScale;			
		}

		public virtual void ResetTimeScale()
		{
			Time.timeScale = _savedTimeScale;
		}

		public void FreezeCharacter()
		{
			CanMove = false;				
		}

		public void StopMoveCharacter()
		{
			Player.SetHorizontalMove(0);
			Player.SetVerticalMove(0);
		}

		public void OnButtonMainClick()
		{
			SoundManager2.Instance.PlaySound(SoundTouch, transform.position);
			// Restores the scale saved by SetTimeScale, which is 1 if that was never called,
			// before leaving the scene.
			ResetTimeScale();            
            AdmobManager.Instance.ShowInterstitial();
			SceneManager.LoadScene("Home");
		}

		public void OnButtonNextMapClick()
		{
			SoundManager2.Instance.PlaySound(SoundTouch, transform.position);			
			ResetTimeScale();

			// The rate popup is offered at most once per level and never again after rating;
			// otherwise the game moves on with an ad.
			if(LevelManager.Instance.ShowRateGame && PlayerPrefs.GetInt("ShowRateGame") == 0 && PlayerPrefs.GetInt("ShowRateGameInLv" + IndexLevel) == 0)
			{
				PlayerPrefs.SetInt("ShowRateGameInLv" + IndexLevel, 1);
                UIManager.Instance.CloseGuiFinishLevel();
				UIManager.Instance.ShowPopupRate();
			}
			else
			{							
				NextScreen(true);			
			}                            
		}

		/// <summary>
		/// Goes past level 7 to level 1 of the next world, or to map select after world 4; for
		/// example, world 2 level 7 saves world 3 level 1 and loads Loading.
		/// </summary>
		void NextScreen(bool IsShowAds)
		{			
			GameData.LevelNext = LevelManager.Instance.LevelNext;						

			if (LevelCurrent + 1 > 7)
			{
				if (WorldCurrent + 1 > 4)
				{	
					if(IsShowAds) 
                        AdmobManager.Instance.ShowInterstitial();					
					
					SceneManager.LoadScene("SelectMap");
				}
				else
				{
					GameData.SetLevelCurrent(1);
					GameData.SetMapCurrent(WorldCurrent + 1);
					if(IsShowAds)					
						AdmobManager.Instance.ShowInterstitial();
					
					SceneManager.LoadScene("Loading");
				}
			}

			else
			{
				GameData.SetLevelCurrent(LevelCurrent + 1);
				if(IsShowAds)					
					AdmobManager.Instance.ShowInterstitial();
				
				SceneManager.LoadScene("Loading");
			}
		}

		public void RateGame()
		{
			SoundManager2.Instance.PlaySound(SoundTouch, transform.position);
			PlayerPrefs.SetInt("ShowRateGame", 1);
			Application.OpenURL("market://details?id=com.example.platformer");			
                UIManager.Instance.ClosePopupRate();
				
				NextScreen(false);
		}

		public void NoRateGame()
		{
			SoundManager2.Instance.PlaySound(SoundTouch, transform.position);
			UIManager.Instance.ClosePopupRate();
			NextScreen(false);			
		}

		/// <summary>
		/// Resets LevelManager and the level's saved stars, so the replay starts with none.
		/// </summary>
		public void OnButtonReplayClick()
		{
			SoundManager2.Instance.PlaySound(SoundTouch, transform.position);
			LevelManager.Instance.Reset();
			ResetStar();
			ResetTimeScale();			
            AdmobManager.Instance.ShowInterstitial();
			SceneManager.LoadScene("Loading");
		}

		public void OnButtonMapClick()
		{
			SoundManager2.Instance.PlaySound(SoundTouch, transform.position);
			ResetTimeScale();
            AdmobManager.Instance.ShowInterstitial();
			SceneManager.LoadScene("SelectMap");
		}
	}
}
