/*
 * Controls the world-select scene. A static Instance set in Awake lets each LevelInfo button call
 * ChooseLevel. Awake loads GameData, can unlock everything, and places WorldMap on the saved map;
 * mouse swipes and NextMap/BackMap slide between maps with DOTween and save the choice.
 * ChooseLevel reads the level's saved checkpoint data and either opens the Loading scene at once
 * or shows a panel offering a paid continue. PlayGameContinue and PlayGameNoContinue finish that
 * choice using the fields ChooseLevel stored.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MapControl : MonoBehaviour
{
    /// <summary>
    /// Set by the first MapControl to wake; later ones destroy their GameObject.
    /// </summary>
    public static MapControl Instance;
    public GameObject PanelContinueGame;
    public GameObject Shop;
    public Text TitlePanelContinueGame;
    public GameObject Message;
    public bool UnLockAllMap = false;
    public RectTransform WorldMap;
    private int MapCurrentIndex;
    public int MaxMap;
    /// <summary>
    /// Anchored X offset per map, indexed by map number minus one.
    /// </summary>
    public int[] worldPos;
    private Vector2 TouchBegin;
    private Vector2 TouchEnd;
    private int LevelSelectCurrent;
    private int MapSelectCurrent;
    private int IndexLevel;
    private int CoinNeedToContinue;
    private string NameCurrentMap;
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

        GameData.Init();
        if (UnLockAllMap)
        {
            GameData.UnlockAll();
        }

        MapCurrentIndex = GameData.GetMapCurrent();

        if (MapCurrentIndex >= GameData.MaxWorld)
        {
            MapCurrentIndex = GameData.MaxWorld;
        }

        // Maps are 1400 units apart with map 1 at X 0: map 1 gives 0, map 3 gives -2800.
        WorldMap.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(-MapCurrentIndex*1400 +1400 ,0,0);
    }

    private void Start()
    {
        SoundManager.instance.PlayMusicBGHome();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            var worldPosTouchDown = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            TouchBegin =  new Vector2(worldPosTouchDown.x, worldPosTouchDown.y);
        }

        if (Input.GetMouseButtonUp(0))
        {
            var worldPosTouchUp = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            TouchEnd = new Vector2(worldPosTouchUp.x, worldPosTouchUp.y);
            // A release more than 3 world units left of the press goes to the next map, more than
            // 3 right goes back; shorter drags do nothing.
            if (TouchEnd.x < TouchBegin.x - 3)
            {
                NextMap(false);
            }
            else
            {
                if (TouchEnd.x > TouchBegin.x + 3)
                {
                    BackMap(false);
                }
            }
        }

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape closes the continue panel and its message when open; otherwise it returns
            // home unless the shop is showing.
            if (PanelContinueGame.activeInHierarchy)
            {
                Message.SetActive(false);
                PanelContinueGame.SetActive(false);
            }
            else
            {
                if (!Shop.activeInHierarchy)
                {
                    BackHome(false);
                }
            }
           
        }
    }

    public void NextMap(bool isPlaySound)
    {
        if (isPlaySound)
        {
            SoundManager.instance.PlaySoundButtonClick(transform.position);
        }
        // MapCurrentIndex stays within 1..MaxMap; the index is saved before the slide, and the
        // true argument snaps the tween to whole values.
        if (MapCurrentIndex < MaxMap)
        {
            MapCurrentIndex += 1;
            GameData.SetMapCurrent(MapCurrentIndex);
            WorldMap.DOAnchorPosX(-worldPos[MapCurrentIndex-1],1f, true);
        }
    }

    public void BackMap(bool isPlaySound)
    {
        if (isPlaySound)
        {
            SoundManager.instance.PlaySoundButtonClick(transform.position);
        }

        if (MapCurrentIndex > 1)
        {
            MapCurrentIndex--;
            GameData.SetMapCurrent(MapCurrentIndex);
            WorldMap.DOAnchorPosX(-worldPos[MapCurrentIndex - 1], 1f, true);
        }
    }

    public void BackHome(bool isPlaySound)
    {
        if (isPlaySound)
        {
            SoundManager.instance.PlaySoundButtonClick(transform.position);
        }
        SceneManager.LoadScene("Home");
    }

    public void ChooseLevel(int MapIndex , int Level ,string _NameCurrentMap)
    {
       LevelSelectCurrent = Level;
       MapSelectCurrent = MapIndex;
       NameCurrentMap = _NameCurrentMap;
        // Numbers levels across all worlds, so map 2, level 3 becomes 3 + MaxLevelInOneWorld; it
        // keys the per-level PlayerPrefs entries.
        IndexLevel = Level + (MapIndex - 1 )*GameData.MaxLevelInOneWorld;
        int PlayerCurrentCheckpoint = PlayerPrefs.GetInt("IndexCheckPoint" + IndexLevel);
        int DieNumber = PlayerPrefs.GetInt("DieNumber" + IndexLevel);
        int IsCheckPointInSubLevel = PlayerPrefs.GetInt("IsCheckPointInSubLevel" + IndexLevel);

        // A death count of 0 is treated as 1, so continuing costs at least 100: 0 or 1 deaths cost
        // 100, 3 deaths cost 300.
        if (DieNumber == 0)
        {
            DieNumber =1;
        }
        // With a saved checkpoint the scene change waits for the player to pick PlayGameContinue
        // or PlayGameNoContinue.
        if (PlayerCurrentCheckpoint > 0 || IsCheckPointInSubLevel == 1)
        {
            PanelContinueGame.SetActive(true);
            CoinNeedToContinue = 100 * DieNumber;
            TitlePanelContinueGame.text = "Do You Want Use " + CoinNeedToContinue + " Coin\nTo Play Continue Level ?";
            
        }
        else
        {

            // Without a checkpoint the level starts fresh: its per-level keys are reset, the map,
            // level and scene name are stored in GameData, and Loading is opened.
            PlayerPrefs.SetInt("IsCheckPointInSubLevel" + IndexLevel,0);
            PlayerPrefs.SetInt("DieNumber" + IndexLevel,0);
            PlayerPrefs.SetInt("PlayGameContinue" + IndexLevel,0);
            GameData.SetMapCurrent(MapIndex);
            GameData.SetLevelCurrent(Level);
            GameData.LevelNext = NameCurrentMap;
            SceneManager.LoadScene("Loading");
        }
    }

    public void PlayGameNoContinue()
    {
        // Starting over clears the sub-level flag, deaths and continue flag, but leaves
        // IndexCheckPoint as saved.
        PlayerPrefs.SetInt("IsCheckPointInSubLevel" + IndexLevel, 0);
        Message.SetActive(false);
        PlayerPrefs.SetInt("DieNumber" + IndexLevel, 0);
        PlayerPrefs.SetInt("PlayGameContinue" + IndexLevel, 0);
        GameData.SetMapCurrent(MapSelectCurrent);
        GameData.SetLevelCurrent(LevelSelectCurrent);
        GameData.LevelNext = NameCurrentMap;
        SceneManager.LoadScene("Loading");
    }

    public void PlayGameContinue()
    {
        int CurrentCoin = GameData.GetCoin();
        // The price was set by ChooseLevel; with too few coins nothing is spent and the message
        // shows for 1.5 seconds.
        if (CurrentCoin >= CoinNeedToContinue)
        {
            GameData.SaveCoin(CurrentCoin - CoinNeedToContinue );
            PlayerPrefs.SetInt("PlayGameContinue" + IndexLevel, 1);
            GameData.SetMapCurrent(MapSelectCurrent);
            GameData.SetLevelCurrent(LevelSelectCurrent);
            GameData.LevelNext = NameCurrentMap;
            SceneManager.LoadScene("Loading");
        }
        else
        {
            StartCoroutine(ShowMess());
        }
    }

    IEnumerator ShowMess()
    {
        Message.SetActive(true);
        yield return new WaitForSeconds(1.5f);
        Message.SetActive(false);
    }
}
