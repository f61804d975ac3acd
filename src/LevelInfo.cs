/*
 * Drives one level button on the world map. On Start it may unlock the level when the previous
 * map's star total reaches _TotalStarCondition. For an unlocked level it then hides the lock,
 * shows the shadow stars, lights up to three earned stars and turns on the highlight animator when
 * this is the newest unlocked level. LoadLevel hands the button's map, level and scene name to
 * MapControl.ChooseLevel, but only if Start marked it unlocked.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelInfo : MonoBehaviour
{
    public bool _IsStarCondition;
    [SerializeField] private int _TotalStarCondition;
    public int MapIndex;
    public int Level;
    public string CurrentMap;
    public GameObject LockImage;
    public GameObject[] ShadowStarImg;
    public GameObject[] StarImg;
    public GameObject BossImage;
    private Animator highlightAnimator;
    private bool IsUnLock = false;

    // Use this for initialization
    void Start ()
    {
        highlightAnimator = GetComponent<Animator>();
        
        if (_IsStarCondition)
        {
            // MapIndex - 1 is the previous map: with _TotalStarCondition 10, this level on map 2
            // unlocks once map 1 holds 10 or more stars. The unlock is saved, so the IsUnlockLevel
            // check below also passes.
            int TotalStar = GameData.GetTotalStar(MapIndex - 1);
            if (TotalStar >= _TotalStarCondition)
            {
                GameData.UnlockLevel(MapIndex, Level);
                IsUnLock = true;
            }
        }
        
	    if (GameData.IsUnlockLevel(MapIndex, Level))
	    {
	        IsUnLock = true;
	        
	        if (LockImage != null)
	        {
	            LockImage.SetActive(false);
	        }

	        int NumberStar = GameData.GetStarLevel(MapIndex, Level);
	        for (int i = 0; i < ShadowStarImg.Length; i++)
	        {
                ShadowStarImg[i].SetActive(true);
	        }
	        
            // For levels up to 6 the highlight shows while the next level is locked; for the
            // world's last level it shows while level 1 of the next world, if one exists, is
            // locked.
            if (Level <= 6)
            {
                if (!GameData.IsUnlockLevel(MapIndex, Level + 1))
                {
                    highlightAnimator.enabled = true;
                }
            }
            else
            {
                if (Level == GameData.MaxLevelInOneWorld && MapIndex + 1 <= GameData.MaxWorld )
                {
                    if (!GameData.IsUnlockLevel(MapIndex + 1, 1))
                    {
                        highlightAnimator.enabled = true;
                    }
                }
            }
            
	        // With no stars earned only the shadow stars stay visible.
	        if (NumberStar == 0)
	        {
	            return;
	        }
	        else
	        {
	            // The count is capped at 3, so StarImg needs three entries; 5 stored stars light
	            // three images.
	            if (NumberStar > 3)
	            {
	                NumberStar = 3;
	            }
	            for (int i = 0; i < NumberStar; i++)
	            {
	                StarImg[i].SetActive(true);
	            }
	        }
	    }
    }

    public void LoadLevel()
    {
        
        SoundManager.instance.PlaySoundButtonClick(transform.position);
        // The click sound plays even on a locked button, but nothing else happens.
        if (!IsUnLock)
        {
            return;
        }
       
         MapControl.Instance.ChooseLevel(MapIndex, Level,CurrentMap);
         
    }

   
}
