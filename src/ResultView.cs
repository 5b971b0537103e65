/*
 * Fills the end-of-round panel with the round score and saved best score each time it is enabled,
 * and hides the remove-ads button when ads are already off. Its buttons restart the game, start
 * the remove_ads purchase, or play a rewarded video worth 20 diamonds credited through BasketGame.
 * The purchase result arrives later through OnEvent, for which Start registers the panel as a
 * PurchaseOk listener.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;

public class ResultView : MonoBehaviour {

	public Text Score;
	public Text BestScore;

	public GameObject RemoveAds;

	void Awake () 
	{
	}

	void Start()
	{
		EventManager.AddListener (this, GEventType.PurchaseOk);
	}

	void OnEnable()
	{
		if (BasketGame.Instance != null)
		{
			Score.text = string.Empty + BasketGame.Instance.ShotInScore;
			BestScore.text = "BEST " + PlayerPrefs.GetInt(PrefsName.highScore, 0);
		}
		if (GamePlay.Instance != null && GamePlay.Instance.isNoAds)
		{
			RemoveAds.SetActive(false);
		}
	}

	public void onThumbsUpClicked()
	{

	}

	public void onRestartClicked()
	{
		BasketGame.Instance.ReStartGame();
	}

	/// <summary>
	/// Waits one frame before restarting and one more after.
	/// </summary>
	IEnumerator OnRestartShowInterstitial()
	{
		yield return null;
		
		BasketGame.Instance.ReStartGame();

		yield return null;
	}

	public void onRankBtnClicked()
	{

	}

	public void onRemoveADSClicked()
	{
		IAP.Instance.Purchase("remove_ads");
		Analysis.Instance.OnClickNoAdsButton();
	}

	public void onWatchVideoClicked()
	{
		if (GamePlay.Instance.coinVideoChanceToday <= 0)
		{
			return;
		}
		Ads.Instance.ShowRewardedVideo((bool isReqSucc, bool isRewarded) => {
			if (isReqSucc && isRewarded)
			{
				
				BasketGame.Instance.RefreshDiamondNum(20);
				GamePlay.Instance.coinVideoChanceToday --;
				System.DateTime now = System.DateTime.Now;
				string day = now.ToShortDateString();
				PlayerPrefs.SetInt(PrefsName.CoinVideoChance + day, GamePlay.Instance.coinVideoChanceToday);
				Analysis.Instance.OnWatchVideoCoinSucc();
			}
		});
		Analysis.Instance.OnClickWatchVideoCoin();
	}

	public void onHomeBtnClicked()
	{
		onRestartClicked();
	}

	/// <summary>
	/// On a successful remove_ads purchase it saves NoAds, sets the runtime flag and hides the
	/// button and banner; other events are ignored. It returns true in every case.
	/// </summary>
	public bool OnEvent (GEventType eventType, EventData eventData){
		if (eventType == GEventType.PurchaseOk) {
			string str = ((RechargeEventData)eventData).identifier;
			if (str == "remove_ads") {
				PlayerPrefs.SetInt (PrefsName.NoAds, 1);
				GamePlay.Instance.isNoAds = true;
				RemoveAds.SetActive (false);

				Ads.Instance.HideBanner();
			}
		}
		return true;
	}
}
