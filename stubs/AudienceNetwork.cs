// Stand-in for Facebook Audience Network native ads (not the real SDK): nothing is fetched. A load
// fills the texts with a plain placeholder ad and calls NativeAdDidLoad on a later frame
// (Engine.Later); a disposed ad calls nothing. Interaction registration and AdChoices do nothing.
// (AudienceNetwork.SdkVersion is the game's own file in src/.)
using UnityEngine;

namespace AudienceNetwork
{
    public delegate void FBNativeAdBridgeCallback();
    public delegate void FBNativeAdBridgeErrorCallback(string error);

    public abstract class NativeAdBase
    {
        bool disposed;

        public string AdvertiserName { get; private set; }
        public string SocialContext { get; private set; }
        public string Body { get; private set; }
        public string SponsoredTranslation { get; private set; }
        public string CallToAction { get; private set; }

        public FBNativeAdBridgeCallback NativeAdDidLoad { get; set; }
        public FBNativeAdBridgeCallback NativeAdDidDownloadMedia { get; set; }
        public FBNativeAdBridgeErrorCallback NativeAdDidFailWithError { get; set; }
        public FBNativeAdBridgeCallback NativeAdWillLogImpression { get; set; }
        public FBNativeAdBridgeCallback NativeAdDidClick { get; set; }

        protected NativeAdBase(string placementId) { }

        public void RegisterGameObject(GameObject gameObject) { }

        public void LoadAd()
        {
            Engine.Later(() =>
            {
                if (disposed) return;
                AdvertiserName = "Placeholder Advertiser";
                SocialContext = "Placeholder ad";
                Body = "This is a placeholder ad.";
                SponsoredTranslation = "Sponsored";
                CallToAction = "Learn More";
                NativeAdDidLoad?.Invoke();
            });
        }

        public void Dispose() { disposed = true; }

        // False for null or disposed, so `if (nativeAd)` works as with the SDK.
        public static implicit operator bool(NativeAdBase ad) { return ad != null && !ad.disposed; }
    }

    public class NativeAd : NativeAdBase
    {
        public NativeAd(string placementId) : base(placementId) { }

        public void RegisterGameObjectsForInteraction(RectTransform mediaView, RectTransform callToAction,
            RectTransform icon, RectTransform[] clickable) { }
    }

    public class NativeBannerAd : NativeAdBase
    {
        public NativeBannerAd(string placementId) : base(placementId) { }

        public void RegisterGameObjectsForInteraction(RectTransform icon, RectTransform callToAction) { }
    }

    public class AdChoices : MonoBehaviour
    {
        public void SetAd(NativeAdBase ad) { }
    }
}
