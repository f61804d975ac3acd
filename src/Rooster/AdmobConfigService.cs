/*
 * Plain data holders for ad and game configuration. Each of the four ...Data wrappers pairs a
 * status flag with a data payload. AdmobConfig carries the ad switches, display mode, counts and
 * ad unit ids; GameAd describes another game with its images, links, config and textures.
 */
using System;
using UnityEngine;

namespace Rooster
{
    public class ActiveAdData
    {
        public bool status;
        public ActiveAd data;
    }

    public class ActiveAd
    {
        public int statusAction;
    }

    public class GameAdData
    {
        public bool status;
        public GameAd[] data;        
    }

    public class GameInfoData
    {
        public bool status;
        public GameAd data;
    }

    public class AdmobConfigData
    {
        public bool status;
        public AdmobConfig data;        
    }

    [Serializable]
    public class AdmobConfig
    {
        /// <summary>
        /// AdmobManager returns early from ShowBanner and ShowInterstitial when the matching flag
        /// is false.
        /// </summary>
        public bool bannerShow;
        public bool interShow;
        /// <summary>
        /// AdmobManager preloads an interstitial and a video in Start only when this is 1.
        /// </summary>
        public int showType; // 0 redmode , 1 greenmode
        public int interNumberShow;
        public int interTimeShow;
        public string bannerId;
        public string interId;
    }

    public class GameConfig
    {
        public int version;
        public bool forceUpdate;
        public string message;
        public string url;
    }

    public class GameAd
    {
        public string _id;
        public string gameName;
        public string smallImageUrl;
        public string bigImageUrl;
        public string icon;
        public string url;
        public string gPlus;
        public GameConfig gameConfig;
        public bool adStatus;
        public bool isMoregame;
        public bool status;
        public Texture2D textureAdSmall;
        public Texture2D textureAdFull;
    }
}
