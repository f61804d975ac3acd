/*
 * Runs a level scene. On Start it takes the player and camera from GameManager and uses
 * PlayerPrefs to decide whether to resume or reset the saved checkpoint and stars. It then sets
 * camera bounds and on-screen controls by level type, places the player, and builds enemies and
 * items from JSON text assets as inactive pooled objects. Those objects wait in listdata, sorted
 * along the scroll axis, and Update activates them one at a time from the front as the player
 * nears, moving each to listshow. A coroutine shows the level title, or a countdown that starts
 * the player's automatic run in AutoRun levels.
 */
using UnityEngine;
using System.Collections;
using MoreMountains.Tools;
using System;
using System.Collections.Generic;
using System.Linq;
using PathologicalGames;
using LitJson;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

namespace MoreMountains.CorgiEngine
{   
	/// <summary>
	/// A class that acts as a base for all level managers, 
	/// maintaining a singleton instance, spawning the player and storing checkpoints
	/// </summary>
	public class LevelManager : MonoBehaviour 
	{
		/// <summary>
		/// Set in Awake only while empty, so the first LevelManager to wake keeps it and later ones
		/// never replace it.
		/// </summary>
		public static LevelManager Instance;		
		/// <summary>
		/// Chooses the movement config, the player state, which enemy loader runs and which
		/// on-screen controls are shown.
		/// </summary>
		public LevelType LevelType; 							// Dấu hiệu xác định loại map
		/// <summary>
		/// Default orders checkpoints and listdata by x and spawns by x distance; Portrait uses y
		/// for both.
		/// </summary>
		public LevelRotate LevelRotate;							// Hướng scroll của map
		public bool IsSubLevel;									// Kiểm tra map phụ hay map chính, map phụ ko hiện thị notice chạm vào key
		public GameObject SubLevelPrefab;						// Màn chơi bổ xung ở giữa map
		public bool ShowRateGame;								// Kiểm tra popup đánh giá game(chấm điểm) có hiển thị hay ko

		/// <summary>
		/// When true on a main level, LoadGameState takes the reset path even if a continue flag
		/// was saved.
		/// </summary>
		[HideInInspector]										// Có ép checkpoint về tại playing hay không
		public bool IsResetCheckPoint;							// Là true nếu chơi lại map bị die		
		/// <summary>
		/// Suffix for every PlayerPrefs key used here, so each level keeps its own progress; with
		/// IndexLevel 3 the checkpoint key is "IndexCheckPoint3".
		/// </summary>
		public int IndexLevel;						
		/// <summary>
		/// JSON array of entries; which fields each entry needs depends on LevelType. When null, no
		/// enemies are loaded.
		/// </summary>
		public TextAsset LevelConfigEnemy;						// File json config Enemy
		public TextAsset LevelConfigItem;						// File json config Item
		[HideInInspector]			
		public List<GameObject> listdata;						// list Enemy đang tồn tại và cần hiển thị theo checkpoint
		[HideInInspector]
		public List<GameObject> listshow; 						// list Enemy hiển thị lên game
		[Space(10)]
		[HideInInspector]				
		public CharacterBehavior _player;
		[HideInInspector]
		public GameObject _Camera;
		[HideInInspector]
		public List<CheckPoint> _checkpoints;
		/// <summary>
		/// Index into the sorted _checkpoints, read from PlayerPrefs; -1 means the player is not
		/// placed at any checkpoint.
		/// </summary>
		protected int _currentCheckPointIndex;	// Số index checkpoint hiện tại
		protected DateTime _started;			// Thời gian bắt đầu chơi level
		/// <summary>
		/// Measured from _started, which LoadLevelState sets; before that _started holds
		/// default(DateTime).
		/// </summary>
		public TimeSpan RunningTime
		{
			get { return DateTime.UtcNow - _started; }
		}
        /// <summary>
        /// When null, SendMessToFightQuest does nothing.
        /// </summary>
        public FightQuest fightquest;			// Mỗi level boss sẽ có Quest để add enemy cho boss đó khi được spawn ra
        public string LevelNext;				// Tên scene map tiếp theo sau khi hoàn thành level này
		/// <summary>
		/// Once set through SetSubmap, InitPlayerPosition hands placement to it instead of using
		/// checkpoints.
		/// </summary>
		[HideInInspector]
		public LoadSubMap submap;               // Submap

