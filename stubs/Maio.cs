// Stand-in for the maio ad network SDK. An ad "plays" at once: it prints a line and raises
// the start, finish (not skipped) and close events in turn.
using System;

namespace maio {
    public static class Maio {
        public enum FailReason { SDK, VIDEO_PLAYBACK_ERROR }

        const int PlaySeconds = 30;

        public static event Action OnInitialized;
        public static event Action<string> OnStartAd;
        public static event Action<string, int, bool, string> OnFinishedAd;
        public static event Action<string> OnClosedAd;
        public static event Action<string, FailReason> OnFailed;

        static bool started;
        static bool testMode;

        public static void SetAdTestMode(bool on) {
            testMode = on;
        }

        public static void Start(string mediaId) {
            started = true;
            OnInitialized?.Invoke();
        }

        public static bool CanShow(string zoneId) {
            return started;
        }

        public static void Show(string zoneId) {
            if (!started) {
                OnFailed?.Invoke(zoneId, FailReason.SDK);
                return;
            }
            Console.WriteLine("▶ ad " + zoneId + (testMode ? " (test)" : "") + ": " + PlaySeconds + "s");
            OnStartAd?.Invoke(zoneId);
            OnFinishedAd?.Invoke(zoneId, PlaySeconds, false, "");
            OnClosedAd?.Invoke(zoneId);
        }
    }
}
