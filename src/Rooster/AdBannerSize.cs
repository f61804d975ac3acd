namespace Rooster
{
    /// <summary>
    /// Banner sizes offered in the inspector; AdmobManager maps each one to the SDK size.
    /// </summary>
    public enum AdBannerSize
    {
        Banner,
        MediumRectangle,
        IABBanner,
        Leaderboard,
        SmartBanner
    }
}
