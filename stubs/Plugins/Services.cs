// Stand-ins for the Telrolin game services, external pages and native share plugins, the Appboy
// analytics binding and the App42 storage namespace. They record and print what the real services
// would do. Not the real services.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Telrolin.Plugins.GameServices
{
    public class GameServiceController
    {
        static GameServiceController instance;
        public static GameServiceController Instance { get { return instance ?? (instance = new GameServiceController()); } }

        /// <summary>Submitted scores per leaderboard id.</summary>
        public readonly Dictionary<string, List<long>> Scores = new Dictionary<string, List<long>>();

        public void SubmitScore(long score, string leaderboardId)
        {
            if (!Scores.TryGetValue(leaderboardId, out List<long> list)) Scores[leaderboardId] = list = new List<long>();
            list.Add(score);
            Debug.Log("Score " + score + " submitted to " + leaderboardId);
        }

        public void OpenLeaderboard()
        {
            Debug.Log("Leaderboards:");
            foreach (KeyValuePair<string, List<long>> board in Scores)
                Debug.Log("  " + board.Key + ": " + string.Join(", ", board.Value.OrderByDescending(s => s)));
        }
    }
}

namespace Telrolin.Plugins.ExternalServices
{
    public class ExternalServiceController
    {
        static ExternalServiceController instance;
        public static ExternalServiceController Instance { get { return instance ?? (instance = new ExternalServiceController()); } }

        public void OpenRateUs() { Debug.Log("Opens page: store page to rate the game"); }
        public void OpenMoreApps() { Debug.Log("Opens page: more apps"); }
    }
}

namespace Telrolin.Plugins.NativeShare
{
    /// <summary>The scripts name this type; the share itself is left at the screenshot.</summary>
    public class NativeShare { }
}

namespace Appboy
{
    public static class AppboyBinding
    {
        /// <summary>The Android activity: off Android every call on it throws.</summary>
        public static AndroidJavaObject AppboyUnityActivity { get { return new AndroidJavaObject("com.appboy.unity.AppboyUnityPlayerActivity"); } }

        static List<string> events;
        static Dictionary<string, object> attributes;
        public static List<string> Events { get { return events ?? (events = new List<string>()); } }
        public static Dictionary<string, object> Attributes { get { return attributes ?? (attributes = new Dictionary<string, object>()); } }

        public static void LogCustomEvent(string eventName)
        {
            Events.Add(eventName);
            Debug.Log("Analytics event: " + eventName);
        }

        public static void SetCustomUserAttribute(string key, bool value)
        {
            Attributes[key] = value;
            Debug.Log("Analytics attribute: " + key + " = " + value);
        }
    }
}

namespace com.shephertz.app42.paas.sdk.csharp.storage
{
    /// <summary>GameDirector imports this namespace and calls nothing in it.</summary>
    public class StorageService { }
}
