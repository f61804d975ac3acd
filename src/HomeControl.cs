/*
 * Runs the home menu: Start initialises GameData, sets the music and sound buttons from the saved
 * flags and starts the home music. The Escape key works the two dialogs, closing settings first
 * and otherwise opening or closing the quit dialog. Both dialogs animate their first child with
 * DOTween: the quit panel drops to local Y 0 and slides back to 600, and the settings panel scales
 * between 1 and 0. Each is deactivated only when its closing tween completes. The toggle buttons
 * flip GameData flags and swap sprites, and the other buttons load scenes or show the leaderboard.
 */
using Rooster;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class HomeControl : MonoBehaviour
{
    public GameObject DialogQuit;
    public GameObject DialogSetting;
    public Image MusicImage;
    /// <summary>
    /// Index 0 is the on sprite and index 1 the off sprite; LoadSoundState and the toggle methods
    /// rely on this order, so at least two entries are needed.
    /// </summary>
    public Sprite[] MusicState;
    public Image SoundImage;
    /// <summary>
    /// Same on/off order as MusicState.
    /// </summary>
    public Sprite[] SoundState;

    void Awake()
    {
    }

    private void Start()
    {
        // Init runs before LoadSoundState so the music and sound flags are loaded before they are
        // read.
        GameData.Init();
        LoadSoundState();
    }
    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // An open settings dialog takes priority; only when it is closed does Escape open the
            // quit dialog, or close it if it is already showing.
            if (DialogSetting.activeInHierarchy)
            {
                // False skips the click sound, since no button was pressed.
                CloseDialogSetting(false);
            }
            else
            {
                if (!DialogQuit.activeInHierarchy)
                {
                    ShowDialogQuit();
                }
                else
                {
                    if (DialogQuit.activeInHierarchy)
                    {
                        CloseDialogQuit(false);
                    }
                }
            }
            
        }
    }
    public void LoadSelectLevel()
    {
        SoundManager.instance.PlaySoundButtonClick(transform.position);
        SceneManager.LoadScene("SelectMap");
    }

    void ShowDialogQuit()
    {
        DialogQuit.SetActive(true);
        // CloseDialogQuit leaves the panel at local Y 600, so later opens drop it from there to 0
        // with a bounce.
        DialogQuit.transform.GetChild(0).transform.DOLocalMoveY(0, 0.8f).SetEase(Ease.OutBounce);
    }

    public void QuitGame()
    {
        SoundManager.instance.PlaySoundButtonClick(transform.position);
        Application.Quit();
    }

    public void CloseDialogQuit(bool isPlaySound)
    {
        if (isPlaySound)
        {
            SoundManager.instance.PlaySoundButtonClick(transform.position);
        }

        // The dialog is deactivated in OnComplete, after the slide-out ends, so the panel stays
        // visible while it moves.
        DialogQuit.transform.GetChild(0).transform.DOLocalMoveY(600, 0.5f).SetEase(Ease.Linear)
            .OnComplete(() =>
            {
                DialogQuit.SetActive(false);
            });
    }

    public void ShowDialogSetting()
    {
        SoundManager.instance.PlaySoundButtonClick(transform.position);
        DialogSetting.SetActive(true);
        // CloseDialogSetting shrinks the panel to scale 0 before deactivating it, so reopening
        // grows it from zero.
        DialogSetting.transform.GetChild(0).transform.DOScale(1,1f).SetEase(Ease.OutBounce);
    }
    public void CloseDialogSetting(bool isPlaySound)
    {
        if (isPlaySound)
        {
            SoundManager.instance.PlaySoundButtonClick(transform.position);
        }
        DialogSetting.transform.GetChild(0).transform.DOScale(0 ,0.5f).SetEase(Ease.Linear)
            .OnComplete(() =>
            {
                DialogSetting.SetActive(false);
            });
    }

    private void LoadSoundState()
    {
        // Only the off state is set here; when a flag is on, the Image keeps the sprite it already
        // holds.
        if (!GameData.IsMusicOn)
        {
            MusicImage.sprite = MusicState[1];
        }

        if (!GameData.IsSoundOn)
        {
            SoundImage.sprite = SoundState[1];
        }

        SoundManager.instance.PlayMusicBGHome();
    }

    public void ButtonMusicOnClick()
    {
        LogCustom.Info("ButtonMusicOnClick");
        SoundManager.instance.PlaySoundButtonClick(transform.position);

        // The current flag decides the direction: on turns off, off turns on.
        if (GameData.IsMusicOn)
        {
            TurnOffMusic();
        }
        else
        {
            TurnOnMusic();
        }
    }

    public void ButtonSoundOnClick()
    {
        SoundManager.instance.PlaySoundButtonClick(transform.position);
        LogCustom.Info("ButtonSoundOnClick");
        if (GameData.IsSoundOn)
        {
            TurnOffSound();
        }
        else
        {
            TurnOnSound();
        }
    }

    private void TurnOnMusic()
    {
        LogCustom.Info("TurnOnMusic");
        SoundManager.instance.PlaySoundButtonClick(transform.position);
        GameData.TurnOnMusic();
        // The home track, as LoadSoundState starts it.
        SoundManager.instance.PlayMusicBGHome();
        MusicImage.sprite = MusicState[0];

    }

    private void TurnOffMusic()
    {
        LogCustom.Info("TurnOffMusic");
        GameData.TurnOffMusic();
        SoundManager.instance.StopMusicBG();
        MusicImage.sprite = MusicState[1];
    }

    private void TurnOnSound()
    {
        LogCustom.Info("TurnOnSound");
        // Only the flag and the sprite change; no sound is started or stopped here.
        GameData.TurnOnSound();
        SoundImage.sprite = SoundState[0];
    }

    private void TurnOffSound()
    {
        LogCustom.Info("TurnOffSound");
        GameData.TurnOffSound();
        SoundImage.sprite = SoundState[1];
    }

    public void LoadShop()
    {
        SoundManager.instance.PlaySoundButtonClick(transform.position);
        SceneManager.LoadScene("Shop");
    }

    public void LoadAchievement()
    {
        SoundManager.instance.PlaySoundButtonClick(transform.position);
        // The achievement button opens the leaderboard through the GPSManager singleton.
        Rooster.SingletonGame<GPSManager>.Instance.AuthenticateAndShowLeaderBoard();
    }

    
}