        private RectTransform _levelTitle;
        /// <summary>
        /// Stays false until the first Default-axis Update, which runs the one-time cull and then
        /// sets it.
        /// </summary>
        private bool IsLoadEnemy;
        /// <summary>
        /// Forwards an enemy death with its enemy and position ids, and is dropped when the level
        /// has no fight quest.
        /// </summary>
        public void SendMessToFightQuest(int enemyid, int positionid)
        {
            if (fightquest == null)
            {
                return;
            }
            fightquest.OnEnemyDieOnFight(enemyid, positionid);
        }

		//Khởi tạo Singleton Instance
		protected virtual void Awake()
		{
			// A second manager does not take over Instance and is not destroyed either.
			if (Instance == null)	{ Instance=this; }
			// UIManager.Instance must already exist when this Awake runs.
			UIManager.Instance.GetImageBackground();
		}

		// Chạy đầu tiên
		public virtual void Start()
		{
			// Order matters: later steps use _player and _Camera, LoadInfoCamera needs the camera,
			// and LoadLevelState reads the checkpoint index that LoadGameState may have just
			// zeroed.
			UpdateComponent();
			LoadGameState();
			LoadInfoCamera();
			LoadLevelState();
			// Runs after setup, so _player is already assigned when AutoRun calls SetAutoRun on
			// it.
			StartCoroutine(ShowLevelCurrentInfo());
		}

		// Show thông tin level hiện tại
		IEnumerator ShowLevelCurrentInfo()
		{
			// Main levels show the title. Sub-levels only hide the first child of Canvas3 after
			// half a second.
			if(IsSubLevel==false)
			{
				// Needs an object named LevelCurentText in the scene.
				_levelTitle = GameObject.Find("LevelCurentText").transform.GetComponent<RectTransform>();
				// Zero puts the title on screen; 1000 on y later moves it out of view.
				_levelTitle.anchoredPosition=Vector2.zero;
			// With map 2 and level 5 from GameData this reads "World 2-5".
			_levelTitle.GetChild(0).GetComponent<Text>().text= "World " + GameData.GetMapCurrent()+"-"+GameData.GetLevelCurrent();
				// For other level types the title stays up for 1.5 seconds in total.
				if(LevelType!=LevelType.AutoRun)
				{
					yield return new WaitForSeconds(0.5f);
					GameObject.Find("Canvas3").transform.GetChild(0).gameObject.SetActive(false);
					yield return new WaitForSeconds(1f);
					_levelTitle.anchoredPosition=new Vector2(0f,1000f);
				}
				else
				{
					// Timeline from start: 0.5s overlay hidden, 1.0s "3", 1.5s "2", 2.0s "1", 2.5s
					// "Run...", 3.0s title hidden and the run begins.
					yield return new WaitForSeconds(0.5f);
					GameObject.Find("Canvas3").transform.GetChild(0).gameObject.SetActive(false);
					yield return new WaitForSeconds(0.5f);
					_levelTitle.GetChild(0).GetComponent<Text>().text= "3";
					yield return new WaitForSeconds(0.5f);
					_levelTitle.GetChild(0).GetComponent<Text>().text = "2";
					yield return new WaitForSeconds(0.5f);
					_levelTitle.GetChild(0).GetComponent<Text>().text = "1";
					yield return new WaitForSeconds(0.5f);
					_levelTitle.GetChild(0).GetComponent<Text>().text = "Run...";
					yield return new WaitForSeconds(0.5f);
					_levelTitle.anchoredPosition=new Vector2(0f,1000f);
					// The player starts moving only once the countdown ends.
					_player.GetComponent<MainCharacter>().SetAutoRun();
				}
			}
			else
			{
				yield return new WaitForSeconds(0.5f);
				GameObject.Find("Canvas3").transform.GetChild(0).gameObject.SetActive(false);
			}
		}

