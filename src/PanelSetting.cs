/*
 * Shows and toggles five on/off settings stored in PlayerPrefs: sound, vibrate, tutorial, help and
 * solution. Each setting has an On and an Off button, and UpdateStatus shows exactly one button of
 * each pair based on the stored value; a missing key counts as on. Sound and vibrate are switched
 * through SoundManager, while the other three are written here directly. Every toggle ends by
 * calling UpdateStatus, so the buttons reflect what is stored. Enabling the panel also loads a
 * native banner ad unless the remove-ads flag is set.
 */
using UnityEngine;
using UnityEngine.UI;
using Firebase.Analytics;

public class PanelSetting : MonoBehaviour
{
    public GameObject buttonSoundOn;
    public GameObject buttonSoundOff;
    public GameObject buttonNotificationOn;
    public GameObject buttonNotificationOff;
    public GameObject buttonTutorialOn;
    public GameObject buttonTutorialOff;
    public GameObject buttonHelpOn;
    public GameObject buttonHelpOff;
    public GameObject buttonSolutionOn;
    public GameObject buttonSolutionOff;

    /// <summary>
    /// Loaded on enable and told to close through OnClose.
    /// </summary>
    public NativeBannerAdShop nativeBannerAd;

    void OnEnable()
    {
        UpdateStatus();


        // The ad loads only while the remove-ads key is 0, which is its default.
        if (PlayerPrefs.GetInt(KeyString.KEY_REMOVE_ADS, 0) == 0)
        {
            nativeBannerAd.LoadAdWithDelay();
        }
    }

    public void OnClose()
    {
        nativeBannerAd.OnClose();
    }

    void UpdateStatus()
    {
        // Each key defaults to 1, so a fresh install shows every setting as on.
        int sound = PlayerPrefs.GetInt(KeyString.KEY_SETTING_SOUND, 1);
        int vibrate = PlayerPrefs.GetInt(KeyString.KEY_SETTING_VIBRATE, 1);
        int tutorial = PlayerPrefs.GetInt(KeyString.KEY_SETTING_TUTORIAL, 1);
        int help = PlayerPrefs.GetInt(KeyString.KEY_SETTING_HELP, 1);
        int solution = PlayerPrefs.GetInt(KeyString.KEY_SETTING_SOLUTION, 1);

        // Only the value 1 counts as on; any other value shows the Off button.
        if (sound == 1)
        {
            buttonSoundOn.SetActive(true);
            buttonSoundOff.SetActive(false);
        }
        else
        {
            buttonSoundOn.SetActive(false);
            buttonSoundOff.SetActive(true);
        }

        // The notification buttons reflect the vibrate key.
        if (vibrate == 1)
        {
            buttonNotificationOn.SetActive(true);
            buttonNotificationOff.SetActive(false);
        }
        else
        {
            buttonNotificationOn.SetActive(false);
            buttonNotificationOff.SetActive(true);
        }

        if (tutorial == 1)
        {
            buttonTutorialOn.SetActive(true);
            buttonTutorialOff.SetActive(false);
        }
        else
        {
            buttonTutorialOn.SetActive(false);
            buttonTutorialOff.SetActive(true);
        }

        if (help == 1)
        {
            buttonHelpOn.SetActive(true);
            buttonHelpOff.SetActive(false);
        }
        else
        {
            buttonHelpOn.SetActive(false);
            buttonHelpOff.SetActive(true);
        }

        if (solution == 1)
        {
            buttonSolutionOn.SetActive(true);
            buttonSolutionOff.SetActive(false);
        }
        else
        {
            buttonSolutionOn.SetActive(false);
            buttonSolutionOff.SetActive(true);
        }

    }

    public void OnSound()
    {
        // The click plays before the change, so turning sound off still plays it.
        SoundManager.Instance.PlaySoundFx(SoundName.ButtonClick);
        // Reads the stored value instead of keeping its own state. The buttons change only as far
        // as SoundManager's call updates this key.
        if (PlayerPrefs.GetInt(KeyString.KEY_SETTING_SOUND, 1) == 1)
        {
            SoundManager.Instance.OffSound();
        }
        else
        {
            SoundManager.Instance.OnSound();
        }
        UpdateStatus();
    }

    public void OnNotification()
    {
        SoundManager.Instance.PlaySoundFx(SoundName.ButtonClick);
        // Same pattern as OnSound, driven by the vibrate key and SoundManager.
        if (PlayerPrefs.GetInt(KeyString.KEY_SETTING_VIBRATE, 1) == 1)
        {
            SoundManager.Instance.OffVibrate();
        }
        else
        {
            SoundManager.Instance.OnVibrate();
        }
        UpdateStatus();
    }

    public void OnTutorial()
    {
        SoundManager.Instance.PlaySoundFx(SoundName.ButtonClick);
        // Any value other than 1 flips to 1, so a stray stored value becomes on.
        if (PlayerPrefs.GetInt(KeyString.KEY_SETTING_TUTORIAL, 1) == 1)
        {
            PlayerPrefs.SetInt(KeyString.KEY_SETTING_TUTORIAL, 0);
        }
        else
        {
            PlayerPrefs.SetInt(KeyString.KEY_SETTING_TUTORIAL, 1);
        }
        UpdateStatus();
    }

    public void OnHelp()
    {
        SoundManager.Instance.PlaySoundFx(SoundName.ButtonClick);
        if (PlayerPrefs.GetInt(KeyString.KEY_SETTING_HELP, 1) == 1)
        {
            PlayerPrefs.SetInt(KeyString.KEY_SETTING_HELP, 0);
        }
        else
        {
            PlayerPrefs.SetInt(KeyString.KEY_SETTING_HELP, 1);
        }
        UpdateStatus();
    }

    public void OnSolution()
    {
        SoundManager.Instance.PlaySoundFx(SoundName.ButtonClick);
        if (PlayerPrefs.GetInt(KeyString.KEY_SETTING_SOLUTION, 1) == 1)
        {
            PlayerPrefs.SetInt(KeyString.KEY_SETTING_SOLUTION, 0);
        }
        else
        {
            PlayerPrefs.SetInt(KeyString.KEY_SETTING_SOLUTION, 1);
        }
        UpdateStatus();
    }
}
