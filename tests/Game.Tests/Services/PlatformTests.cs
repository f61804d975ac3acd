/*
 * Tests the Admob, in-app purchase, Play Games and Facebook managers against SDK types that record
 * what they were asked to do, such as Created lists, Shows counters, Scores and FeedShares. Each
 * test builds a manager with Scene.Make, sets its fields in the setup lambda and runs one frame so
 * its start-up code executes. It then calls the manager and checks what the SDK types recorded.
 * The Admob tests share the Ads helper and use EngineHost.Run to advance time up to the timed
 * reload of interstitials.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Facebook.Unity;
using GoogleMobileAds.Api;
using GooglePlayGames;
using OnePF;
using Rooster;
using UnityEngine;
using Xunit;

namespace Game.Tests.Services
{
    public class AdmobManagerTests : EngineTest
    {
        /// <summary>
        /// Builds an Admob manager with fixed unit ids, the given banner size and show type, and
        /// both banner and interstitial enabled. The frame afterwards runs its start-up, which
        /// preloads the interstitial, and with show type 1 also the rewarded video.
        /// </summary>
        static AdmobManager Ads(AdBannerSize size = AdBannerSize.Banner, int showType = 1, bool hideLoaded = false)
        {
            AdmobManager a = Scene.Make<AdmobManager>("Admob", m =>
            {
                m.BANNER_ID = "banner"; m.INTERSTITIAL_ID = "inter"; m.VIDEO_ID = "video";
                m.adSizeType = size;
                m.hideBannerLoaded = hideLoaded;
                m.admobConfig.showType = showType;
                m.admobConfig.bannerShow = m.admobConfig.interShow = true;
            });
            EngineHost.Frame();
            return a;
        }

        /// <summary>
        /// The reward coroutine bumps a counter held in an array, so the test can see how many
        /// times it ran.
        /// </summary>
        static IEnumerator Reward(int[] runs)
        {
            runs[0]++;
            yield break;
        }

        [Fact]
        public void AdsPreloadShowRewardOnceAndBanner()
        {
            AdmobManager ads = Ads(AdBannerSize.Leaderboard);
            // Start-up creates exactly one interstitial and one rewarded video, each with its
            // configured unit id.
            Assert.Equal("inter", InterstitialAd.Created.Single().AdUnitId);
            Assert.Equal("video", RewardBasedVideoAd.Created.Single().AdUnitId);

            // The first ShowBanner creates the view. Hiding and showing again toggles that same
            // view, so only one is ever created.
            ads.ShowBanner();
            BannerView banner = BannerView.Created.Single();
            Assert.Same(AdSize.Leaderboard, banner.Size);
            Assert.True(banner.IsShowing);
            ads.HideBanner();
            Assert.False(banner.IsShowing);
            ads.ShowBanner();
            Assert.True(banner.IsShowing);
            Assert.Single(BannerView.Created);

            // After an interstitial is shown, the next one is requested about ten seconds later:
            // none exists at 9.9 s and a second at 10.1 s.
            ads.ShowInterstitial();
            Assert.Equal(1, InterstitialAd.Shows);
            EngineHost.Run(9.9f);
            Assert.Single(InterstitialAd.Created);
            EngineHost.Run(0.2f);
            Assert.Equal(2, InterstitialAd.Created.Count);

            int[] runs = { 0 };
            ads.SetAction(Reward(runs));
            // Time is paused before the video. Completing the reward runs the stored coroutine
            // once, sets timeScale back to 1 and preloads a fresh video.
            Time.timeScale = 0;
            ads.ShowVideo();
            Assert.Equal(1, runs[0]);
            Assert.Equal(1f, Time.timeScale);
            Assert.Equal(2, RewardBasedVideoAd.Created.Count);
            NoErrors();
            // The second video still plays, but the reward action was used up, so runs stays at 1.
            ads.ShowVideo();
            Assert.Equal(2, RewardBasedVideoAd.Shows);
            Assert.Equal(1, runs[0]);
        }

        [Fact]
        public void AdsSizesShowTypeZeroNoFillAndSwitches()
        {
            // The array order matches AdBannerSize values 0 to 4, which lets the loop cast i
            // straight to the enum.
            AdSize[] sizes = { AdSize.Banner, AdSize.MediumRectangle, AdSize.IABBanner, AdSize.Leaderboard, AdSize.SmartBanner };
            AdmobManager ads = null;
            for (int i = 0; i < sizes.Length; i++)
            {
                // Each pass makes a new manager with show type 0, and BannerView.Created keeps
                // growing across passes, so the i-th banner belongs to the i-th size.
                ads = Ads((AdBannerSize)i, 0);
                ads.ShowBanner();
                Assert.Same(sizes[i], BannerView.Created[i].Size);
            }
            // With show type 0, neither video nor interstitial is created. CheckVideo is false
            // before ShowVideo and true after, even though no video is shown.
            Assert.Empty(RewardBasedVideoAd.Created);
            ads.ShowInterstitial();
            Assert.Empty(InterstitialAd.Created);
            Assert.False(ads.CheckVideo());
            ads.ShowVideo();
            Assert.Equal(0, RewardBasedVideoAd.Shows);
            Assert.True(ads.CheckVideo());

            // With NoFill the explicit request fails. ShowInterstitial then finds nothing loaded
            // and requests again, so two exist and CheckInter stays false.
            AdBase.NoFill = true;
            ads.RequestInterstitial();
            ads.ShowInterstitial();
            Assert.Equal(2, InterstitialAd.Created.Count);
            Assert.False(ads.CheckInter());
            AdBase.NoFill = false;

            // With hideBannerLoaded, the first ShowBanner leaves the new banner hidden, and only
            // the second call shows it.
            ads = Ads(hideLoaded: true);
            ads.ShowBanner();
            Assert.False(BannerView.Created.Last().IsShowing);
            ads.ShowBanner();
            Assert.True(BannerView.Created.Last().IsShowing);
            // Turning interShow off stops ShowInterstitial, so no show is counted.
            ads.admobConfig.interShow = false;
            ads.ShowInterstitial();
            Assert.Equal(0, InterstitialAd.Shows);
            ads = Ads();
            ads.admobConfig.bannerShow = false;
            ads.ShowBanner();
            // Five banners come from the size loop and one from the hide-on-load manager. With
            // bannerShow off, the last call adds none, giving six.
            Assert.Equal(6, BannerView.Created.Count);
        }
    }

    public class InAppManagerTests : EngineTest
    {
        [Fact]
        public void StoreStartsAndReportsPurchases()
        {
            // The license key and the Android SKU list drive store setup during the frame that
            // follows.
            InAppManager iap = Scene.Make<InAppManager>("InApp", m => { m.lincenseKey = "key"; m.skuListAndroid.Add("coins"); });
            EngineHost.Frame();
            // The SKU maps to the same name in the Google store, and the key is registered for
            // that store.
            Assert.Equal(("coins", OpenIAB_Android.STORE_GOOGLE, "coins"), OpenIAB.MappedSkus.Single());
            Assert.Equal("key", OpenIAB.InitOptions.storeKeys[OpenIAB_Android.STORE_GOOGLE]);

            List<bool> paid = new List<bool>();
            // The first purchase fails, so the callback gets false and nothing is consumed.
            iap.PurchaseProduct("coins", p => paid.Add(p.success));
            Assert.Empty(OpenIAB.Consumed);
            OpenIAB.SucceedNextPurchase();
            // Although this call passes a null callback, paid still receives true, so the callback
            // from the earlier purchase is the one invoked. A successful purchase also consumes
            // the SKU.
            iap.PurchaseProduct("coins", null);
            Assert.Equal(new[] { false, true }, paid);
            Assert.Equal("coins", OpenIAB.Consumed.Single());

            // On an inactive object the purchase neither runs nor calls back.
            iap.gameObject.SetActive(false);
            iap.PurchaseProduct("coins", null);
            Assert.Equal(2, paid.Count);
            NoErrors();
        }
    }

    public class GPSManagerTests : EngineTest
    {
        static GPSManager Gps(bool signIn)
        {
            // IsAuthenticate decides whether start-up signs in, and the three leaderboard ids are
            // the ones posted to below.
            GPSManager gps = Scene.Make<GPSManager>("GPS", g => { g.IsActive = true; g.IsAuthenticate = signIn; g.LeaderBoards.AddRange(new[] { "level", "star", "coin" }); });
            EngineHost.Frame();
            return gps;
        }

        [Fact]
        public void GpsSignsInShowsAndPosts()
        {
            GPSManager gps = Gps(true);
            PlayGamesPlatform p = PlayGamesPlatform.Instance;
            // Start-up makes the Play Games platform the active Social platform.
            Assert.Same(p, Social.Active);
            Assert.True(p.IsAuthenticated());
            gps.AuthenticateAndShowLeaderBoard();
            gps.ShowLeaderBoard("coin");
            gps.ShowAchievementUI();
            // AuthenticateAndShowLeaderBoard opens the list of all boards (a null id), and
            // ShowLeaderBoard then opens the "coin" board.
            Assert.Equal(new[] { null, "coin" }, p.LeaderboardUIShown);
            Assert.Equal(1, p.AchievementsUIShown);

            // Star saves are made for three levels. The posted star total is the sum of their
            // third arguments, 3 + 2 + 3 = 8. The level score of 10 follows from map 2 and level
            // 3.
            GameData.SetMapCurrent(2); GameData.SetLevelCurrent(3);
            GameData.SetStarLevel(1, 2, 3);
            GameData.SetStarLevel(2, 3, 2);
            GameData.SetStarLevel(1, 5, 3);
            GameData.SaveTotalCoin(750);
            gps.PutLevel();
            gps.PutTotalStar();
            gps.PutTotalCoin();
            gps.UnLockAchievement("first", null);
            Assert.Equal(10, p.Scores["level"]);
            Assert.Equal(8, p.Scores["star"]);
            Assert.Equal(750, p.Scores["coin"]);
            // Unlocking an achievement posts full progress, 100.0.
            Assert.Equal(100.0, p.Progress["first"]);
            NoErrors();
        }

        [Fact]
        public void GpsPostsNothingBeforeSignInAndSignsInForUis()
        {
            GPSManager gps = Gps(false);
            PlayGamesPlatform p = PlayGamesPlatform.Instance;
            // Without sign-in, scores and achievements are dropped rather than queued.
            gps.PutLevel(4, "level");
            gps.UnLockAchievement("first", null);
            Assert.Empty(p.Scores);
            Assert.Empty(p.Progress);
            Assert.False(p.IsAuthenticated());
            // Opening the achievements UI signs in first, then shows the UI.
            gps.ShowAchievementUI();
            Assert.True(p.IsAuthenticated());
            Assert.Equal(1, p.AchievementsUIShown);
        }
    }

    public class FBManagerTests : EngineTest
    {
        [Fact]
        public void FacebookActivatesInvitesAndShares()
        {
            // With InitFacebook set, start-up initializes the SDK, activates the app once and logs
            // the standard activate-app event.
            FBManager fb = Scene.Make<FBManager>("FB", f => f.InitFacebook = true);
            EngineHost.Frame();
            Assert.True(FB.IsInitialized);
            Assert.Equal(1, FB.Activations);
            Assert.Equal("fb_mobile_activate_app", FB.LoggedEvents.Single().name);

            fb.InviteFriend();
            fb.PostFeed("msg", "name", "desc", "https://example.com/game", "https://example.com/p.png");
            // Invites use a fixed message and title. The feed share is passed link, name, message,
            // description and picture, with both links turned into Uri values.
            Assert.Equal(("Come and play with me!", "Invite Friends"), FB.AppRequests.Single());
            Assert.Equal((new System.Uri("https://example.com/game"), "name", "msg", "desc", new System.Uri("https://example.com/p.png")), FB.FeedShares.Single());
            NoErrors();
        }

        [Fact]
        public void FacebookOffDoesNothing()
        {
            // InitFacebook is off by default, so start-up touches nothing in the SDK.
            Scene.Make<FBManager>("FB");
            EngineHost.Frame();
            Assert.False(FB.IsInitialized);
            Assert.Equal(0, FB.Activations);
        }
    }
}
