/*
 * Rotates cross-promotion icons fetched at startup. Awake requests a JSON config listing the ads.
 * Each ad's link is stored, and its icon is downloaded in parallel into the slot with the same
 * index. From the first Update, a loop shows the next loaded icon and its link every 5 seconds. A
 * click opens the shown link.
 */
using Rooster;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using System.Collections;
using JsonFx.Json;

public class UICrossAdsManager : MonoBehaviour {
    string configHost = "http://crossads.example";

    public Image IconShow;
    public string LinkStore;

    Sprite[] cachedSprites;
    string[] cachedlinks;
    bool isCall = false;
    int adsIndex = 0;

    bool EnableShow;

	void Awake ()
	{
        configHost += "/CrossAdsConfigAndroid_jungleman.txt";
        StartCoroutine(LoadDataFromHost(configHost));
	}

    /// <summary>
    /// - load json data from host
    /// - setup "cachedSprites" array sprites and "cachedlinks" array string links
    /// </summary>
    IEnumerator LoadDataFromHost(string url)
    {
        WWW www = new WWW(url);

        yield return www;

        if (!string.IsNullOrEmpty(www.text))
        {
            ListUIAdsItem List = JsonReader.Deserialize<ListUIAdsItem>(www.text);
            // This assumes any non-empty response parses and has an adsList.
            LogCustom.Info("data " + List.adsList.Count);
            cachedSprites = new Sprite[List.adsList.Count];
            cachedlinks = new string[List.adsList.Count];

            for (int i = 0; i < List.adsList.Count; i++)
            {
                UIAdsItem item = List.adsList[i];
                cachedlinks[i] = item.adsUrl;
                // Downloads finish in any order, and a slot stays null until its icon arrives.
                StartCoroutine(DownloadImage(i, item.adsIconUrl));
            }
        }
        else
        {
            LogCustom.Info("LoadData Failed");
        }
    }

    /// <summary>
    /// - populate "cachedSprites" array sprites
    /// </summary>
    IEnumerator DownloadImage(int index, string url)
    {
        WWW www = new WWW(url);

        yield return www;

        // After a failed download the slot stays null, so UpdateADS skips that ad every time.
        if (string.IsNullOrEmpty(www.error) && www.texture != null)
        {
            Texture2D tex = www.texture;

            if (tex != null)
            {
                cachedSprites[index] = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector3(0.5f, 0.5f));
                LogCustom.Info("DownloadImage " + index + " Success");
            }
        }
    }

    // Update is called once per frame
    void Update()
	{
        // isCall ensures only one rotation loop runs.
        if (isCall == false)
        {
            isCall = true;
            StartCoroutine(SequenceChangeAds(5));
        }
	}

    IEnumerator SequenceChangeAds(float second)
    {
        while(true)
        {
            yield return new WaitForSeconds(second);
            UpdateADS();
        }
    }

    void UpdateADS()
    {
        // Before the config loads, or if it fails, nothing is shown.
        if (cachedSprites == null || cachedSprites.Length == 0)
        {
            return;
        }
        if (cachedSprites[adsIndex] != null)
        {
            IconShow.sprite = cachedSprites[adsIndex];
            IconShow.color = new Color(1, 1, 1, 1);
            LinkStore = cachedlinks[adsIndex];
            EnableShow = true;
        }
        // The index moves on even past a null slot. Example: with 3 ads and slot 1 missing, the
        // icon shows 0, stays on 0, then shows 2 and wraps.
        adsIndex++;
        if (adsIndex >= cachedSprites.Length)
        {
            adsIndex = 0;
        }
    }

    public void OnClickFloatAds()
    {
        // Clicks do nothing until the first icon has been shown.
        if (EnableShow)
        {
            Application.OpenURL(LinkStore);
        }
    }


  
}
