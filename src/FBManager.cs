/*
 * Initialises the Facebook SDK in Start when InitFacebook is set, then logs an app activation
 * event. The same two calls run at once if the SDK is already initialised, or from the Init
 * callback otherwise. The public methods pass an invite request or a feed share straight to the
 * SDK.
 */
using UnityEngine;
using Facebook.Unity;
using System.Collections.Generic;

public class FBManager : Rooster.SingletonGame<FBManager>
{
    public bool InitFacebook;
    public bool InitAdFlyer;

    public string googleProject;


    [Header("AdFlyer Settings")]
    public string adFlyerKey;

    private void Start()
    {
        if(InitFacebook)
        {
            if (FB.IsInitialized)
            {
                FB.LogAppEvent("fb_mobile_activate_app", parameters: null);
                FB.ActivateApp();
            }
            else {
                //Handle FB.Init
                FB.Init(() =>
                {
                    FB.LogAppEvent("fb_mobile_activate_app", null, null);
                    FB.ActivateApp();
                });
            }                      
           
        } 
    }

    public void InviteFriend()
    {
        FB.AppRequest("Come and play with me!", title: "Invite Friends");
    }

    public void PostFeed(string message, string name, string description, string link, string picture)
    {
        // Both link and picture are parsed with System.Uri, so a null or malformed string throws
        // before anything is shared.
        FB.FeedShare(link: new System.Uri(link), linkName: name, linkCaption: message, linkDescription: description, picture: new System.Uri(picture));
    }

    static void HandleNotification(string message, Dictionary<string, object> additionalData, bool isActive)
    {
      
    }
   
}
