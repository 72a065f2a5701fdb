/*
 * Shows the hint count and sells hint packs. Each enable hides the restore button and loads a
 * native banner ad unless ads are removed.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelShop : MonoBehaviour {

    public Text textHint;
    public GameObject buttonRestore;

    public NativeBannerAdShop nativeBannerAd;
    

    void OnEnable()
    {
        textHint.text = PackageManager.Instance.GetHint().ToString();
        buttonRestore.SetActive(false);

        if (PlayerPrefs.GetInt(KeyString.KEY_REMOVE_ADS, 0) == 0)
        {
            nativeBannerAd.LoadAdWithDelay();
        }
    }

    public void OnClose()
    {
        nativeBannerAd.OnClose();
    }

    public void BuyHintPack(int pack)
    {
        SoundManager.Instance.PlaySoundFx(SoundName.ButtonClick);
        // pack is 1-based, so pack 1 buys the bundle at index 0.
        Purchaser.Instance.BuyIAP(GlobalConfig.CONSUM_IAP_BUNDLE[pack - 1]);
    }

    public void BuyComplete(int pack)
    {
        // The same 1-based pack picks the hint amount, so IAP_VALUE must follow the order of
        // CONSUM_IAP_BUNDLE.
        PackageManager.Instance.AddHint(GlobalConfig.IAP_VALUE[pack - 1], true);
        textHint.text = PackageManager.Instance.GetHint().ToString();
        GameManager.Instance.EffectBuyHint(textHint.gameObject);
    }
}
