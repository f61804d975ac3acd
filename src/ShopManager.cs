/*
 * Runs a coin shop in one of three modes, chosen by the IsShopHome and IsShopMap flags: the home
 * scene, the map, or inside a level when neither flag is set. Start fills the price labels and
 * wires the tab buttons, whose clicks call OnBtShowGuiClickEvent to show the in-app, item or
 * upgrade panel. Item handlers spend the cached Coin, pass the new total to
 * GameManager.OnUpdateCoin and post an EventID so listening code can grant the item. In-app and
 * rewarded-video handlers add coins and store them at once. Each purchase or refusal flashes
 * PanelTip with a message, and OnDisable writes Coin back to GameData.
 */
using Facebook.Unity;
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;
using PathologicalGames;
using Rooster;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;
using System.Collections;
using UnityEngine.Events;

public class ShopManager : MonoBehaviour
{
    public bool IsShopHome;
    public bool IsShopMap;
    /// <summary>
    /// Panels are indexed 0 in-app, 1 item and 2 upgrade, matching BtSelectGui and the three flags
    /// of OnBtShowGuiClickEvent. Both arrays need three slots even when one is left empty, since
    /// every index is read.
    /// </summary>
    public GameObject[] Guis;
    public Button[] BtSelectGui;
    /// <summary>
    /// Each state array holds the selected sprite at 0 and the unselected sprite at 1.
    /// </summary>
    public Sprite[] StateBtGuiItem;
    public Sprite[] StateBtGuiInapp;
    public Sprite[] StateBtGuiUpgrade;
    [Header("Item")]
    public int[] PriceItems;
    public Text[] TxtPriceItems;

    [Header("Inapp")]
    public int[] CoinInapps;
    public float[] PriceInapps;
    public Text[] TxtCoinInapps;
    public Text[] TxtPriceInapps;

    public Text TxtTotalCoin;
    public GameObject PanelTip;


    [Header("Sounds Fx")]
    public AudioClip TouchSfx;
    public AudioClip BuySfx;
    
    private int IndexCharacterCurrent;
    /// <summary>
    /// Working copy of the player's coins, reloaded from GameData every frame by Update and saved
    /// back in OnDisable.
    /// </summary>
    private int Coin;



    // Use this for initialization
    void Awake()
    {
        // GameData is initialized before the saved coin count is first read.
        GameData.Init();
        Coin = GameData.GetCoin();
    }

    void Start()
    {
        UpdateInfoInapp();
        AddActionGuiOption();
    }

    private void AddActionGuiOption()
    {
        // A level shop shows item prices and the in-app and item tabs. Home and map shops show the
        // in-app and upgrade tabs instead.
        if (!IsShopHome && !IsShopMap)
        {
            for (int i = 0; i < TxtPriceItems.Length; i++)
            {
                TxtPriceItems[i].text = PriceItems[i] + "";
            }

            BtSelectGui[1].onClick.AddListener(() =>
            {
                OnBtShowGuiClickEvent(false, true, false);
            });

            BtSelectGui[0].onClick.AddListener(() =>
            {
                OnBtShowGuiClickEvent(true, false, false);
            });
        }
        else if (IsShopHome || IsShopMap)
        {
            BtSelectGui[0].onClick.AddListener(() =>
            {
                OnBtShowGuiClickEvent(true, false, false);
            });

            BtSelectGui[2].onClick.AddListener(() =>
            {
                OnBtShowGuiClickEvent(false, false, true);
            });
        }
    }

    private void UpdateInfoInapp()
    {
        for (int i = 0; i < TxtPriceInapps.Length; i++)
        {
            // The dollar sign is appended to the number, so a price of 4.99 is shown as "4.99$".
            TxtPriceInapps[i].text = PriceInapps[i] + "$";
        }
        for (int i = 0; i < TxtCoinInapps.Length; i++)
        {
            TxtCoinInapps[i].text = CoinInapps[i] + "";
        }
    }