        // Lấy nhân vật chính và camera từ GameManager mà ko cần phải kéo từ ngoài
		private void UpdateComponent()
		{
			// The player is always taken from GameManager when it has one; otherwise _player keeps
			// whatever was already assigned.
			if (GameManager.Instance.Player != null)
			{
				_player = GameManager.Instance.Player;
				UpdatePlayerComponent();
			}

			// The camera is taken only when none is assigned yet.
			if (_Camera == null)
			{
				_Camera = GameManager.Instance._Camera;
			}
		}
		
		// Update các states của nhân vật chính theo level
		private void UpdatePlayerComponent()
		{
			// AutoRun uses the default movement config; its automatic run is started later by the
			// countdown coroutine.
			switch (LevelType)
			{
				case LevelType.Default: _player.GetComponent<MainCharacter>().LoadMovementDefaultConfig();break;
				case LevelType.Fly: _player.GetComponent<MainCharacter>().LoadMovementFlyConfig();break;
				case LevelType.Swim:  _player.GetComponent<MainCharacter>().LoadMovementSwimConfig();break;
				case LevelType.AutoRun:  _player.GetComponent<MainCharacter>().LoadMovementDefaultConfig();break;
			}
		}

		// Load game trạng thái game, nếu bị die reset checkpoint vế 0 và star về 0
        private void LoadGameState()		
        {
            // A missing PlayerPrefs key reads as 0, so a first play of a main level takes this
            // reset path. Sub-levels never do.
            if (!IsSubLevel && (IsResetCheckPoint || (PlayerPrefs.GetInt("PlayGameContinue"+IndexLevel)==0))) 	// PlayerPrefs.GetInt("PlayGameContinue") : Bị die
            {
                Reset(); // Reset checkpoint tại map cài đặt
                GameManager.Instance.ResetStar(); // Reset số sao nhận được về 0
            }
            else
            {
                // Consumes the continue flag, so the next load resets unless the flag is set to a
                // non-zero value again first.
                PlayerPrefs.SetInt("PlayGameContinue"+IndexLevel, 0);
                GameManager.Instance.LoadStar(); // Load số sao nhận được ở level
            }
        }

        // Load trang thái cho một số level đặc biệt
        private void LoadLevelState()
        {
			// AutoRun and Default both get SetDefault.
			if (LevelType == LevelType.Swim) 
			{
				_player.GetComponent<CharacterBehavior>().SetSwim();
			} else if (LevelType == LevelType.Fly) 
			{
				_player.GetComponent<CharacterBehavior>().SetFly();
			} else {
				_player.GetComponent<CharacterBehavior>().SetDefault();
			}

			// Load vị trí của các Checkpoint trong level ra list
            if(LevelRotate==LevelRotate.Default)
            {
                // Sorting left to right makes a saved index name the same checkpoint on every
                // load.
                _checkpoints = FindObjectsOfType<CheckPoint>().OrderBy(t => t.transform.position.x).ToList();
            }
            else if(LevelRotate==LevelRotate.Portrait)
            {
                _checkpoints = FindObjectsOfType<CheckPoint>().OrderBy(t => t.transform.position.y).ToList();
            }
            // Read after LoadGameState, so a reset level gets 0 here.
            _currentCheckPointIndex = PlayerPrefs.GetInt("IndexCheckPoint"+ IndexLevel);
            _started = DateTime.UtcNow;

            
            // Runs before the loaders; Update's first Default-axis frame then culls objects behind
            // this spawn point.
            InitPlayerPosition(); //Khởi tạo vị trí của user ở checkpoint hiện tại
            LoadConfigEnemy();
            LoadConfigItem();

            // Enemies and items are appended in file order, so one combined sort is needed;
            // entries at x 30, 12 and 50 become 12, 30, 50.
            if(LevelRotate==LevelRotate.Default)
            {
                listdata = listdata.OrderBy(t => t.transform.position.x).ToList();
            }
            else if(LevelRotate==LevelRotate.Portrait)
            {
                listdata = listdata.OrderBy(t => t.transform.position.y).ToList();
            }
        }

