// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds.Api): no network; every load fills at once, shows are recorded.
using System;
using System.Collections.Generic;

namespace GoogleMobileAds.Api
{
    public enum AdPosition { Top, Bottom, TopLeft, TopRight, BottomLeft, BottomRight, Center }

    public enum Gender { Unknown, Male, Female }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize(320, 50);
        public static readonly AdSize MediumRectangle = new AdSize(300, 250);
        public static readonly AdSize IABBanner = new AdSize(468, 60);
        public static readonly AdSize Leaderboard = new AdSize(728, 90);
        public static readonly AdSize SmartBanner = new AdSize(0, 0);

        public int Width { get; }
        public int Height { get; }

        public AdSize(int width, int height)
        {
            Width = width;
            Height = height;
        }
    }

    public class Reward : EventArgs
    {
        public string Type { get; set; }
        public double Amount { get; set; }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class AdRequest
    {
        public List<string> TestDevices { get; } = new List<string>();
        public List<string> Keywords { get; } = new List<string>();
        public Dictionary<string, string> Extras { get; } = new Dictionary<string, string>();
        public Gender? Gender { get; private set; }
        public DateTime? Birthday { get; private set; }
        public bool? TagForChildDirectedTreatment { get; private set; }

        public class Builder
        {
            readonly AdRequest request = new AdRequest();

            public Builder AddTestDevice(string deviceId) { request.TestDevices.Add(deviceId); return this; }
            public Builder AddKeyword(string keyword) { request.Keywords.Add(keyword); return this; }
            public Builder SetGender(Gender gender) { request.Gender = gender; return this; }
            public Builder SetBirthday(DateTime birthday) { request.Birthday = birthday; return this; }
            public Builder TagForChildDirectedTreatment(bool tag) { request.TagForChildDirectedTreatment = tag; return this; }
            public Builder AddExtra(string key, string value) { request.Extras[key] = value; return this; }
            public AdRequest Build() { return request; }
        }
    }

    // Shared part of the three ad kinds: loading, the open/close events and what was asked of them.
    public abstract class AdBase
    {
        // Host switch: while true every load fails with "No fill" (cleared on engine reset).
        public static bool NoFill;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;

        public string AdUnitId { get; protected set; }
        public bool Destroyed { get; private set; }
        protected bool loaded;

        static AdBase()
        {
            UnityEngine.EngineHost.Resetting += () => NoFill = false;
        }

        protected void Load(AdRequest request)
        {
            // Loading finishes inside the call, so OnAdLoaded or OnAdFailedToLoad is raised before
            // LoadAd returns. The Google Mobile Ads SDK loads over the network and raises these
            // events later.
            loaded = !NoFill && !Destroyed;
            if (loaded) OnAdLoaded?.Invoke(this, EventArgs.Empty);
            else OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "No fill" });
        }

        // Opening, then what happens while it is open, then closing; nothing when nothing was loaded.
        protected void Play(Action whileOpen)
        {
            if (!loaded) return;
            loaded = false;
            // Opening, the reward and closing all happen inside Show, with no user in between. In
            // the SDK, OnAdClosed comes only when the user dismisses the ad.
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            if (whileOpen != null) whileOpen();
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }

        public virtual void Destroy()
        {
            loaded = false;
            Destroyed = true;
        }
    }

    // A banner appears when it has loaded (as the SDK does); Show and Hide switch it on and off.
    public class BannerView : AdBase
    {
        public static List<BannerView> Created { get; } = new List<BannerView>();
        public AdSize Size { get; }
        public AdPosition Position { get; }
        public bool IsShowing { get; private set; }

        static BannerView()
        {
            UnityEngine.EngineHost.Resetting += () => Created.Clear();
        }

        public BannerView(string adUnitId, AdSize size, AdPosition position)
        {
            AdUnitId = adUnitId;
            Size = size;
            Position = position;
            Created.Add(this);
        }

        public void LoadAd(AdRequest request)
        {
            // Shown before OnAdLoaded is raised, so a handler may hide it at once.
            IsShowing = !NoFill && !Destroyed;
            Load(request);
        }

        public bool IsLoaded() { return loaded; }
        public void Show() { if (!Destroyed) IsShowing = true; }
        public void Hide() { IsShowing = false; }

        public override void Destroy()
        {
            base.Destroy();
            IsShowing = false;
        }
    }

    public class InterstitialAd : AdBase
    {
        public static List<InterstitialAd> Created { get; } = new List<InterstitialAd>();
        public static int Shows { get; private set; }

        static InterstitialAd()
        {
            UnityEngine.EngineHost.Resetting += () => { Created.Clear(); Shows = 0; };
        }

        public InterstitialAd(string adUnitId)
        {
            AdUnitId = adUnitId;
            Created.Add(this);
        }

        public void LoadAd(AdRequest request) { Load(request); }
        public bool IsLoaded() { return loaded; }
        public void Show() { if (loaded) Shows++; Play(null); }
    }

    public class RewardBasedVideoAd : AdBase
    {
        public static List<RewardBasedVideoAd> Created { get; } = new List<RewardBasedVideoAd>();
        public static int Shows { get; private set; }
        public event EventHandler<Reward> OnAdRewarded;

        static RewardBasedVideoAd()
        {
            UnityEngine.EngineHost.Resetting += () => { Created.Clear(); Shows = 0; };
        }

        public RewardBasedVideoAd()
        {
            Created.Add(this);
        }

        public void LoadAd(AdRequest request, string adUnitId)
        {
            AdUnitId = adUnitId;
            Load(request);
        }

        public bool IsLoaded() { return loaded; }

        public void Show()
        {
            if (loaded) Shows++;
            // The reward here is always 1 of type "coins". In the SDK, the reward type and amount
            // come from the ad unit's settings.
            Play(() => OnAdRewarded?.Invoke(this, new Reward { Type = "coins", Amount = 1 }));
        }
    }
}
