/*
 * Lays out the quit popup around a native ad. When one is loaded, the ad is shown, the quit button
 * moves to the second anchor and the quit text hides; otherwise the button uses the first anchor
 * and the text shows.
 */
using UnityEngine;

public class PanelQuit : MonoBehaviour {
    public GameObject textQuit;
    public GameObject buttonQuit;
    public GameObject buttonQuitAnchor;
    public GameObject buttonQuitAnchor2;
    public GameObject nativeAdObj;

    private void OnEnable() {
        if (AdmobController.Instance.nativeAd.IsLoaded() == true) {
            nativeAdObj.SetActive(true);
            buttonQuit.transform.position = buttonQuitAnchor2.transform.position;
            textQuit.SetActive(false);
            AdmobController.Instance.nativeAd.ShowAdQuit();
        } else {
            nativeAdObj.SetActive(false);
            buttonQuit.transform.position = buttonQuitAnchor.transform.position;
            textQuit.SetActive(true);
        }
    }

    /// <summary>
    /// Loads a new native ad for next time unless ads have been removed.
    /// </summary>
    public void OnClose() {
        if (PlayerPrefs.GetInt(KeyString.KEY_REMOVE_ADS, 0) == 0) {
            AdmobController.Instance.nativeAd.LoadAd();
        }
    }
}