		// Reset Checkpoint về 0
		public void Reset()
		{
			// Sets both the checkpoint index and the die count for this level to 0.
			PlayerPrefs.SetInt("IndexCheckPoint"+ IndexLevel, 0);
			PlayerPrefs.SetInt("DieNumber"+ IndexLevel, 0);
		}

		// Gán thông tin khi submap được chui vào
		public void SetSubmap(LoadSubMap sb)
		{
			submap = sb;
		}

		// Khởi tạo vị trí của character ở checkpoint đúng
		public void InitPlayerPosition()
		{
			// Uses checkpoints on the main map, and the submap's own placement otherwise.
			if (submap == null)
			{
				// Reads the index again, since this method can run outside Start after PlayerPrefs
				// has changed.
				_currentCheckPointIndex = PlayerPrefs.GetInt("IndexCheckPoint"+IndexLevel);
				// Any other value must be a valid index into _checkpoints.
				if(_currentCheckPointIndex != -1){
					_checkpoints[_currentCheckPointIndex].SpawnPlayer(_player); 	// Lấy vị trí x,y của checkpoint theo biến ở label player
	                // Beyond the first checkpoint on a horizontal level, the camera's left bound
	                // is set 3 units behind the checkpoint. A checkpoint at x 40 gives a bound of
	                // 37, and BoundLeft is moved to match so a later LoadBound reads 37 too.
	                if (_currentCheckPointIndex>0 && LevelRotate==LevelRotate.Default)
	                {
	                    _Camera.GetComponent<Com.LuisPedroFonseca.ProCamera2D.ProCamera2DNumericBoundaries>().LeftBoundary=_checkpoints[_currentCheckPointIndex].transform.position.x-3f;
	                    GameObject.Find("BoundLeft").transform.position= _checkpoints[_currentCheckPointIndex].transform.position - new Vector3(3f,0,0);
	                }
				}
			}
			else // Map là sub map
			{
				submap.InitPosition();
			}
		}

		// Set checkpoint tại map chính để vào map phụ
		public void ResetCheckPointToLoadSubLevel()
		{
			// Sends the main map back to its first checkpoint and marks in PlayerPrefs that the
			// checkpoint belongs to a sub-level.
			PlayerPrefs.SetInt("IndexCheckPoint"+ IndexLevel, 0);
			PlayerPrefs.SetInt("IsCheckPointInSubLevel"+IndexLevel, 1);
		}

		void Update()
		{
            // Portrait levels activate at most one object per frame and never drop passed ones.
            if(LevelRotate==LevelRotate.Portrait)
            {
                if(listdata.Count>0) // UTIL : Load enemy ở spawn khi đúng tọa độ
                {
                    // Activates once the player's y plus 15 passes the object's y; with the player
                    // at y 10, an object at y 24 is shown because 25 > 24.
                    if(_player.transform.position.y+15>listdata[0].transform.position.y)
                    {
                        listdata[0].SetActive(true);
                        listshow.Add(listdata[0].gameObject);
                        listdata.RemoveAt(0);
                    }
                }
            }
            else if(LevelRotate==LevelRotate.Default)
            {
                //Đặc biêt, lần đầu tiên xóa hết enemy có vị trí nhỏ hơn player vì player có thể khởi tạo ở checkpoint cao hơn cả 0
                if(IsLoadEnemy==false) 
                {
                    IsLoadEnemy=true;

                    if(listdata.Count>0)
                    {
                        // Null entries are removed too. The loop stops at the first entry ahead of
                        // the player, which is valid because the list is sorted.
                        while(listdata.Count>0 && (listdata[0]==null || _player.transform.position.x>listdata[0].transform.position.x))
                        {
                            if(listdata[0]==null)
                            {
                                listdata.RemoveAt(0);
                            }
                            else if(_player.transform.position.x>listdata[0].transform.position.x)
                            {
                                {
                                    // Passed objects go back through their PoolObject rather than
                                    // being activated.
                                    listdata[0].GetComponent<PoolObject>()._OnDisable();
                                    listdata.RemoveAt(0);
                                }
                            }
                        }
                    }
                }
                else // kiểm tra enemy nếu dưới nó từ player + 20unit sẽ spawn ra
                {
                    if(listdata.Count>0)
                    {
                        // The spawn window reaches 20 units ahead, one object per frame. With the
                        // player at x 10, an object at x 28 is shown (30 > 28), while one at x 31
                        // waits.
                        if(_player.transform.position.x + 20 > listdata[0].transform.position.x)
                        {
                            // Only entries still ahead of the player are shown. An entry already
                            // passed is dropped, as at the first check, so it cannot block the rest.
                            if(_player.transform.position.x<listdata[0].transform.position.x)
                            {
                                listdata[0].SetActive(true);
                                listshow.Add(listdata[0].gameObject);
                                listdata.RemoveAt(0);
                            }
                            else
                            {
                                listdata[0].GetComponent<PoolObject>()._OnDisable();
                                listdata.RemoveAt(0);
                            }
                        }
                    }
                }

            }
			
		}

