using System.Collections.Generic;

/// <summary>
/// The cross-promotion list read from the host. Public fields, so the JSON reader fills them.
/// </summary>
public class ListUIAdsItem
{
    public List<UIAdsItem> adsList;
}

/// <summary>
/// One promoted game: its store link and its icon.
/// </summary>
public class UIAdsItem
{
    public string adsUrl;
    public string adsIconUrl;
}
