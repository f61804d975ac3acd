namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Remote switches for the Google+ button and interstitials.
    /// </summary>
    [System.Serializable]
    public class CrossAdsConfig
    {
        public bool googlePlus;
        public bool interShow;
    }
}