        private void LoadConfigEnemy()
        {
            // AutoRun has no loader, so its enemy file is ignored.
            if(LevelConfigEnemy==null)
            {
                return;
            }
            if(LevelType==LevelType.Default)
            {
                LoadEnemyLevelDefault();
            }
            else if(LevelType==LevelType.Swim)
            {
                LoadEnemyLevelSwim();
            }
            else if(LevelType==LevelType.Fly)
            {
                LoadEnemyLevelFly();
            }
        }

        private void LoadEnemyLevelDefault()
        {
            // The entry's "type" is a 1-based index into this array: 1 gives "MO1Enemy" and 13
            // gives "Skeleton".
            string[] listname = {"MO1Enemy","MO2Enemy","MO3Enemy","MO4Enemy","MO5Enemy","MO6Enemy","MushroomEnemy","SnailEnemy","TurtleEnemy","ChuotChuiEnemy","MO7Enemy","ThanlanEnemy","Skeleton"};
                
            JsonData listconfig = JsonMapper.ToObject(LevelConfigEnemy.text);

            for(int i=0;i<listconfig.Count;i++)
            {
                // "name" only decides which component gets the key flag; names other than "Enemy"
                // and "Skeleton" spawn without one.
                string type = listconfig[i]["name"].ToString();
                int typeenum = int.Parse(listconfig[i]["type"].ToString());
                float pos_x = float.Parse(listconfig[i]["pos_x"].ToString());
                float pos_y = float.Parse(listconfig[i]["pos_y"].ToString());
                // bool.Parse accepts only true/false text, in any letter case.
                bool isKey = bool.Parse(listconfig[i]["isKey"].ToString());
                
                // The prefab comes from the "Enemy" pool at the position from the file.
                Transform enemy=PoolManager.Pools["Enemy"].Spawn(listname[typeenum-1],new Vector3(pos_x,pos_y,0f),Quaternion.identity);
                if(type=="Enemy")
                {
                	enemy.GetComponent<EnemyAINew>().IsContainKey = isKey;
                }
                else if(type=="Skeleton")
                {
                	enemy.GetComponent<SkeletonEnemy>().IsContainKey= isKey;
                }
                // Deactivated right after spawning, so it stays hidden in listdata until Update
                // reaches it.
                enemy.gameObject.SetActive(false);
                // Parenting to the manager keeps every spawned object under this level object.
                enemy.gameObject.transform.parent=this.gameObject.transform;
                listdata.Add(enemy.gameObject);
            }
        }

