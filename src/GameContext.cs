/*
 * Holds the cross-ad config and an upgrade-dialog flag for the session. Each getter creates a
 * default config on first use when none was set: googlePlus off for IsGooglePlus, interShow on for
 * IsShowInter.
 */
using GoogleMobileAds.Common;
using UnityEngine;

public class GameContext : Rooster.SingletonGame<GameContext>
{
    public CrossAdsConfig crossAdConfig { get; set; }
    public bool HasShowUpgradeVersion { get; set; }

    public bool IsGooglePlus()
    {
        if (crossAdConfig == null)
        {
            var config = new CrossAdsConfig();
            config.googlePlus = false;
            crossAdConfig = config;

            return crossAdConfig.googlePlus;
        }
        return crossAdConfig.googlePlus;
    }

    public bool IsShowInter() {
        if (crossAdConfig == null)
        {
            crossAdConfig = new CrossAdsConfig() { interShow = true };
            return crossAdConfig.interShow;
        }
        return crossAdConfig.interShow;
    }
}
