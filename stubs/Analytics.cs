// Stand-ins for the Facebook SDK (Facebook.Unity) and Firebase Analytics (Firebase.Analytics):
// not the SDKs. Init completes at once; every event is written with Debug.Log (service, event
// name, parameters) instead of being sent.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isUnityShown);

    public static class AppEventName
    {
        public const string ActivatedApp = "fb_mobile_activate_app";
    }

    public static class FB
    {
        public static bool IsInitialized { get; private set; }

        /// <summary>No Facebook app is configured here.</summary>
        public static string AppId => string.Empty;

        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null)
        {
            IsInitialized = true;
            onInitComplete?.Invoke();
        }

        public static void ActivateApp() => LogAppEvent(AppEventName.ActivatedApp);

        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            string values = parameters == null ? string.Empty : string.Concat(parameters.Select(p => " " + p.Key + "=" + p.Value));
            Debug.Log("Facebook: " + logEvent + (valueToSum.HasValue ? " " + valueToSum : string.Empty) + values);
        }
    }
}

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public const string EventAppOpen = "app_open";

        public static void LogEvent(string name) => Debug.Log("Firebase: " + name);

        public static void LogEvent(string name, string parameterName, string parameterValue) =>
            Debug.Log("Firebase: " + name + " " + parameterName + "=" + parameterValue);
    }
}