        private void LoadEnemyLevelSwim()
        {
            string[] listname = {"Fish1","Fish2","Fish4","Fish5","TrapOcsen","TrapBullet2","TrapBullet3"};

            JsonData listconfig = JsonMapper.ToObject(LevelConfigEnemy.text);

            for(int i=0;i<listconfig.Count;i++)
            {
                // "name" picks both the prefab and the Init call; unknown names spawn nothing. All
                // five fields are parsed for every entry, whichever ones its Init uses.
                string name = listconfig[i]["name"].ToString();
                float scalesize = float.Parse(listconfig[i]["scalesize"].ToString());
                float pos_x = float.Parse(listconfig[i]["pos_x"].ToString());
                float pos_y = float.Parse(listconfig[i]["pos_y"].ToString());
                float targetmove = float.Parse(listconfig[i]["targetmove"].ToString());
                
                if(name=="Fish1")
                {
                    Transform enemy=PoolManager.Pools["Enemy"].Spawn(listname[0],new Vector3(pos_x,pos_y,0f),Quaternion.identity);
                    // Fish1 and Fish5 take a start point, a move target and a scale; Fish2 takes
                    // no scale.
                    enemy.GetComponent<Fish1>().Init(new Vector3(pos_x, pos_y,0f),targetmove,scalesize);
                    
                    enemy.gameObject.transform.parent=this.gameObject.transform;
                    enemy.gameObject.SetActive(false);
                    listdata.Add(enemy.gameObject);
                }
                else if(name=="Fish2")
                {
                    Transform enemy=PoolManager.Pools["Enemy"].Spawn(listname[1],new Vector3(pos_x,pos_y,0f),Quaternion.identity);
                    enemy.GetComponent<Fish2>().Init(new Vector3(pos_x, pos_y,0f),targetmove);
                    
                    enemy.gameObject.transform.parent=this.gameObject.transform;
                    enemy.gameObject.SetActive(false);
                    listdata.Add(enemy.gameObject);
                }
                else if(name=="Fish4")
                {
                    Transform enemy=PoolManager.Pools["Enemy"].Spawn(listname[2],new Vector3(pos_x,pos_y,0f),Quaternion.identity);
                    enemy.GetComponent<Fish4>().Init(new Vector3(pos_x, pos_y,0f));

                    enemy.gameObject.transform.parent=this.gameObject.transform;
                    enemy.gameObject.SetActive(false);
                    listdata.Add(enemy.gameObject);
                }
                else if(name=="Fish5")
                {
                    Transform enemy=PoolManager.Pools["Enemy"].Spawn(listname[3],new Vector3(pos_x,pos_y,0f),Quaternion.identity);
                    enemy.GetComponent<Fish5>().Init(new Vector3(pos_x, pos_y,0f),targetmove,scalesize);

                    enemy.gameObject.transform.parent=this.gameObject.transform;
                    enemy.gameObject.SetActive(false);
                    listdata.Add(enemy.gameObject);
                }
                else if(name=="TrapOcsen")
                {
                    Transform enemy=PoolManager.Pools["Enemy"].Spawn(listname[4],new Vector3(pos_x,pos_y,0f),Quaternion.identity);
                    enemy.GetComponent<TrapOcsen>().Init(new Vector3(pos_x, pos_y,0f));

                    enemy.gameObject.transform.parent=this.gameObject.transform;
                    enemy.gameObject.SetActive(false);
                    listdata.Add(enemy.gameObject);
                }
                else if(name=="TrapBullet2")
                {
                    Transform enemy=PoolManager.Pools["Enemy"].Spawn(listname[5],new Vector3(pos_x,pos_y,0f),Quaternion.identity);
                    enemy.GetComponent<TrapBullet2>().Init(new Vector3(pos_x, pos_y,0f),scalesize);

                    enemy.gameObject.transform.parent=this.gameObject.transform;
                    enemy.gameObject.SetActive(false);
                    listdata.Add(enemy.gameObject);
                }
                else if(name=="TrapBullet3")
                {
                    Transform enemy=PoolManager.Pools["Enemy"].Spawn(listname[6],new Vector3(pos_x,pos_y,0f),Quaternion.identity);
                    enemy.GetComponent<TrapBullet3>().Init(new Vector3(pos_x, pos_y,0f),scalesize);

                    enemy.gameObject.transform.parent=this.gameObject.transform;
                    enemy.gameObject.SetActive(false);
                    listdata.Add(enemy.gameObject);
                }
            }
        }

