/*
 * Adapts the Maio SDK to the mediation interface through one shared instance. Initialize
 * subscribes its handlers to Maio's static events and starts the SDK; from then on those handlers
 * drive the adapter's state. The init event sets the initialized flag, and the start and close
 * events set and clear the showing flag. The finish and playback-failure events record a result,
 * which the close event passes to the options given to the latest Show. Results reach a callback
 * only after Initialize has subscribed these handlers.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.Purchasing.Security;

#pragma warning disable 0162
#pragma warning disable 0219
#pragma warning disable 0414

namespace maio.Unity.CustomMediation.Adapters
{
    public class MaioAdapter : MediationAdapter {

        /// <summary>
        /// Created once, eagerly; the private constructor leaves Instance as the only way to reach
        /// an adapter.
        /// </summary>
        private static readonly MaioAdapter _instance = new MaioAdapter();

        private ShowOptions _showOptions;

        private ShowResult _showResult;

        private bool _isInitialized;

        private bool _isShowing;

        /*
         * コンストラクタ
         */
        private MaioAdapter() {
        }

		/*
         * インスタンスを取得
         */
        public static MaioAdapter Instance {
            get {
                return _instance;
            }
        }

		/*
         * Maioが初期化済みかどうか
         */
        public override bool IsInitialized {
            get {
                return _isInitialized;
            }
        }

		/*
         * Maioの広告表示中かどうか
         */
        public override bool IsShowing{
            get{
                return _isShowing;
            }
        }
		
		/*
         * Maioがサポートされているかどうか
         */
        public override bool IsSupported{
            get{
                // Reports support unconditionally; no platform check is made here.
                return true;
            }
        }

		/*
         * 初期化
         */
        public override void Initialize(string appId, bool testMode) {
            // Handlers are attached before Maio.Start so that events raised once the SDK starts,
            // such as initialization, reach them.
            Maio.OnInitialized += Maio_OnInitialized;
            Maio.OnStartAd += Maio_OnStartAd;
            Maio.OnFinishedAd += Maio_OnFinishedAd;
            Maio.OnClosedAd += Maio_OnClosedAd;
            Maio.OnFailed += Maio_OnFailed;
            Maio.SetAdTestMode(testMode);
            Maio.Start(appId);
        }

		/*
         * 広告表示可能かどうか確認する
         */
        public override bool IsReady(string zoneId) {
            return Maio.CanShow(zoneId);
        }

		/*
         * 広告を表示する
         */
        public override void Show(string zoneId, ShowOptions options) {
            // Kept so the close handler can report back; a later Show replaces it. Each show starts
            // with no result of its own.
            _showOptions = options;
            _showResult = ShowResult.Failed;
            Maio.Show(zoneId);
        }

		/*
         * Maioの初期化が完了した時に呼ばれる
         */
        private void Maio_OnInitialized() {
            // IsInitialized stays false until Maio raises its init event, and nothing here sets it
            // back.
            _isInitialized = true;
        }

		/*
         * Maioの広告表示開始時に呼ばれる
         */
        private void Maio_OnStartAd(string zoneId) {
            _isShowing = true;
        }

		/*
         * 動画の再生が完了した時に呼ばれる
         */
        private void Maio_OnFinishedAd(string zoneId, int playtime, bool skipped, string rewardParam) {
            // Only the skipped flag picks the result. It stays stored until the close event
            // reports it.
            _showResult = skipped ? ShowResult.Skipped : ShowResult.Finished;
        }
		
		/*
         * Maioの広告が閉じた時に呼ばれる
         */
        private void Maio_OnClosedAd(string zoneId) {
            // The callback gets the result this show's finish or failure event stored (Failed if
            // neither came), and none if no options were given.
            _isShowing = false;
            if ((_showOptions != null) && (_showOptions.resultCallback != null)) {
                _showOptions.resultCallback(_showResult);                
            }
        }

		/*
         * 広告取得・再生に失敗した時に呼ばれる
         */
        private void Maio_OnFailed(string zoneId, Maio.FailReason reason) {
            // Only a playback error sets Failed. Other reasons leave the stored result as it is:
            // still Failed from Show's reset, unless a finish event had already stored Skipped or
            // Finished.
            switch(reason){
                case Maio.FailReason.VIDEO_PLAYBACK_ERROR:
                    _showResult = ShowResult.Failed;
                    break;
            }
        }
    }
}
