/*
 * Shows one Audience Network native banner in a UI panel whose CanvasGroup alpha keeps it
 * invisible until an ad has loaded. LoadAd, or LoadAdWithDelay 0.6 seconds later, discards any
 * earlier ad and creates a new one. The new ad's load callback registers the icon and button as
 * clickable areas, fills the text fields, then reveals the panel. OnClose and OnDestroy release
 * the ad. isLoaded records whether the current ad's load callback has run.
 */
using System.Collections;
using System.Collections.Generic;
using AudienceNetwork;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(CanvasRenderer))]
[RequireComponent(typeof(RectTransform))]
public class NativeBannerAdShop : MonoBehaviour
{
    private NativeBannerAd nativeBannerAd;

    [Header("Text:")]
    public Text advertiserName;
    public Text socialContext;
    public Text sponsored;
    [Header("Images:")]
    public GameObject iconImage;
    [Header("Buttons:")]
    public Button callToActionButton;
    [Header("Ad Choices:")]
    public AdChoices adChoices;
    public CanvasGroup canvasGroup;
    private bool isLoaded;

    void OnDestroy()
    {
        if (nativeBannerAd)
        {
            nativeBannerAd.Dispose();
        }
    }

    public void OnClose()
    {
        if (nativeBannerAd != null)
        {
            // Dispose is called only on an ad whose load callback ran. An ad that is still loading
            // is just dropped.
            if (isLoaded)
            {
                nativeBannerAd.Dispose();
            }
            nativeBannerAd = null;
        }
        canvasGroup.alpha = 0;
    }

    public void LoadAdWithDelay()
    {
        StartCoroutine(coLoadAd());
    }

    IEnumerator coLoadAd()
    {
        // Uses scaled time, so while Time.timeScale is 0 the load does not start.
        yield return new WaitForSeconds(0.6f);
        LoadAd();
    }

    public void LoadAd()
    {
        canvasGroup.alpha = 0;
        // Cleared so that social text from the previous ad cannot show when alpha returns to 1.
        socialContext.text = string.Empty;

        if (nativeBannerAd != null)
        {
            if (isLoaded)
            {
                nativeBannerAd.Dispose();
            }
            nativeBannerAd = null;
        }
        isLoaded = false;

        nativeBannerAd = new NativeBannerAd("YOUR_FACEBOOK_NATIVE_BANNER_PLACEMENT_ID");
        nativeBannerAd.RegisterGameObject(this.gameObject);
        nativeBannerAd.NativeAdDidLoad = (delegate () {

            // The icon and call-to-action button become the clickable areas. The registration
            // happens only after load, when those elements will be shown.
            nativeBannerAd.RegisterGameObjectsForInteraction(iconImage.transform as RectTransform, callToActionButton.transform as RectTransform);

            adChoices.SetAd(nativeBannerAd);
            advertiserName.text = nativeBannerAd.AdvertiserName;
            sponsored.text = nativeBannerAd.SponsoredTranslation;
            socialContext.text = nativeBannerAd.SocialContext; 
            callToActionButton.GetComponentInChildren<Text>().text = nativeBannerAd.CallToAction;

            // Alpha rises only after every field is set, so a partly filled banner is never
            // visible.
            canvasGroup.alpha = 1.0f;
            isLoaded = true;
        });
        nativeBannerAd.NativeAdDidDownloadMedia = (delegate () {
        });
        nativeBannerAd.NativeAdDidFailWithError = (delegate (string error) {
        });
        nativeBannerAd.NativeAdWillLogImpression = (delegate () {
        });
        nativeBannerAd.NativeAdDidClick = (delegate () {
            AdmobController.Instance.NotGoodToShowFocus();
        });

        nativeBannerAd.LoadAd();
    }
}