        private void LoadEnemyLevelFly()
        {
            // Only "Electric" uses rotate_z, but it is parsed for every entry.
            string[] listname = {"Balloon","Electric","Pig","BlueBird"};
            if(LevelConfigEnemy==null)
            {
                return;
            }
            JsonData listconfig = JsonMapper.ToObject(LevelConfigEnemy.text);

            for(int i=0;i<listconfig.Count;i++)
            {
                string name = listconfig[i]["name"].ToString();
                float pos_x = float.Parse(listconfig[i]["pos_x"].ToString());
                float pos_y = float.Parse(listconfig[i]["pos_y"].ToString());
                float rot_z = float.Parse(listconfig[i]["rotate_z"].ToString());
                
                if(name=="Balloon")
                {
                    Transform enemy=PoolManager.Pools["Enemy"].Spawn(listname[0],new Vector3(pos_x,pos_y,0f),Quaternion.identity);
                    enemy.GetComponent<Ballloon>().Init(new Vector3(pos_x, pos_y,0f));
                    
                    enemy.gameObject.transform.parent=this.gameObject.transform;
                    enemy.gameObject.SetActive(false);
                    listdata.Add(enemy.gameObject);
                }
                else if(name=="Electric")
                {
                    // Spawned rotated rot_z degrees about z, and the angle is passed to Init as
                    // well.
                    Transform enemy=PoolManager.Pools["Enemy"].Spawn(listname[1],new Vector3(pos_x,pos_y,0f),Quaternion.Euler(0f, 0f, rot_z));
                    enemy.GetComponent<Trap_electric>().Init(new Vector3(pos_x, pos_y,0f),rot_z);
                    
                    enemy.gameObject.transform.parent=this.gameObject.transform;
                    enemy.gameObject.SetActive(false);
                    listdata.Add(enemy.gameObject);
                }
                else if(name=="Pig")
                {
                    Transform enemy=PoolManager.Pools["Enemy"].Spawn(listname[2],new Vector3(pos_x,pos_y,0f),Quaternion.identity);
                    enemy.GetComponent<Pig>().Init(new Vector3(pos_x, pos_y,0f));

                    enemy.gameObject.transform.parent=this.gameObject.transform;
                    enemy.gameObject.SetActive(false);
                    listdata.Add(enemy.gameObject);
                }
                else if(name=="BlueBird")
                {
                    Transform enemy=PoolManager.Pools["Enemy"].Spawn(listname[3],new Vector3(pos_x,pos_y,0f),Quaternion.identity);
                    enemy.GetComponent<BlueBird>().Init(new Vector3(pos_x, pos_y,0f));

                    enemy.gameObject.transform.parent=this.gameObject.transform;
                    enemy.gameObject.SetActive(false);
                    listdata.Add(enemy.gameObject);
                }
            }
        }

        private void LoadConfigItem()
        {
            // When no item file is given, only enemies fill listdata.
            if(LevelConfigItem==null)
            {
                return;
            }

            JsonData listconfig = JsonMapper.ToObject(LevelConfigItem.text);
            for(int i=0;i<listconfig.Count;i++)
            {
                // "name" is used directly as the prefab name in the "Item" pool.
                string type = listconfig[i]["name"].ToString();
                float pos_x = float.Parse(listconfig[i]["pos_x"].ToString());
                float pos_y = float.Parse(listconfig[i]["pos_y"].ToString());
                
                Transform item=PoolManager.Pools["Item"].Spawn(type,new Vector3(pos_x,pos_y,0f),Quaternion.identity);
                item.gameObject.SetActive(false);
                item.gameObject.transform.parent=this.gameObject.transform;
                // Items share listdata with enemies, so they are sorted and activated the same
                // way.
                listdata.Add(item.gameObject);
            }
        }

