/*
 * Loads and shows AdMob banner, interstitial and rewarded video ads, and keeps them across scene
 * loads. Start turns the inspector banner size into an AdSize and, in showType 1, preloads an
 * interstitial and a video; the banner is created only on the first ShowBanner. Each Request
 * method builds a fresh ad object, wires its events and loads it with the shared request from
 * createAdRequest. Videos reload from their closed handler; interstitials reload after showing in
 * showType 1, or when a show finds none loaded. A granted reward starts the coroutine stored by
 * SetAction.
 */
using UnityEngine;
using System.Collections;
using GoogleMobileAds.Api;
using System;
namespace Rooster
{
    /// <summary>
    /// This Class handle initilization of Google AD Mob.
    /// </summary>
    public class AdmobManager : Singleton<AdmobManager>
    {
        public string BANNER_ID;
        public string INTERSTITIAL_ID;
        public string VIDEO_ID;

        /// <summary>
        /// When set, each banner is hidden as soon as it loads, so it appears only after a later
        /// ShowBanner call.
        /// </summary>
        [Space(5)]
        public bool  hideBannerLoaded;

	    /// <summary>
	    /// Must be assigned before Start, which reads showType; a null config throws there and in
	    /// ShowBanner and ShowInterstitial.
	    /// </summary>
	    public AdmobConfig admobConfig;

        public AdPosition admobPosition;
        public AdBannerSize adSizeType;
        /// <summary>
        /// Created by the first RequestBanner; later ShowBanner calls show this same banner again.
        /// </summary>
        BannerView bannerView;
        InterstitialAd interstitial;

        RewardBasedVideoAd videoAds;

        AdSize adSize;
        int numberView;
        /// <summary>
        /// Coroutine to start when a video reward is granted; cleared after use, so each reward
        /// consumes what the last SetAction stored.
        /// </summary>
        IEnumerator rewardCallback;
       
        public override void Awake()
        {
            base.Awake();
            // Keeps the manager and its loaded ads alive across scene changes.
            DontDestroyOnLoad(this.gameObject);
        }

        void Start()
        {
            // Translates the inspector enum into the SDK's AdSize; this must run before the first
            // RequestBanner, which reads adSize.
            switch (adSizeType)
            {
                case AdBannerSize.Banner:
                    adSize = AdSize.Banner;

                    break;
                case AdBannerSize.MediumRectangle:
                    adSize = AdSize.MediumRectangle;
                    break;
                case AdBannerSize.IABBanner:
                    adSize = AdSize.IABBanner;
                    break;
                case AdBannerSize.Leaderboard:
                    adSize = AdSize.Leaderboard;
                    break;
                case AdBannerSize.SmartBanner:
                    adSize = AdSize.SmartBanner;
                    break;
            }

            // In other modes no interstitial exists until RequestAllAgain or RequestInterstitial
            // is called, because InterShow returns early while it is null; ShowVideo requests a
            // video by itself.
            if (admobConfig.showType == 1)
            {
                RequestInterstitial();
                RequestVideo();
            }


        }

        /// <summary>
        /// Replaces both the interstitial and the video object with new ones and starts loading
        /// them.
        /// </summary>
        public void RequestAllAgain()
        {
            RequestInterstitial();
            RequestVideo();
        }


        public void ShowBanner()
        {
            if (!admobConfig.bannerShow)
            {
                return;
            }
            // The first call requests the banner, which shows itself once loaded.
            if (bannerView == null)
            {
                RequestBanner();
            }
            else
            {
                bannerView.Show();
            }
        }

        public void HideBanner()
        {
            if (bannerView != null)
            {
                bannerView.Hide();
            }
        }

        public void ShowInterstitial()
        {
            if (!admobConfig.interShow)
            {
                return;
            }
           

            InterShow();
        }

