// Stand-in for the Unity Ads plug-in (UnityEngine.Advertisements). No ad network is reached: after Initialize a
// video is ready at once; a shown video logs and reports Finished to its resultCallback on the next frame (after the
// Update pass, Engine.Updated). The host switch VideoAvailable = false makes IsReady false and a show report Failed.
// Engine.Reset forgets the initialization and pending results and sets the switch back to true.
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        /// <summary>Host/test switch: false means no video can be had.</summary>
        public static bool VideoAvailable = true;
        static bool initialized;
        static readonly List<KeyValuePair<int, Action>> pending = new List<KeyValuePair<int, Action>>();

        static Advertisement()
        {
            Engine.Updated += () =>
            {
                foreach (var p in pending.ToArray())
                {
                    if (p.Key >= Time.frameCount) continue;
                    pending.Remove(p);
                    try { p.Value(); }
                    catch (Exception e) { Debug.LogException(e); }
                }
            };
            Engine.Resetting += () => { pending.Clear(); initialized = false; VideoAvailable = true; };
        }

        public static bool isSupported => true;

        public static void Initialize(string gameId, bool testMode)
        {
            initialized = true;
            Debug.Log("Unity Ads: Initialize gameId=" + gameId + ", testMode=" + testMode);
        }

        public static bool IsReady() => initialized && VideoAvailable;

        public static void Show(ShowOptions showOptions)
        {
            ShowResult result = IsReady() ? ShowResult.Finished : ShowResult.Failed;
            Debug.Log(result == ShowResult.Finished ? "Unity Ads video shown" : "Unity Ads video failed to show");
            Action<ShowResult> callback = showOptions?.resultCallback;
            if (callback != null) pending.Add(new KeyValuePair<int, Action>(Time.frameCount, () => callback(result)));
        }
    }
}
