/*
 * Builds and refreshes the level grid for the current pack, and covers it with an unlock offer
 * while that pack is still locked. The first enable calls Setup to create 60 items. Later enables
 * reuse those items: each goes back under content and gets its number, stars, lock state and
 * sprite again from PackageManager, for GameManager's packType and pack. OnEnable and
 * OnUnlockSuccess index selectLevelItems directly, so Setup must have filled it before either
 * runs. While the pack is locked, items 0 and 1 move under bg, and OnUnlockSuccess puts them back
 * under content.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PanelSelectLevel : MonoBehaviour
{
    public GameObject selectItemPrefab;
    public RectTransform content;
    public GameObject anchor;

    public List<Sprite> itemSprite;

    /// <summary>
    /// Set on the first enable so the grid is built only once; every later enable just refreshes
    /// the existing items.
    /// </summary>
    bool init;

    /// <summary>
    /// Every Text in this list gets the current pack's display name.
    /// </summary>
    public List<Text> name = new List<Text>();

    List<SelectLevelItem> selectLevelItems = new List<SelectLevelItem>();

    public GameObject unlock;
    public Text textClear;
    public GameObject bg;
    public Text textUnlock;


    private void OnEnable()
    {
        if (!init)
        {
            init = true;
            Setup();
        }
        else
        {
            // Scrolls back to the top each time the panel reopens; Setup itself does not reset the
            // position on the first enable.
            content.transform.localPosition = Vector3.zero;
            for (int i = 0; i < selectLevelItems.Count; i++)
            {
                SelectLevelItem it = selectLevelItems[i];
                // Undoes an earlier move of items 0 and 1 under bg. SetParent keeps the world
                // position by default, so the item stays where it was shown.
                it.gameObject.transform.SetParent(content.transform);
                // Item i shows level i + 1, matching the row-by-row numbering that Setup gave it.
                int id = i + 1;
                bool unlocked = PackageManager.Instance.IsLevelUnlocked(GameManager.Instance.packType, GameManager.Instance.pack, id);
                it.Setup(id, PackageManager.Instance.GetStar(GameManager.Instance.packType, GameManager.Instance.pack, id), unlocked);
                // Unlocked levels use the sprite at the pack type's index, and locked levels use
                // the sprite at index 4.
                if (unlocked)
                {
                    it.sprite.sprite = itemSprite[(int)GameManager.Instance.packType];
                }
                else
                {
                    it.sprite.sprite = itemSprite[4];
                }
            }


            for (int j = 0; j < name.Count; j++)
            {
                name[j].text = PackageManager.Instance.GetPackDisplayName(GameManager.Instance.packType, GameManager.Instance.pack);
            }
        }

        // Runs on both paths, so the overlay is decided only after the items are up to date.
        bool unlockedPack = PackageManager.Instance.IsPackUnlocked(GameManager.Instance.packType, GameManager.Instance.pack);
        if (unlockedPack)
        {
            unlock.SetActive(false);
        }
        else
        {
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
            // Pack 1 has no previous pack, so its text names a fixed literal. Any other pack asks
            // the player to clear pack - 1; for example, pack 3 shows pack 2's name.
            if (GameManager.Instance.pack == 1)
            {
                textClear.text = "Clear <color=#00ff00ff>Andromeda</color>";

            }
            else
            {
                textClear.text = "Clear <color=#00ff00ff>" + PackageManager.Instance.GetPackDisplayName(GameManager.Instance.packType, GameManager.Instance.pack - 1) + "</color>";
            }
                


            unlock.SetActive(true);
            // Needs at least two items, which Setup always creates. These two leave content while
            // the overlay is up.
            selectLevelItems[0].transform.SetParent(bg.transform);
            selectLevelItems[1].transform.SetParent(bg.transform);
        }
    }

    public void OnUnlockNow()
    {
        AdmobController.Instance.NotGoodToShowFocus();
        SoundManager.Instance.PlaySoundFx(SoundName.ButtonClick);
        // Picks the non-consumable bundle by pack type index; the unlock itself happens in
        // OnUnlockSuccess.
        Purchaser.Instance.BuyIAP(GlobalConfig.NONCONSUM_IAP_BUNDLE[(int)GameManager.Instance.packType]);
    }

    public void OnUnlockSuccess()
    {
        // Unlocks every pack of the current type, then hides the overlay and returns the two items
        // that OnEnable moved.
        PackageManager.Instance.UnlockAllPackage(GameManager.Instance.packType);
        unlock.SetActive(false);
        selectLevelItems[0].transform.SetParent(content.transform);
        selectLevelItems[1].transform.SetParent(content.transform);
    }



    public void Setup()
    {
        // Destroys the previous items so that repeated calls do not stack grids.
        for (int i = 0; i < selectLevelItems.Count; i++)
        {
            Destroy(selectLevelItems[i].gameObject);
        }
        selectLevelItems.Clear();


        int rows = 15;
        float rowStep = 250;
        float colStep = 250;


        // The content height fits all rows: 15 × 250 = 3750.
        content.sizeDelta = new Vector2(content.sizeDelta.x, rows * rowStep);


        for (int i = 0; i < rows; i++)
        {
            for (int j = 0; j < 4; j++)
            {
                GameObject item = Instantiate(selectItemPrefab);
                item.transform.SetParent(content.transform);
                item.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                // Columns step right and rows step down from the anchor; for example, row 2,
                // column 3 sits at anchor + (750, -500).
                item.transform.localPosition = new Vector3(anchor.transform.localPosition.x + j * colStep, anchor.transform.localPosition.y - (i) * rowStep, 0);

                SelectLevelItem it = item.GetComponent<SelectLevelItem>();
                // Level ids run from 1 to 60, row by row: row 2, column 3 gives 2 * 4 + 3 + 1 =
                // 12.
                int id = i * 4 + j + 1;

                bool unlocked = PackageManager.Instance.IsLevelUnlocked(GameManager.Instance.packType, GameManager.Instance.pack, id);
                it.Setup(id, PackageManager.Instance.GetStar(GameManager.Instance.packType, GameManager.Instance.pack, id), unlocked);
                if (unlocked)
                {
                    it.sprite.sprite = itemSprite[(int)GameManager.Instance.packType];
                }
                else
                {
                    it.sprite.sprite = itemSprite[4];
                }

                selectLevelItems.Add(it);
            }
        }

        for (int i = 0; i < name.Count; i++)
        {
            name[i].text = PackageManager.Instance.GetPackDisplayName(GameManager.Instance.packType, GameManager.Instance.pack);
        }
    }
}
