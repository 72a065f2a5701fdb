/*
 * Runs the game's banner, interstitial and rewarded video ads from one persistent object. Awake
 * registers the instance, initializes the ads SDK and subscribes to the rewarded-video events.
 * Unless the remove-ads preference is set, it also requests a banner and an interstitial and
 * schedules a native ad. Each ad type reloads itself from its callbacks: failures retry after five
 * seconds, and closing an interstitial or video requests the next one. Update counts down
 * timeShow, which gates regular interstitials, and timeShowFocus, which decides whether regaining
 * app focus may show one. Rewards are applied two frames after the SDK's rewarded event, using the
 * type stored when the video was shown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GoogleMobileAds.Api;
using GoogleMobileAds.Common;
using UnityEngine;

public class AdmobController: MonoBehaviour
{

	/// <summary>
	/// Set in Awake, so Instance returns null until an AdmobController has woken; a later instance
	/// replaces it.
	/// </summary>
	private static AdmobController m_sInstnace = null;

    public static AdmobController Instance
    {
        get
        {
            return m_sInstnace;
        }
    }

    /// <summary>
    /// Receives the banner height so the bottom UI can sit above the banner, and is told to restore
    /// its bottom position when ads are off.
    /// </summary>
    public CameraScaler cameraScaler;

    BannerView bannerView;
    InterstitialAd interstitial;
	RewardBasedVideoAd rewardBasedVideo;

    /// <summary>
    /// Written by ShowRewardVideo and read by Reward, so a reward is granted for the most recently
    /// shown video type.
    /// </summary>
    RewardVideoType currentRewardType;

    /// <summary>
    /// Becomes true once timeShowFocus runs down to zero. NotGoodToShowFocus clears it whenever an
    /// ad is shown or the user leaves through an ad, so coming back from an ad does not trigger
    /// another one.
    /// </summary>
    bool canShowAdsFocus = false;

    /// <summary>
    /// Seconds left before canShowAdsFocus turns true; it restarts from 10 on expiry and on every
    /// NotGoodToShowFocus call.
    /// </summary>
    float timeShowFocus = 10;
    /// <summary>
    /// Counts down every frame. ShowInterstitial shows only when it is at or below zero, and
    /// ResetInterstitialTime refills it with the remote minimum interval.
    /// </summary>
    public float timeShow;//value will be load from server
    /// <summary>
    /// Set by ForceShowInterstitial when nothing was loaded, so HandleOnAdLoaded shows the next
    /// interstitial. It is cleared on load, on failure, or when coHideWaiting times out.
    /// </summary>
    bool showInterstitialAfterLoad = false;

    public NativeAdTest nativeAd;

    private void Awake()
    {
        m_sInstnace = this;

        // Keeps the controller and its ad objects alive across scene loads.
        DontDestroyOnLoad(this);

        MobileAds.Initialize(GlobalConfig.ADMOB_APP_ID);

        // The rewarded video object is the SDK's shared instance, so its handlers are attached
        // once here and reused for every request.
        this.rewardBasedVideo = RewardBasedVideoAd.Instance;

        // Called when an ad request has successfully loaded.
		rewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;
		// Called when an ad request failed to load.
		rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
		// Called when an ad is shown.
		rewardBasedVideo.OnAdOpening += HandleRewardBasedVideoOpened;
		// Called when the ad starts to play.
		rewardBasedVideo.OnAdStarted += HandleRewardBasedVideoStarted;
		// Called when the user should be rewarded for watching a video.
		rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
		// Called when the ad is closed.
		rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
		// Called when the ad click caused the user to leave the application.
		rewardBasedVideo.OnAdLeavingApplication += HandleRewardBasedVideoLeftApplication;

        // The stored value defaults to 0 when the key is absent, and 0 means ads are enabled;
        // RemoveAds writes 1.
        if (PlayerPrefs.GetInt(KeyString.KEY_REMOVE_ADS, 0) == 0)
        {
            this.RequestBanner();
            this.RequestInterstitial();

            // Invoke calls LoadNativeAd by name three seconds later.
            Invoke("LoadNativeAd", 3);
        }
        else
        {
            // No banner is requested, so the bottom bars return to their unshifted position.
            cameraScaler.RestoreBottomPos();
        }

        // Rewarded video is requested whatever the remove-ads setting is.
        RequestRewardVideo();
    }

    void LoadNativeAd()
    {
        nativeAd.LoadAd();
    }

    void ShowTestSuite()
    {
        GoogleMobileAdsMediationTestSuite.Api.MediationTestSuite.Show(GlobalConfig.ADMOB_APP_ID);
    }

    void Update()
    {
        // timeShow keeps going negative after reaching zero. OnApplicationFocus relies on it being
        // below zero.
        timeShow -= Time.deltaTime;
        timeShowFocus -= Time.deltaTime;
        // Example: after 10 seconds with no ad shown, canShowAdsFocus turns true and the countdown
        // starts again from 10.
        if (timeShowFocus <= 0)
        {
            canShowAdsFocus = true;
            timeShowFocus = 10;
        }
    }

    //Admob

    // Request banner
    private void RequestBanner()
    {

        string adUnitId = GlobalConfig.BANNER_ADS_ID;
        // Clean up banner before reusing
        if (this.bannerView != null)
        {
            // The previous banner view is destroyed before a new one replaces it.
            this.bannerView.Destroy();
        }

        // Create a smart banner at the bottom of the screen
        this.bannerView = new BannerView(adUnitId, AdSize.SmartBanner, AdPosition.Bottom);
        // Called when an ad request failed to load.
		this.bannerView.OnAdFailedToLoad += this.HandleOnBannweAdFailedToLoad;
		// Called when the user is about to return to the application after clicking on an ad.
		this.bannerView.OnAdLeavingApplication += this.HandleOnAdLeavingApplication;
        this.bannerView.OnAdLoaded += HandleOnBannweAdLoaded;

        // Create an empty ad request
        AdRequest request = new AdRequest.Builder().Build();
        // Load the banner with the request
        this.bannerView.LoadAd(request);

        // The height is read right after LoadAd is issued, not from the loaded callback;
        // CameraScaler applies it at the end of the frame.
        float bannerHeight = this.bannerView.GetHeightInPixels();

        cameraScaler.OnBannerSizeUpdated(bannerHeight);
    }

    // Request interstitial
    private void RequestInterstitial()
    {
		string adUnitId = GlobalConfig.INTERSTITIAL_ADS_ID;

        // Clean up interstitial before reusing
        if (this.interstitial != null)
        {
            // The previous interstitial is destroyed before a new one replaces it, which also
            // discards one that had already loaded.
            this.interstitial.Destroy();
        }

        // Create an interstitial.
        this.interstitial = new InterstitialAd(adUnitId);

        // Called when an ad request failed to load.
		this.interstitial.OnAdFailedToLoad += this.HandleOnAdFailedToLoad;

        // Called when the interstitial is closed.
		this.interstitial.OnAdClosed += this.HandleOnAdClosed;

		// HandleOnAdLoaded shows this interstitial at once if ForceShowInterstitial is waiting for
		// it.
		this.interstitial.OnAdLoaded += this.HandleOnAdLoaded;

        // Create an empty ad request.
		AdRequest request = new AdRequest.Builder().Build();

        // Load the interstitial with the request.
		this.interstitial.LoadAd(request);
    }



    // Reward Video
	private void RequestRewardVideo()
	{

		string adUnitId = GlobalConfig.REWARD_ADS_ID;

		// Create an empty ad request.
		AdRequest request = new AdRequest.Builder().Build();
		// Load the rewarded video ad with the request.
		this.rewardBasedVideo.LoadAd(request, adUnitId);
	}

    #region banner callback
    // Admob callback

	public void HandleOnBannweAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        // Retries on the existing banner view after five seconds instead of creating a new one.
        StartCoroutine(ReloadBanner());
    }

    public void HandleOnBannweAdLoaded(object sender, EventArgs args)
    {
    }

    public void HandleOnAdLeavingApplication(object sender, EventArgs args)
    {
        // A click that leaves the app through an ad blocks the focus-return interstitial when the
        // user comes back.
        NotGoodToShowFocus();
    }
#endregion


    #region intertitial callback

    public void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
        // The waiting popup is hidden only if ForceShowInterstitial opened it for this pending
        // load.
        if (showInterstitialAfterLoad)
        {
            UIManager.Instance.HidePopup(PopupName.PopupWaiting);
        }
        showInterstitialAfterLoad = false;
        // Reloads five seconds later, unless an interstitial has loaded by then.
        StartCoroutine(ReloadIntertitial());
	}

    public void HandleOnAdClosed(object sender, EventArgs args)
	{ 
        // A fresh interstitial is created and requested as soon as one closes, ready for the next
        // show.
        RequestInterstitial();
        UIManager.Instance.HidePopup(PopupName.PopupWaiting);
    }

    public void HandleOnAdLoaded(object sender, EventArgs args)
    {
        // A load that ForceShowInterstitial requested is shown at once with the waiting popup,
        // which coHideWaiting removes after three seconds.
        if (showInterstitialAfterLoad)
        {
            
            NotGoodToShowFocus();
            interstitial.Show();
            UIManager.Instance.ShowPopup(PopupName.PopupWaiting);
            StartCoroutine(coHideWaiting());
        }
        showInterstitialAfterLoad = false;
    }
#endregion


    #region reward video callback
    // Reward Video
	public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
	{
		// Refreshes the in-game hint text once a rewarded video is available.
		PlayScene.Instance.panelIngame.SetHintText();
    }

    public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        StartCoroutine(ReloadRewardVideo());
    }

    public void HandleRewardBasedVideoOpened(object sender, EventArgs args)
    {
    }

    public void HandleRewardBasedVideoStarted(object sender, EventArgs args)
    {
        
    }

    public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        // Requests the next video and hides the waiting popup that ShowRewardVideo opened.
        RequestRewardVideo();
       
        UIManager.Instance.HidePopup(PopupName.PopupWaiting);
    }

    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        // The reward comes from this event and not from the close handler.
        OnRewardVideoCompleted();
    }

    public void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args)
    {
      
    }
#endregion


    #region coroutine
    IEnumerator ReloadBanner()
    {
        // Waits five seconds between a failure and the retry.
        yield return new WaitForSeconds(5);

        if (this.bannerView != null)
        {
            // Create an empty ad request
            AdRequest request = new AdRequest.Builder().Build();

            // Load the banner with the request
            this.bannerView.LoadAd(request);
        }
    }

    IEnumerator ReloadIntertitial()
    {
        yield return new WaitForSeconds(5);

        // Skips the request if an interstitial loaded in the meantime, for example through another
        // RequestInterstitial call.
        if (!this.interstitial.IsLoaded())
        {
            RequestInterstitial();
        }
    }

    IEnumerator ReloadRewardVideo()
    {
        yield return new WaitForSeconds(5);

        if (!this.rewardBasedVideo.IsLoaded())
        {
            RequestRewardVideo();

        }
    }

    #endregion

    public void ShowInterstitial(bool isFocus = false)
    {
        // Remote config value, 3 by default in FirebaseManager, truncated to int. Example: with
        // minLevel 3, level 4 of pack 1 qualifies and level 3 does not, while any level of pack 2
        // or later qualifies.
        int minLevel = (int)FirebaseManager.Instance.GetConfigValue(FirebaseManager.key_ads_min_level_config).DoubleValue;

        // Ads must not be removed, and the minimum interval must have run out.
        if (PlayerPrefs.GetInt(KeyString.KEY_REMOVE_ADS, 0) == 0 && timeShow <= 0)
        {
            if (GameManager.Instance.level > minLevel || GameManager.Instance.pack > 1)
            {
                if (interstitial.IsLoaded())
                {
                    NotGoodToShowFocus();
                    interstitial.Show();

                    // Restarts the interval from remote config, which is 60 seconds by default.
                    ResetInterstitialTime();

                    UIManager.Instance.ShowPopup(PopupName.PopupWaiting);
                    StartCoroutine(coHideWaiting());
                }
                else
                {
                    // The not-ready event is logged only while the device has a network
                    // connection.
                    if (Application.internetReachability != NetworkReachability.NotReachable)
                    {
                        Firebase.Analytics.FirebaseAnalytics.LogEvent("interstitial_not_ready");
                    }

                    // Falls back to the native ad when it is loaded and restarts the interval.
                    // Otherwise it starts loading the native ad for a later attempt.
                    if (nativeAd.IsLoaded())
                    {
                        ResetInterstitialTime();
                        nativeAd.ShowAd(0.5f);
                    }
                    else
                    {
                        nativeAd.LoadAd();
                    }


                    // Recreates the interstitial so that a fresh request is made.
                    RequestInterstitial();

                }
            }

        }


    }

    /// <summary>
    /// Hides the waiting popup after time seconds (3 by default), cancels any pending
    /// show-after-load and requests an interstitial if none is loaded. Several may run at once, and
    /// each hides the popup when its own delay ends.
    /// </summary>
    IEnumerator coHideWaiting(float time = 3)
    {
        yield return new WaitForSeconds(time);

        UIManager.Instance.HidePopup(PopupName.PopupWaiting);
        showInterstitialAfterLoad = false;

        if (interstitial != null)
        {
            if (!interstitial.IsLoaded())
            {
                RequestInterstitial();
            }
        }

    }

    /// <summary>
    /// Skips timeShow and the level gate; only the remove-ads setting is checked.
    /// </summary>
    public void ForceShowInterstitial()
    {
        if (PlayerPrefs.GetInt(KeyString.KEY_REMOVE_ADS, 0) == 0)
        {
            if (interstitial.IsLoaded())
            {
                NotGoodToShowFocus();
                interstitial.Show();

                UIManager.Instance.ShowPopup(PopupName.PopupWaiting);
                StartCoroutine(coHideWaiting());
            }
            else
            {
                // Requests an interstitial and waits up to five seconds. If it loads first,
                // HandleOnAdLoaded shows it; otherwise coHideWaiting(5f) clears the popup and the
                // pending flag.
                RequestInterstitial();
                UIManager.Instance.ShowPopup(PopupName.PopupWaiting);
                StartCoroutine(coHideWaiting(5f));
                showInterstitialAfterLoad = true;
            }
        }
    }

    public void ShowAdBanner()
    {
        // The banner is shown only while ads are not removed.
        if (bannerView != null && PlayerPrefs.GetInt(KeyString.KEY_REMOVE_ADS, 0) == 0)
        {
            bannerView.Show();
        }
    }

    public void HideAdBanner()
    {
        if (bannerView != null)
        {
            bannerView.Hide();
        }
    }


    public bool IsRewardVideoLoaded()
    {
        return rewardBasedVideo.IsLoaded();
    }

    #region remove ads

    public void RemoveAds()
    {
        // Saved so that later launches skip the banner and interstitial requests and both
        // interstitial methods stop showing.
        PlayerPrefs.SetInt(KeyString.KEY_REMOVE_ADS, 1);

        cameraScaler.RestoreBottomPos();

        HideAdBanner();


        // Closes the native banner ads held by the settings and shop panels.
        PlayScene.Instance.panelSetting.nativeBannerAd.OnClose();
        PlayScene.Instance.panelShop.nativeBannerAd.OnClose();
    }
    #endregion

    public void ShowRewardVideo(RewardVideoType type)
    {
        // Nothing happens when no video is loaded; callers can check IsRewardVideoLoaded first.
        if (IsRewardVideoLoaded())
        {
            NotGoodToShowFocus();
            currentRewardType = type;
            rewardBasedVideo.Show();
            UIManager.Instance.ShowPopup(PopupName.PopupWaiting);
            StartCoroutine(coHideWaiting());
        }
      
    }
        
    #region  FUNCTIONALITY
    void OnRewardVideoCompleted()
	{
		StartCoroutine(coReward());
	}

	IEnumerator coReward()
	{
        // Waits two frames after the SDK event before granting the reward.
        yield return null;
        yield return null;
		Reward();
	}

    private void Reward()
    {
        // The two hint cases differ only in the event name they log. Each resets the interstitial
        // timer, marks the current level's special as earned in PackageManager and flies a pooled
        // HintCollect effect to the hint button. GET_X2_HINT completes the daily-gift doubling;
        // other values grant nothing.
        switch (currentRewardType)
        {
            case RewardVideoType.GET_HINT_RESULT:
                {
                    Firebase.Analytics.FirebaseAnalytics.LogEvent("reward_video", "reward_type", "get_hint_result");

                    ResetInterstitialTime();

                    PackageManager.Instance.SetSpecialEarned(GameManager.Instance.packType, GameManager.Instance.pack, GameManager.Instance.level);

                    GameObject hintcollect = SimplePool.Spawn("HintCollect", Vector3.zero, Quaternion.identity);
                    hintcollect.GetComponent<HintCollect>().Fly(GameManager.Instance.buttonHint.gameObject, true);

                    break;
                }
            case RewardVideoType.GET_HINT_INGAME:
                {
                    Firebase.Analytics.FirebaseAnalytics.LogEvent("reward_video", "reward_type", "get_hint_ingame");

                    ResetInterstitialTime();

                    PackageManager.Instance.SetSpecialEarned(GameManager.Instance.packType, GameManager.Instance.pack, GameManager.Instance.level);

                    GameObject hintcollect = SimplePool.Spawn("HintCollect", Vector3.zero, Quaternion.identity);
                    hintcollect.GetComponent<HintCollect>().Fly(GameManager.Instance.buttonHint.gameObject, true);
                    break;
                }
            case RewardVideoType.GET_X2_HINT:
                {
                    Firebase.Analytics.FirebaseAnalytics.LogEvent("reward_video", "reward_type", "get_x2_hint");
                    PlayScene.Instance.panelDailyGift.OnGetX2Comp();
                    break;
                }
        }
    }
#endregion

    public void ResetInterstitialTime()
    {
        // After this, the next regular interstitial waits the remote number of seconds, which is
        // 60 by default.
        timeShow = (float)FirebaseManager.Instance.GetConfigValue(FirebaseManager.key_ads_min_time_config).DoubleValue;
    }

    #region focus
    /// <summary>
    /// Recorded whenever focus is lost, for measuring the time spent away.
    /// </summary>
    DateTime timeLostFocus;
    bool lostFocus;

    private void OnApplicationFocus(bool hasFocus)
    {
        // Forces an interstitial when the interval is over and either the focus timer allows it
        // after more than 2 seconds away, or the user was away more than 5 minutes. Example: 3
        // seconds away shows an ad, unless an ad was shown in the last 10 seconds. Any other call
        // records a new loss time.
        if (hasFocus && lostFocus && timeShow < 0)
        {
            TimeSpan ts = DateTime.Now - timeLostFocus;

            if (canShowAdsFocus && ts.TotalSeconds > 2)
            {
                ForceShowInterstitial();
            }
            else if (ts.TotalMinutes > 5)
            {
                ForceShowInterstitial();
            }
        }
        else
        {
            timeLostFocus = DateTime.Now;
            lostFocus = true;
        }
    }

    /// <summary>
    /// Blocks focus-return interstitials for the next 10 seconds.
    /// </summary>
    public void NotGoodToShowFocus()
    {
        canShowAdsFocus = false;
        timeShowFocus = 10;
    }
    #endregion
}
