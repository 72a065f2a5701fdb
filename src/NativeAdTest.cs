using System.Collections;
using UnityEngine;
using UnityEngine.UI;

using AudienceNetwork;

[RequireComponent(typeof(CanvasRenderer))]
[RequireComponent(typeof(RectTransform))]
public class NativeAdTest : MonoBehaviour
{
	NativeAd nativeAd;

	[Header("Text:")]
	public Text advertiserName;
	public Text socialContext;
	public Text body;
	public Text sponsored;

	public Text advertiserNameQuit;
	public Text socialContextQuit;
	public Text bodyQuit;
	public Text sponsoredQuit;

	[Header("Images:")]
	public GameObject mediaView;
	public GameObject iconImage;

	public GameObject mediaViewQuit;
	public GameObject iconImageQuit;

	[Header("Buttons:")]
	public Button callToActionButton;
	public Button callToActionButtonQuit;

	[Header("Ad Choices:")]
	public AdChoices adChoices;
	public AdChoices adChoicesQuit;

	bool isLoaded = false;
	public GameObject panelNativeAd;
	private void OnDestroy(){
		if(nativeAd){
			if(isLoaded){
				nativeAd.Dispose();
			}
			nativeAd = null;
		}
	}
	public bool IsLoaded(){
		return isLoaded;
	}
	public void OnClose()
	{
		UIManager.Instance.HidePopup(PopupName.PopupNativeAd);
		// A fresh ad is requested after each close unless ad removal was bought.
		if(PlayerPrefs.GetInt(KeyString.KEY_REMOVE_ADS,0) == 0)
		LoadAd();
	}

	private void Start()
	{
		panelNativeAd.SetActive(false);

	}

	/// <summary>
	/// Replaces any previous ad. Dispose is only called on one that finished loading, and isLoaded
	/// stays false until the new ad's load callback runs.
	/// </summary>
	public void LoadAd()
	{
		if(nativeAd != null)
		{
			if(isLoaded){
				nativeAd.Dispose();
			}
			
			nativeAd = null;
		}
		this.isLoaded = false;
		// Create a native ad request with a unique placement ID (generate your own on the Facebook app settings). 
		// Use different ID for each ad placement in your app.
		nativeAd = new NativeAd("YOUR_PLACEMENT_ID");

		// Register the Unity object for callbacks from the native bridge.
		nativeAd.RegisterGameObject(gameObject);

		// Set delegates to get notified on changes or when the user interacts with the ad.
		nativeAd.NativeAdDidLoad = delegate () {
			// The popup and quit-screen views are both filled from the same ad, so either can be
			// shown after one load. A success also resets the retry counter.
			advertiserName.text = nativeAd.AdvertiserName;
			socialContext.text = nativeAd.SocialContext;
			body.text = nativeAd.Body;
			sponsored.text = nativeAd.SponsoredTranslation;
			
			callToActionButton.GetComponentInChildren<Text>().text = nativeAd.CallToAction;
			
			advertiserNameQuit.text = nativeAd.AdvertiserName;
			socialContextQuit.text = nativeAd.SocialContext;
			bodyQuit.text = nativeAd.Body;
			sponsoredQuit.text = nativeAd.SponsoredTranslation;
			
			callToActionButtonQuit.GetComponentInChildren<Text>().text = nativeAd.CallToAction;
			isLoaded = true;
			reloadCount = 0;
		};

		nativeAd.NativeAdDidDownloadMedia = delegate () {
		};

		nativeAd.NativeAdDidFailWithError = delegate (string error) {
			StartCoroutine(coReloadAd());
		};

		nativeAd.NativeAdWillLogImpression = delegate () {
		};

		nativeAd.NativeAdDidClick = delegate () {
			AdmobController.Instance.NotGoodToShowFocus();
		};

		// Initiate a request to load an ad.
		nativeAd.LoadAd();


	}

	public void ShowAd(float delay){
		this.StartCoroutine(coShowAd(delay));
	}
	public void ShowAdQuit(){
		this.StartCoroutine(coShowAdQuit());
	}

	int reloadCount = 0;
	IEnumerator coReloadAd(){
		yield return new WaitForSeconds(15);
		// Runs while reloadCount is 0 to 5, so at most six reloads follow consecutive failures,
		// each 15 s apart. Nothing is retried once ad removal is bought.
		if(PlayerPrefs.GetInt(KeyString.KEY_REMOVE_ADS, 0) == 0 && reloadCount <= 5)
		{
			this.LoadAd();
			reloadCount++;
		}
	}
	/// <summary>
	/// Uses nativeAd with no null or load check, so LoadAd must already have been called.
	/// </summary>
	IEnumerator coShowAd(float delay){
		

		yield return new WaitForSeconds(delay);
		UIManager.Instance.ShowPopup(PopupName.PopupNativeAd);
		yield return new WaitForSeconds(0.6f);
		nativeAd.RegisterGameObjectsForInteraction((RectTransform)mediaView.transform,
			(RectTransform)callToActionButton.transform,
			(RectTransform)iconImage.transform,
			null // Optional param where an array of GameObjects or RectTransforms can be set & clickable.
		);

		this.adChoices.SetAd (nativeAd);
	}

	IEnumerator coShowAdQuit(){
		yield return new WaitForSeconds(0.6f);
		nativeAd.RegisterGameObjectsForInteraction((RectTransform)mediaViewQuit.transform,
			(RectTransform)callToActionButtonQuit.transform,
			(RectTransform)iconImageQuit.transform,
			null // Optional param where an array of GameObjects or RectTransforms can be set & clickable.
		);
		this.adChoicesQuit.SetAd (nativeAd);

	}
}
