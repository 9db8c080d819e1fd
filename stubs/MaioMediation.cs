// Stand-in for maio's custom mediation layer: routes to the game's MaioAdapter with the Maio ids.
using System;
using UnityEngine.Advertisements;

namespace maio.Unity.CustomMediation {
    public class MediationId {
        public string UnityAds;
        public string Maio;
    }

    public abstract class MediationAdapter {
        public abstract bool IsInitialized { get; }
        public abstract bool IsShowing { get; }
        public abstract bool IsSupported { get; }
        public abstract void Initialize(string appId, bool testMode);
        public abstract bool IsReady(string zoneId);
        public abstract void Show(string zoneId, ShowOptions options);
    }

    public static class MediationAds {
        static MediationAdapter adapter;
        static bool initializeCalled;

        //MaioAdapterはゲーム側のアセンブリにある
        static MediationAdapter Adapter {
            get {
                if (adapter == null) {
                    foreach (var a in AppDomain.CurrentDomain.GetAssemblies()) {
                        Type t = a.GetType("maio.Unity.CustomMediation.Adapters.MaioAdapter");
                        if (t != null) adapter = (MediationAdapter)t.GetProperty("Instance").GetValue(null);
                    }
                }
                return adapter;
            }
        }

        public static bool IsSupported => Adapter.IsSupported;

        public static bool IsInitialized => Adapter.IsInitialized;

        public static void Initialize(MediationId appId, bool testMode) {
            if (initializeCalled) return;
            initializeCalled = true;
            Adapter.Initialize(appId.Maio, testMode);
        }

        public static bool IsReady(MediationId zoneId) {
            return Adapter.IsReady(zoneId.Maio);
        }

        public static void Show(MediationId zoneId, ShowOptions options) {
            Adapter.Show(zoneId.Maio, options);
        }
    }
}
