/*
 * A popup that offers to unlock a locked pack. Setup fills its texts and remembers the pack id.
 * OnPreview opens that pack's level list anyway. OnUnlockSuccess unlocks the whole pack type and
 * refreshes every item in the pack list.
 */
using UnityEngine;
using UnityEngine.UI;
using Firebase.Analytics;

public class PanelUnlockPakage : MonoBehaviour {

    public Text textName;
    public Text textClear;
    public Text textUnlock;


    private int id;

    public void Setup(string _name, string _clear, int _id)
    {
        id = _id;
        textName.text = _name;
        // The required pack's name is wrapped in a rich-text color tag.
        textClear.text = "Clear <color=#00ff00ff>" + _clear + "</color>";
        // Pack types other than these four leave the label unchanged.
        switch (GameManager.Instance.packType)
        {
            case PackType.STAR:
                textUnlock.text = "Unlock all\nStar mode";
                break;
            case PackType.CLASSIC:
                textUnlock.text = "Unlock all\nClassic mode";
                break;
            case PackType.MOVING:
                textUnlock.text = "Unlock all\nMoving mode";
                break;
            case PackType.ROTATION:
                textUnlock.text = "Unlock all\nRotation mode";
                break;
        }
    }

    public void OnPreview()
    {
        // The parameter is the type name followed by the id; for example, STAR and 3 give STAR3.
        FirebaseAnalytics.LogEvent("preview_package", "pack", GameManager.Instance.packType.ToString() + id.ToString());

        SoundManager.Instance.PlaySoundFx(SoundName.ButtonClick);
        UIManager.Instance.HidePopup(PopupName.PopupUnlockPackage);
        // Opens level select for the stored id even though the pack is locked.
        PlayScene.Instance.SelectedPack(id);
    }

    public void OnUnlockNow()
    {
        SoundManager.Instance.PlaySoundFx(SoundName.ButtonClick);
        Purchaser.Instance.BuyIAP(GlobalConfig.NONCONSUM_IAP_BUNDLE[(int)GameManager.Instance.packType]);
    }

    public void OnUnlockSuccess()
    {
        PackageManager.Instance.UnlockAllPackage(GameManager.Instance.packType);
        // Refreshes pack items 1 through GetPackCount after unlocking, so each item re-reads its
        // lock state.
        for (int i = 0; i < PackageManager.Instance.GetPackCount(GameManager.Instance.packType); i++)
        {
            PlayScene.Instance.panelSelectPack.UnlockPackage(GameManager.Instance.packType, i + 1);
        }
        UIManager.Instance.HidePopup(PopupName.PopupUnlockPackage);
    }
}
