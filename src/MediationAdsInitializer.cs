/*
 * Initializes the mediated ad SDKs when the component starts. It then polls every half second
 * until they report both initialization and a ready rewarded zone, and sets isFirstReady. The
 * button handler shows that zone only when it is ready, passing HandleShowResult as the result
 * callback. A finished view grants one diamond, posts a localized notice and saves the diamonds;
 * skipped or failed views change nothing.
 */
using maio.Unity.CustomMediation;
using maio.Unity.CustomMediation.Adapters;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.Purchasing.Security;

#pragma warning disable 0162
#pragma warning disable 0219
#pragma warning disable 0414

public class MediationAdsInitializer : MonoBehaviour
{
	/*
     * 広告グループID（Unity Ads, Maioいずれも）
     */ 
	public static readonly MediationId APP_ID = new MediationId{UnityAds="YOUR_UNITY_ADS_GAME_ID", Maio="YOUR_MAIO_MEDIA_ID"};

	/*
     * 広告枠ID（Unity Ads, Maioいずれも）
     */	
	public static readonly MediationId ZONE_ID = new MediationId{UnityAds="rewardedVideo", Maio="YOUR_MAIO_ZONE_ID"};

	/*
     * テストモードのON/OFF（管理画面で設定したものより優先される）
     * 【注意】 本番アプリには必ずfalseを設定してください
     */	
	[SerializeField]
	private bool enableTestMode;

    public bool isFirstReady = false;
	/*
     * 初期化、広告の表示準備
     */
	private IEnumerator Start() {
		if (MediationAds.IsSupported) {
			MediationAds.Initialize(APP_ID, enableTestMode);

			// Both conditions must hold, since initialization alone does not mean an ad is loaded
			// for the zone; the loop keeps waiting until they do.
			while(!(MediationAds.IsInitialized && MediationAds.IsReady(ZONE_ID))) {
				yield return new WaitForSeconds(0.5f);
			}
            isFirstReady = true;
		} else {
			// On unsupported platforms isFirstReady stays false.
			Debug.Log("MediationAds is not Supported.");
		}
	}
	
	/*
     * 広告再生ボタンのOnClick
     */
	public void btnAdZone_OnClick() {
		// A click while no ad is ready does nothing.
		if (MediationAds.IsReady(ZONE_ID)) {			
			ShowOptions showOptions = new ShowOptions{
				resultCallback = HandleShowResult
			};
			MediationAds.Show(ZONE_ID, showOptions);
		}
	}


    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                GameManager.instance.Nortification(LocalizeMgr.instance.Get("ADDDIA"));
                // The diamond is added before saving, so the save stores the new total.
                GameManager.instance.inventoryManager.AddDiamond(1);
                DataMgr.instance.SaveDiamond();
                break;
            case ShowResult.Skipped:
                break;
            case ShowResult.Failed:
                break;
        }
    }
}
