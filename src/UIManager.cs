using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// In-level HUD and panels. GameManager and LevelManager drive it; it holds no game state.
/// </summary>
public class UIManager : MonoBehaviour
{
    private static UIManager _instance;

    [Header("HUD")]
    public Text TextBullet;
    public Text TextCoin;
    public Image HealthBar;
    // Star icons in order; the first N are shown for N stars.
    public GameObject[] Stars;

    [Header("Panels")]
    public GameObject GuiShop;
    public GameObject GuiPause;
    // Carries FishLevelPopup, on itself or on a child.
    public GameObject GuiFinishLevel;
    public GameObject PopupRate;
    public GameObject DialogQuit;

    [Header("Background")]
    public Image ImageBackground;
    // One sprite per map, map 1 first.
    public Sprite[] Backgrounds;

    /// <summary>
    /// Looked up when not set yet, because LevelManager.Awake can run before this Awake.
    /// </summary>
    public static UIManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<UIManager>();
            }
            return _instance;
        }
    }

    void Awake()
    {
        _instance = this;
    }

    public void UpdateBulletAmount(int amount)
    {
        if (TextBullet != null)
        {
            TextBullet.text = amount + "";
        }
    }

    public void UpdateTextCoin(int coin)
    {
        if (TextCoin != null)
        {
            TextCoin.text = coin + "";
        }
    }

    /// <summary>
    /// percent is health over max health, 0 to 1.
    /// </summary>
    public void UpdatePlayerHealth(float percent)
    {
        if (HealthBar != null)
        {
            HealthBar.fillAmount = percent;
        }
    }

    public void UpdateStar(int count)
    {
        for (int i = 0; i < Stars.Length; i++)
        {
            Stars[i].SetActive(i < count);
        }
    }

    public bool IsOpenGuiShop()
    {
        return IsOpen(GuiShop);
    }

    public void OpenGuiShop()
    {
        SetOpen(GuiShop, true);
    }

    public void CloseGuiShop()
    {
        SetOpen(GuiShop, false);
    }

    public bool IsOpenGuiPause()
    {
        return IsOpen(GuiPause);
    }

    public void OpenGuiPause()
    {
        SetOpen(GuiPause, true);
    }

    public void CloseGuiPause()
    {
        SetOpen(GuiPause, false);
    }

    public bool IsOpenGuiFinishLevel()
    {
        return IsOpen(GuiFinishLevel);
    }

    public void CloseGuiFinishLevel()
    {
        SetOpen(GuiFinishLevel, false);
    }

    /// <summary>
    /// Opens the finish panel on the win animation for 1 to 3 stars.
    /// </summary>
    public void OnLevelWin(int stars)
    {
        ShowFinishLevel("OnLevelWin_" + Mathf.Clamp(stars, 1, 3) + "Star");
    }

    public void OnLevelLose()
    {
        ShowFinishLevel("OnLevelLose");
    }

    public bool IsPopupRateOpen()
    {
        return IsOpen(PopupRate);
    }

    public void ShowPopupRate()
    {
        SetOpen(PopupRate, true);
    }

    public void ClosePopupRate()
    {
        SetOpen(PopupRate, false);
    }

    public void ShowDialogQuit()
    {
        SetOpen(DialogQuit, true);
    }

    public void CloseDialogQuit()
    {
        SetOpen(DialogQuit, false);
    }

    /// <summary>
    /// Shows the background of the current map.
    /// </summary>
    public void GetImageBackground()
    {
        int index = GameData.GetMapCurrent() - 1;
        if (ImageBackground != null && index >= 0 && index < Backgrounds.Length)
        {
            ImageBackground.sprite = Backgrounds[index];
        }
    }

    /// <summary>
    /// The popup's win and lose handlers are private, so they are reached by message once the
    /// panel is active.
    /// </summary>
    void ShowFinishLevel(string message)
    {
        SetOpen(GuiFinishLevel, true);
        FishLevelPopup popup = GuiFinishLevel.GetComponentInChildren<FishLevelPopup>(true);
        if (popup != null)
        {
            popup.gameObject.SendMessage(message);
        }
    }

    static bool IsOpen(GameObject panel)
    {
        return panel != null && panel.activeSelf;
    }

    static void SetOpen(GameObject panel, bool open)
    {
        if (panel != null)
        {
            panel.SetActive(open);
        }
    }
}