        public void ShowVideo()
        {

            // With no loaded video the call only starts a load, so the player must try again once
            // CheckVideo reports true.
            if (videoAds != null && videoAds.IsLoaded())
            {
                videoAds.Show();
            }
            else
            {
                RequestVideo();
            }
        }

        /// <summary>
        /// Lets callers offer a rewarded video only when one is ready; false while none exists or
        /// it is still loading.
        /// </summary>
        public bool CheckVideo()
        {
            if (videoAds == null) return false;
            if (videoAds.IsLoaded())
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public bool CheckInter()
        {
            if (interstitial != null && interstitial.IsLoaded())
            {
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Shows without checking the interShow switch and without requesting a replacement, unlike
        /// ShowInterstitial.
        /// </summary>
        public void ShowInterstitialDirect()
        {
            if (interstitial != null && interstitial.IsLoaded())
            {
                interstitial.Show();
            }
            else
            {
                print("Interstitial is not ready yet.");
            }
        }

        void InterShow()
        {
            if (interstitial == null) return;
            if (interstitial.IsLoaded())
            {
                interstitial.Show();

                if (admobConfig.showType == 1)
                {
                    // In showType 1 the next interstitial is requested ten seconds after showing;
                    // Invoke finds it by name, so renaming RequestInterstitial stops this without
                    // a compile error.
                    Invoke("RequestInterstitial", 10f);
                }
            }
            else
            {
                // An interstitial that is not yet loaded is replaced by a new request object.
                RequestInterstitial();
                print("Interstitial is not ready yet.");
            }
        }

        public void RequestBanner()
        {
            string adUnitId = BANNER_ID;

            // Each call creates a new BannerView and replaces the reference to the previous one.
            bannerView = new BannerView(adUnitId, adSize, admobPosition);
            // Register for ad events.
            bannerView.OnAdLoaded += HandleAdLoaded;
            bannerView.OnAdFailedToLoad += HandleAdFailedToLoad;
            bannerView.OnAdOpening += HandleAdOpened;
            bannerView.OnAdClosed += HandleAdClosed;
            // Load a banner ad.
            bannerView.LoadAd(createAdRequest());
        }

        public void RequestInterstitial()
        {

            // The SDK's interstitial objects are single-use, so every request builds a new one and
            // registers the handlers again.
            interstitial = new InterstitialAd(INTERSTITIAL_ID);
            // Register for ad events.
            interstitial.OnAdLoaded += HandleInterstitialLoaded;
            interstitial.OnAdFailedToLoad += HandleInterstitialFailedToLoad;
            interstitial.OnAdOpening += HandleInterstitialOpened;
            interstitial.OnAdClosed += HandleInterstitialClosed;
            // Load an interstitial ad.
            interstitial.LoadAd(createAdRequest());
        }

        public void RequestVideo()
        {
            string adUnitId = VIDEO_ID;
            // Each call makes a new video object with its own set of handlers and replaces
            // videoAds.
            videoAds = new RewardBasedVideoAd();
            videoAds.LoadAd(createAdRequest(), adUnitId);
            videoAds.OnAdClosed += HandleVideoClosed;

            videoAds.OnAdRewarded += HandleVideoRewarded;
            // Called when an ad request failed to load.
            videoAds.OnAdFailedToLoad += HandleVideoFailedToLoad;

            // Called when an ad is loaded.
            videoAds.OnAdLoaded += HandleVideoLoaded;
            videoAds.OnAdOpening += HandleVideoOpened;
        }

        AdRequest createAdRequest()
        {
            // Every banner, interstitial and video request shares these settings: two test
            // devices, a keyword, targeting values, a child-directed flag and a background colour
            // extra.
            return new AdRequest.Builder()
                .AddTestDevice("SIMULATOR")
                     .AddTestDevice("1c0548fb314107c08c6c9fb3f967a77b3c44048b")
                     .AddKeyword("game")
                     .SetGender(Gender.Male)
                     .SetBirthday(new DateTime(1985, 1, 1))
                     .TagForChildDirectedTreatment(false)
                     .AddExtra("color_bg", "9B30FF")
                     .Build();
        }




        public void HandleAdLoaded(object sender, EventArgs args)
        {

            Rooster.LogCustom.Info("HandleAdLoaded event received.");
            if (hideBannerLoaded) {
                HideBanner();
            }

        }

        public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
        {
            Rooster.LogCustom.Info(
                                "HandleFailedToReceiveAd event received with message: " + args.Message);
        }

        public void HandleAdOpened(object sender, EventArgs args)
        {
            Rooster.LogCustom.Info("HandleAdOpened event received");
        }

        void HandleAdClosing(object sender, EventArgs args)
        {
            Rooster.LogCustom.Info("HandleAdClosing event received");

          
        }

        public void HandleAdClosed(object sender, EventArgs args)
        {
            Rooster.LogCustom.Info("HandleAdClosed event received");
        }

        public void HandleAdLeftApplication(object sender, EventArgs args)
        {
            Rooster.LogCustom.Info("HandleAdLeftApplication event received");
        }

        //For Inter Ad
        public void HandleInterstitialLoaded(object sender, EventArgs args)
        {
            Rooster.LogCustom.Info("HandleInterstitialLoaded event received.");
        }

        public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
        {
            Rooster.LogCustom.Info(
                                "HandleInterstitialFailedToLoad event received with message: "
                                + args.Message);
        }

        public void HandleInterstitialOpened(object sender, EventArgs args)
        {
            Rooster.LogCustom.Info("HandleInterstitialOpened event received");
        }

        void HandleInterstitialClosing(object sender, EventArgs args)
        {
            Rooster.LogCustom.Info("HandleInterstitialClosing event received");
        }

        public void HandleInterstitialClosed(object sender, EventArgs args)
        {
            Rooster.LogCustom.Info("HandleInterstitialClosed event received");
        }

        public void HandleInterstitialLeftApplication(object sender, EventArgs args)
        {
            Rooster.LogCustom.Info("HandleInterstitialLeftApplication event received");
        }


        //For Video Ad
        public void HandleVideoLoaded(object sender, EventArgs args)
        {
            Rooster.LogCustom.Info("HandleInterstitialLoaded event received.");
        }

        public void HandleVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
        {
            Rooster.LogCustom.Info(
                                "HandleInterstitialFailedToLoad event received with message: "
                                + args.Message);
        }

        public void HandleVideoOpened(object sender, EventArgs args)
        {
            Rooster.LogCustom.Info("HandleInterstitialOpened event received");
        }

        void HandleVideoClosing(object sender, EventArgs args)
        {
            Rooster.LogCustom.Info("HandleInterstitialClosing event received");
        }

        /// <summary>
        /// Sets Time.timeScale back to 1 whatever it was, then loads the next video so one is ready
        /// for the next ShowVideo.
        /// </summary>
        public void HandleVideoClosed(object sender, EventArgs args)
        {
            Rooster.LogCustom.Error("HandleVideoClosed");
            Time.timeScale = 1;
            RequestVideo();
        }

		public void HandleVideoLeftApplication(object sender, EventArgs args)
        {
            Rooster.LogCustom.Info("HandleVideoLeftApplication event received");
        }

        /// <summary>
        /// Starts the coroutine stored by SetAction and clears it, so each reward runs the action
        /// at most once.
        /// </summary>
        void HandleVideoRewarded(object sender, GoogleMobileAds.Api.Reward e)
        {
            StartCoroutine(rewardCallback);
            rewardCallback = null;
           
            Rooster.LogCustom.Error("HandleVideoRewarded");
        }


        /// <summary>
        /// Call before ShowVideo; the stored coroutine starts only when the reward event fires, not
        /// when the video closes.
        /// </summary>
        public void SetAction(IEnumerator callback)
        {
            rewardCallback = callback;
        }

    }
}