		// UTIL : Load Bound of Camera
        private void LoadInfoCamera()
        {
            // Bounds are read from scene markers first. The control children are then picked by
            // their fixed index under Canvas's first child.
            LoadBound();

            // Default shows left-right and jump, AutoRun shows only jump, and the other level
            // types show only the center button.
            if(LevelType==LevelType.Default)
            {
                GameObject.Find("Canvas").transform.GetChild(0).GetChild(3).gameObject.SetActive(true); //bt left right
                GameObject.Find("Canvas").transform.GetChild(0).GetChild(4).gameObject.SetActive(true); //bt jump
                GameObject.Find("Canvas").transform.GetChild(0).GetChild(5).gameObject.SetActive(false); //bt center

            }
            else if(LevelType==LevelType.AutoRun)
            {
                GameObject.Find("Canvas").transform.GetChild(0).GetChild(0).gameObject.SetActive(false); // small map icon
                GameObject.Find("Canvas").transform.GetChild(0).GetChild(1).gameObject.SetActive(false); // map type day and the time
                GameObject.Find("Canvas").transform.GetChild(0).GetChild(2).gameObject.SetActive(false); // bt restart
                GameObject.Find("Canvas").transform.GetChild(0).GetChild(3).gameObject.SetActive(false); //bt left right
                GameObject.Find("Canvas").transform.GetChild(0).GetChild(4).gameObject.SetActive(true); //bt jump
                GameObject.Find("Canvas").transform.GetChild(0).GetChild(5).gameObject.SetActive(false); //bt center
            }
            else
            {
                GameObject.Find("Canvas").transform.GetChild(0).GetChild(3).gameObject.SetActive(false); //bt left right
                GameObject.Find("Canvas").transform.GetChild(0).GetChild(4).gameObject.SetActive(false); //bt jump
                GameObject.Find("Canvas").transform.GetChild(0).GetChild(5).gameObject.SetActive(true); //bt center
            }
        }

        public void LoadBound()
        {    
            
            // Needs objects named BoundLeft, BoundRight, BoundTop and BoundBottom; left and right
            // come from x, top and bottom from y.
            float left = GameObject.Find("BoundLeft").transform.position.x;
            float right = GameObject.Find("BoundRight").transform.position.x;
            float top = GameObject.Find("BoundTop").transform.position.y;
            float bottom = GameObject.Find("BoundBottom").transform.position.y;
            
            _Camera.GetComponent<Com.LuisPedroFonseca.ProCamera2D.ProCamera2DNumericBoundaries>().LeftBoundary=left;
            _Camera.GetComponent<Com.LuisPedroFonseca.ProCamera2D.ProCamera2DNumericBoundaries>().RightBoundary=right;
            _Camera.GetComponent<Com.LuisPedroFonseca.ProCamera2D.ProCamera2DNumericBoundaries>().TopBoundary=top;
            _Camera.GetComponent<Com.LuisPedroFonseca.ProCamera2D.ProCamera2DNumericBoundaries>().BottomBoundary=bottom;
        }

        /// <summary>
        /// Takes the bounds from the caller instead of the scene markers, and moves the player
        /// straight to the given position.
        /// </summary>
        public void LoadBoundCameraSubmap(float left, float right, float top, float bottom, Vector3 PlayerNewPosition)
        {
            _Camera.GetComponent<Com.LuisPedroFonseca.ProCamera2D.ProCamera2DNumericBoundaries>().LeftBoundary=left;
            _Camera.GetComponent<Com.LuisPedroFonseca.ProCamera2D.ProCamera2DNumericBoundaries>().RightBoundary=right;
            _Camera.GetComponent<Com.LuisPedroFonseca.ProCamera2D.ProCamera2DNumericBoundaries>().TopBoundary=top;
            _Camera.GetComponent<Com.LuisPedroFonseca.ProCamera2D.ProCamera2DNumericBoundaries>().BottomBoundary=bottom;
            _player.transform.position = PlayerNewPosition;
        }
	}
}
