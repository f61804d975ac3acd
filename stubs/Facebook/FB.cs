// Stand-in for the Facebook SDK (Facebook.Unity): no network; records what it is asked and answers at once.
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public interface IResult
    {
        string Error { get; }
    }

    public interface IAppRequestResult : IResult { }
    public interface IShareResult : IResult { }

    public class FBResult : IAppRequestResult, IShareResult
    {
        public string Error { get; set; }
    }

    public static class FB
    {
        public static bool IsInitialized { get; private set; }
        public static int Activations { get; private set; }
        public static List<(string name, float? valueToSum, Dictionary<string, object> parameters)> LoggedEvents { get; } = new List<(string, float?, Dictionary<string, object>)>();
        public static List<(string message, string title)> AppRequests { get; } = new List<(string, string)>();
        public static List<(Uri link, string name, string caption, string description, Uri picture)> FeedShares { get; } = new List<(Uri, string, string, string, Uri)>();

        static FB()
        {
            UnityEngine.EngineHost.Resetting += () =>
            {
                IsInitialized = false;
                Activations = 0;
                LoggedEvents.Clear();
                AppRequests.Clear();
                FeedShares.Clear();
            };
        }

        /// <summary>
        /// Init finishes at once and calls the callback before it returns. The Facebook SDK
        /// initializes asynchronously and calls back later.
        /// </summary>
        public static void Init(InitDelegate onInitComplete = null)
        {
            IsInitialized = true;
            if (onInitComplete != null) onInitComplete();
        }

        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            LoggedEvents.Add((logEvent, valueToSum, parameters));
        }

        public static void ActivateApp()
        {
            Activations++;
        }

        public static void AppRequest(string message, string title = "", FacebookDelegate<IAppRequestResult> callback = null)
        {
            AppRequests.Add((message, title));
            // No dialog is shown here. The callback runs before AppRequest returns, with a result
            // that has no error. The SDK answers only after the user closes the request dialog.
            if (callback != null) callback(new FBResult());
        }

        public static void FeedShare(string toId = "", Uri link = null, string linkName = "", string linkCaption = "", string linkDescription = "",
            Uri picture = null, string mediaSource = "", FacebookDelegate<IShareResult> callback = null)
        {
            FeedShares.Add((link, linkName, linkCaption, linkDescription, picture));
            if (callback != null) callback(new FBResult());
        }
    }
}