    void OnDisable()
    {
        // Saving here means that hiding the map shop with SetActive(false) also stores the current
        // Coin.
        GameData.SaveCoin(Coin);
    }
    // Update is called once per frame
    void Update()
    {
        // Escape takes the same three routes as the close button.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (IsShopHome)
            {
                SceneManager.LoadScene("Home");
            }
            else if (IsShopMap)
            {
                gameObject.SetActive(false);
            }
            else
            {
                GameManager.Instance.OnCloseShopInMap(true);
            }
        }
        // Coin is reloaded from GameData every frame. A purchase that lowers Coin but does not
        // reach GameData before the next frame is overwritten here. So each buy also saves the
        // new value: the home and map shops with GameData.SaveCoin, the level's through
        // GameManager.OnUpdateCoin.
        Coin = GameData.GetCoin();
        TxtTotalCoin.text = Coin + "";
    }

    public void OnBtCloseShopClickEvent()
    {
        if (IsShopHome)
        {
            SceneManager.LoadScene("Home");
        }
        else if (IsShopMap)
        {
            gameObject.SetActive(false);
        }
        else
        {
            GameManager.Instance.OnCloseShopInMap(true);
        }
    }

    public void OnBtBuyItem1ClickEvent()
    {
        // The selected character index picks which upgrade cap applies: slot 1 for bullets here,
        // and slot 0 for health in the next method.
        IndexCharacterCurrent = PlayerPrefs.GetInt("IndexCharacterCurrent");
        // Buys only with enough coins and bullets below the cap. The cap branch is tested before
        // the coin branch, so a player at max bullets sees the max message even without enough
        // coins. With 30 coins, a price of 50 and bullets below the cap, the last branch reports
        // too few coins.
        if (Coin >= PriceItems[0] && GameData.CurrentPlayerBullet < GameData.GetValueUpgradeItem(IndexCharacterCurrent, 1))
        {
            Coin -= PriceItems[0];
            SoundManager2.Instance.PlaySound(BuySfx, transform.position);
            // Snaps the tip panel to y 35 with zero duration, then snaps it back to -70 after a
            // one-second delay, so the message shows for about a second.
            PanelTip.GetComponent<RectTransform>().DOAnchorPosY(35, 0, false).SetEase(Ease.Linear).OnComplete(() =>
            {
                PanelTip.GetComponent<RectTransform>().DOAnchorPosY(-70, 0, false).SetDelay(1).SetEase(Ease.Linear);
            });
            PanelTip.transform.GetChild(0).GetComponent<Text>().text = "You Received " + 10 + " Bullet";
            TxtTotalCoin.text = Coin + "";
            GameManager.Instance.OnUpdateCoin(Coin);
            // Only Coin and the display change here. The bullets come from whatever listens for
            // OnPlayerBuyItem1, and the 10 posted matches the amount in the tip text.
            this.PostEvent(EventID.OnPlayerBuyItem1, 10);
        }
        else if (GameData.CurrentPlayerBullet >= GameData.GetValueUpgradeItem(IndexCharacterCurrent, 1))
        {
            SoundManager2.Instance.PlaySound(TouchSfx, transform.position);
            PanelTip.GetComponent<RectTransform>().DOAnchorPosY(35, 0, false).SetEase(Ease.Linear).OnComplete(() =>
            {
                PanelTip.GetComponent<RectTransform>().DOAnchorPosY(-70, 0, false).SetDelay(1).SetEase(Ease.Linear);
            });
            PanelTip.transform.GetChild(0).GetComponent<Text>().text = "You Have Max Bullet";
        }
        else
        {
            SoundManager2.Instance.PlaySound(TouchSfx, transform.position);
            PanelTip.GetComponent<RectTransform>().DOAnchorPosY(35, 0, false).SetEase(Ease.Linear).OnComplete(() =>
            {
                PanelTip.GetComponent<RectTransform>().DOAnchorPosY(-70, 0, false).SetDelay(1).SetEase(Ease.Linear);
            });
            PanelTip.transform.GetChild(0).GetComponent<Text>().text = "You Dont Have Enough Coin";
        }
    }
    public void OnBtBuyItem2ClickEvent()
    {
        IndexCharacterCurrent = PlayerPrefs.GetInt("IndexCharacterCurrent");
        // Same three-way choice as the bullet item, but checks current HP against upgrade slot 0.
        if (Coin >= PriceItems[1] && GameData.CurrentPlayerHP < GameData.GetValueUpgradeItem(IndexCharacterCurrent, 0))
        {
            Coin -= PriceItems[1];
            SoundManager2.Instance.PlaySound(BuySfx, transform.position);
            PanelTip.GetComponent<RectTransform>().DOAnchorPosY(35, 0, false).SetEase(Ease.Linear).OnComplete(() =>
            {
                PanelTip.GetComponent<RectTransform>().DOAnchorPosY(-70, 0, false).SetDelay(1).SetEase(Ease.Linear);
            });
            PanelTip.transform.GetChild(0).GetComponent<Text>().text = "You Received " + 50 + " Health";
            TxtTotalCoin.text = Coin + "";
            GameManager.Instance.OnUpdateCoin(Coin);
            // The 50 posted must match the amount shown in the tip text.
            this.PostEvent(EventID.OnPlayerBuyItem2, 50);
        }
        else if (GameData.CurrentPlayerHP >= GameData.GetValueUpgradeItem(IndexCharacterCurrent, 0))
        {
            SoundManager2.Instance.PlaySound(TouchSfx, transform.position);
            PanelTip.GetComponent<RectTransform>().DOAnchorPosY(35, 0, false).SetEase(Ease.Linear).OnComplete(() =>
            {
                PanelTip.GetComponent<RectTransform>().DOAnchorPosY(-70, 0, false).SetDelay(1).SetEase(Ease.Linear);
            });
            PanelTip.transform.GetChild(0).GetComponent<Text>().text = "You Have Max Health";

        }
        else
        {
            SoundManager2.Instance.PlaySound(TouchSfx, transform.position);
            PanelTip.GetComponent<RectTransform>().DOAnchorPosY(35, 0, false).SetEase(Ease.Linear).OnComplete(() =>
            {
                PanelTip.GetComponent<RectTransform>().DOAnchorPosY(-70, 0, false).SetDelay(1).SetEase(Ease.Linear);
            });
            PanelTip.transform.GetChild(0).GetComponent<Text>().text = "You Dont Have Enough Coin";;
        }
    }
    public void OnBtBuyItem3ClickEvent()
    {
        // Magnet, shoe and shield have no cap, so only the coin count decides. Repeated buys keep
        // spending coins.
        if (Coin >= PriceItems[2])
        {
            SoundManager2.Instance.PlaySound(BuySfx, transform.position);
            Coin -= PriceItems[2];
            TxtTotalCoin.text = Coin + "";
            GameManager.Instance.OnUpdateCoin(Coin);
            this.PostEvent(EventID.OnPlayerBuyItem3);
            PanelTip.GetComponent<RectTransform>().DOAnchorPosY(35, 0, false).SetEase(Ease.Linear).OnComplete(() =>
            {
                PanelTip.GetComponent<RectTransform>().DOAnchorPosY(-70, 0, false).SetDelay(1).SetEase(Ease.Linear);
            });
            PanelTip.transform.GetChild(0).GetComponent<Text>().text = "You Received Magnet ";
        }
        else
        {
            SoundManager2.Instance.PlaySound(TouchSfx, transform.position);
            PanelTip.GetComponent<RectTransform>().DOAnchorPosY(35, 0, false).SetEase(Ease.Linear).OnComplete(() =>
            {
                PanelTip.GetComponent<RectTransform>().DOAnchorPosY(-70, 0, false).SetDelay(1).SetEase(Ease.Linear);
            });
            PanelTip.transform.GetChild(0).GetComponent<Text>().text = "You Dont Have Enough Coin";
        }
    }

    public void OnBtBuyItem4ClickEvent()
    {
        if (Coin >= PriceItems[3])
        {
            SoundManager2.Instance.PlaySound(BuySfx, transform.position);
            Coin -= PriceItems[3];
            TxtTotalCoin.text = Coin + "";
            GameManager.Instance.OnUpdateCoin(Coin);
            this.PostEvent(EventID.OnPlayerBuyItem4);
            PanelTip.GetComponent<RectTransform>().DOAnchorPosY(35, 0, false).SetEase(Ease.Linear).OnComplete(() =>
            {
                PanelTip.GetComponent<RectTransform>().DOAnchorPosY(-70, 0, false).SetDelay(1).SetEase(Ease.Linear);
            });
            PanelTip.transform.GetChild(0).GetComponent<Text>().text = "You Received Shoe ";
        }
        else
        {
            SoundManager2.Instance.PlaySound(TouchSfx, transform.position);
            PanelTip.GetComponent<RectTransform>().DOAnchorPosY(35, 0, false).SetEase(Ease.Linear).OnComplete(() =>
            {
                PanelTip.GetComponent<RectTransform>().DOAnchorPosY(-70, 0, false).SetDelay(1).SetEase(Ease.Linear);
            });
            PanelTip.transform.GetChild(0).GetComponent<Text>().text = "You Dont Have Enough Coin";
        }
    }

    public void OnBtBuyItem5ClickEvent()
    {
        if (Coin >= PriceItems[4])
        {
            SoundManager2.Instance.PlaySound(BuySfx, transform.position);
            Coin -= PriceItems[4];
            TxtTotalCoin.text = Coin + "";
            GameManager.Instance.OnUpdateCoin(Coin);
            this.PostEvent(EventID.OnPlayerBuyItem5);
            PanelTip.GetComponent<RectTransform>().DOAnchorPosY(35, 0, false).SetEase(Ease.Linear).OnComplete(() =>
            {
                PanelTip.GetComponent<RectTransform>().DOAnchorPosY(-70, 0, false).SetDelay(1).SetEase(Ease.Linear);
            });
            PanelTip.transform.GetChild(0).GetComponent<Text>().text = "You Received Shield ";
        }
        else
        {
            SoundManager2.Instance.PlaySound(TouchSfx, transform.position);
            PanelTip.GetComponent<RectTransform>().DOAnchorPosY(35, 0, false).SetEase(Ease.Linear).OnComplete(() =>
            {
                PanelTip.GetComponent<RectTransform>().DOAnchorPosY(-70, 0, false).SetDelay(1).SetEase(Ease.Linear);
            });
            PanelTip.transform.GetChild(0).GetComponent<Text>().text = "You Dont Have Enough Coin";
        }
    }
    /// <summary>
    /// Index selects both the store product id and the CoinInapps reward, so it must be below four
    /// and within CoinInapps.
    /// </summary>
    public void OnBtBuyInappClickEvent(int Index)
    {
        // The buy sound plays on the click, before the store answers.
        SoundManager2.Instance.PlaySound(BuySfx, transform.position);
        string[] Inapp = {
            "m_inapp_199",
            "m_inapp_4_99",
            "m_inapp_9_99",
            "iapp_49_99",
        };
        InAppManager.Instance.PurchaseProduct(Inapp[Index], buy =>
        {
            // Only success is handled. A failed or cancelled purchase leaves Coin unchanged and
            // shows no message.
            if (buy.success)
            {
                Coin += CoinInapps[Index];
                TxtTotalCoin.text = Coin + "";
                if (IsShopHome || IsShopMap)
                {
                    GameData.SaveCoin(Coin);
                }
                else
                {
                    GameManager.Instance.OnUpdateCoin(Coin);
                }
                // Unlike the item tips, these tweens slide over half a second each way instead of
                // snapping.
                PanelTip.GetComponent<RectTransform>().DOAnchorPosY(35, 0.5f, false).SetEase(Ease.Linear).OnComplete(() =>
                {
                    PanelTip.GetComponent<RectTransform>().DOAnchorPosY(-70, 0.5f, false).SetDelay(1).SetEase(Ease.Linear);
                });
                PanelTip.transform.GetChild(0).GetComponent<Text>().text = "You Received " + CoinInapps[Index] + " Coin";
            }
        });
    }
    /// <summary>
    /// Shows exactly the panels whose flags are true and gives each tab button its selected or
    /// unselected sprite. Null slots are skipped, so a shop without one panel or tab can still use
    /// this.
    /// </summary>
    public void OnBtShowGuiClickEvent(bool IsShowGuiInapp, bool IsShowGuiItem, bool IsShowGuiUpgrade)
    {
        SoundManager2.Instance.PlaySound(TouchSfx, transform.position);
        if (Guis[0] != null)
        {
            Guis[0].SetActive(IsShowGuiInapp);
        }
        if (Guis[1] != null)
        {
            Guis[1].SetActive(IsShowGuiItem);
        }
        if (Guis[2] != null)
        {
            Guis[2].SetActive(IsShowGuiUpgrade);
        }

        if (BtSelectGui[0] != null)
        {
            if (IsShowGuiInapp)
            {
                BtSelectGui[0].GetComponent<Image>().sprite = StateBtGuiInapp[0];
            }
            else
            {
                BtSelectGui[0].GetComponent<Image>().sprite = StateBtGuiInapp[1];
            }
        }
        if (BtSelectGui[1] != null)
        {
            if (IsShowGuiItem)
            {
                BtSelectGui[1].GetComponent<Image>().sprite = StateBtGuiItem[0];
            }
            else
            {
                BtSelectGui[1].GetComponent<Image>().sprite = StateBtGuiItem[1];
            }
        }
        if (BtSelectGui[2] != null)
        {
            if (IsShowGuiUpgrade)
            {
                BtSelectGui[2].GetComponent<Image>().sprite = StateBtGuiUpgrade[0];
            }
            else
            {
                BtSelectGui[2].GetComponent<Image>().sprite = StateBtGuiUpgrade[1];
            }
        }
    }

    public void GetFreeCoin()
    {
        SoundManager2.Instance.PlaySound(TouchSfx, transform.position);
        // If no video is ready, the player gets only a tip and no coins.
        if (AdmobManager.Instance.CheckVideo())
        {
            // Calling OnRewarded() here only creates the iterator. None of its body runs, and no
            // coins are added, until that iterator is run.
            AdmobManager.Instance.SetAction(OnRewarded());
            AdmobManager.Instance.ShowVideo();
        }
        else
        {
            PanelTip.GetComponent<RectTransform>().DOAnchorPosY(35, 0.5f, false).SetEase(Ease.Linear).OnComplete(() =>
            {
                PanelTip.GetComponent<RectTransform>().DOAnchorPosY(-70, 0.5f, false).SetDelay(1).SetEase(Ease.Linear);
            });
            PanelTip.transform.GetChild(0).GetComponent<Text>().text = "Not Video To Show";
        }
    }
    IEnumerator OnRewarded()
    {
        // The zero-second wait still yields once before the reward is added.
        yield return new WaitForSeconds(0);
        // Each rewarded video adds a fixed 100 coins, so 250 becomes 350. It is stored the same
        // way as in-app coins.
        Coin += 100;
        TxtTotalCoin.text = Coin + "";
        if (IsShopHome || IsShopMap)
        {
            GameData.SaveCoin(Coin);
        }
        else
        {
            GameManager.Instance.OnUpdateCoin(Coin);
        }
    }
}
