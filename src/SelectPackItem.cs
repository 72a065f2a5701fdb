/*
 * One row of the pack list. Setup shows the name and star text and sets the lock from
 * PackageManager. OnClick either opens the pack or fills in and shows the unlock popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectPackItem : MonoBehaviour
{
    public Image sprite;
    public Image border;
    public Text textName;
    public Text txtStarCount;
    public GameObject progress;
    public GameObject locked;

    int id;

    public void OnClick()
    {
        SoundManager.Instance.PlaySoundFx(SoundName.ButtonClick);
        // The locked marker that Setup sets decides which action runs.
        if(!locked.activeInHierarchy)
        {
            PlayScene.Instance.SelectedPack(id);
        }
        else
        {
            // The popup asks the player to clear the previous pack. Pack 1 has none, so a fixed
            // literal name is used instead.
            if(id == 1)
            {
                PlayScene.Instance.panelUnlockPackage.Setup(PackageManager.Instance.GetPackDisplayName(GameManager.Instance.packType, id), "Andromeda", id);
            }
            else
            {
                PlayScene.Instance.panelUnlockPackage.Setup(PackageManager.Instance.GetPackDisplayName(GameManager.Instance.packType, id), PackageManager.Instance.GetPackDisplayName(GameManager.Instance.packType, id - 1), id);
            }

            UIManager.Instance.ShowPopup(PopupName.PopupUnlockPackage);
        }
    }


    public void Setup(int _id, string name, string starCount)
    {
        id = _id;
        textName.text = name;
        txtStarCount.text = starCount;

       
        // The lock state comes from PackageManager, not from the arguments, so UnlockPackage can
        // refresh it by calling Setup again.
        bool unlocked = PackageManager.Instance.IsPackUnlocked(GameManager.Instance.packType, id);
        if (unlocked)
        {
            progress.SetActive(true);
            locked.SetActive(false);
        }
        else
        {
            progress.SetActive(false);
            locked.SetActive(true);
        }

    }
}
