/*
 * Keeps the three daily-challenge modes (STAR, ROTATION and CLASSIC at indexes 0, 1 and 2) as JSON
 * in PlayerPrefs and shows them on the item cards. Init loads the data and, when none is stored,
 * creates a fresh set with only the first mode unlocked; it then sets each card and the footer
 * text. SaveLevel records a finished run, raises stars and best move counts, unlocks the next mode
 * and writes the data back. IsEarned and GetBest read the loaded data, so Init must have run
 * first. OnPlayChallenge starts a run of an unlocked mode, using the saved day count as the level.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One saved challenge mode; best stays 0 (no record) until the mode is first completed.
/// </summary>
[System.Serializable]
public class DailyChallengeLevel {
    /// <summary>
    /// Highest star count reached; SaveLevel only ever raises it.
    /// </summary>
    public int star;
    public int best;
    /// <summary>
    /// Whether the card can be played; a fresh set unlocks only mode 0.
    /// </summary>
    public bool unlocked;
    /// <summary>
    /// Set once the mode has been completed in this data.
    /// </summary>
    public bool earned;
}

[System.Serializable]
public class DailyChallengeData {
    public List<DailyChallengeLevel> levels = new List<DailyChallengeLevel>();
}

public class PanelDailyChallenge : MonoBehaviour {
    public List<Sprite> blackgroundSprites;
    public List<Sprite> playSprites;
    public List<DailyChallengeItem> items;
    /// <summary>
    /// Null until Init loads it; every reader indexes levels 0 to 2 directly.
    /// </summary>
    private DailyChallengeData data;
    private string normalText = "Clear each mode\nfor 10 days in a row\nand get <color=#00ff00ff>special gifts!</color>";
    private string doneText = "Well done!\nSee you tomorrow.";

    public Text textDay;
    public Text textDesc;

    public bool comp;


    private void OnEnable() {
        Init();
    }

    public void Init() {
        var day = PlayerPrefs.GetInt(KeyString.KEY_DAILY_CHALLENGE_COUNT, 0);
        textDay.text = day.ToString();
        LoadData();
        // When LoadData leaves data null, a fresh set is written to PlayerPrefs and loaded again.
        if (data == null) {
            RenewData();
            LoadData();
        }

        var allEarned = true;
        // Cards are matched to levels by index, so items needs at least as many entries as levels.
        // allEarned stays true only if every level is earned, and comp copies it.
        for (int i = 0; i < data.levels.Count; i++) {
            var item = items[i];
            item.Setup(!data.levels[i].unlocked, data.levels[i].star);
            if (!data.levels[i].earned) {
                allEarned = false;
            }
        }

        if (allEarned) {
            textDesc.text = doneText;
        } else {
            textDesc.text = normalText;
        }

        comp = allEarned;
    }

    private void LoadData() {
        var json = PlayerPrefs.GetString(KeyString.KEY_DAILY_CHALLENGE_DATA, string.Empty);
        data = JsonUtility.FromJson<DailyChallengeData>(json);
    }

    public void RenewData() {
        // Builds the set in a local and writes it only to PlayerPrefs. The data field is unchanged
        // until LoadData runs again, which is why Init reloads after this call.
        var data = new DailyChallengeData();
        for (int i = 0; i < 3; i++) {
            var level = new DailyChallengeLevel();
            level.star = 0;
            level.best = 0;
            level.earned = false;
            if (i == 0) {
                level.unlocked = true;
            } else {
                level.unlocked = false;
            }
            data.levels.Add(level);
        }

        var json = JsonUtility.ToJson(data);
        PlayerPrefs.SetString(KeyString.KEY_DAILY_CHALLENGE_DATA, json);
    }



    public void SaveData() {
        var json = JsonUtility.ToJson(data);
        PlayerPrefs.SetString(KeyString.KEY_DAILY_CHALLENGE_DATA, json);
    }

    /// <summary>
    /// Stars only go up, and only the gain is added to the package total: stored 1 with new 3 adds
    /// 2, while new 1 adds nothing. Finishing STAR unlocks ROTATION and finishing ROTATION unlocks
    /// CLASSIC. Other pack types change nothing, but the data is still saved.
    /// </summary>
    public void SaveLevel(PackType packtype, int _star, int _best) {
        switch (packtype) {
            case PackType.STAR:
                if (data.levels[0].star < _star) {
                    var added = _star - data.levels[0].star;
                    data.levels[0].star = _star;
                    PackageManager.Instance.AddStar(added);
                }
                // Keeps the smaller move count; a stored 0 means no record yet.
                if (data.levels[0].best == 0 || data.levels[0].best > _best) {
                    data.levels[0].best = _best;
                }
                data.levels[0].earned = true;
                data.levels[1].unlocked = true;
                break;
            case PackType.ROTATION:
                if (data.levels[1].star < _star) {
                    var added = _star - data.levels[1].star;
                    data.levels[1].star = _star;
                    PackageManager.Instance.AddStar(added);
                }
                if (data.levels[1].best == 0 || data.levels[1].best > _best) {
                    data.levels[1].best = _best;
                }
                data.levels[1].earned = true;
                data.levels[2].unlocked = true;
                break;
            case PackType.CLASSIC:
                if (data.levels[2].star < _star) {
                    var added = _star - data.levels[2].star;
                    data.levels[2].star = _star;
                    PackageManager.Instance.AddStar(added);
                }
                if (data.levels[2].best == 0 || data.levels[2].best > _best) {
                    data.levels[2].best = _best;
                }
                data.levels[2].earned = true;
                break;
        }
        SaveData();
    }

    /// <summary>
    /// Pack types other than the three modes report false.
    /// </summary>
    public bool IsEarned(PackType packType) {
        bool result = false;
        switch (packType) {
            case PackType.STAR:
                result = data.levels[0].earned;
                break;
            case PackType.ROTATION:
                result = data.levels[1].earned;
                break;
            case PackType.CLASSIC:
                result = data.levels[2].earned;
                break;
        }
        return result;
    }

    /// <summary>
    /// id is 1-based (1 STAR, 2 ROTATION, 3 CLASSIC) and indexes levels[id - 1]; a locked mode does
    /// nothing. The run uses pack 1 and the saved day count as its level.
    /// </summary>
    public void OnPlayChallenge(int id) {
        if (data.levels[id - 1].unlocked) {
            switch (id) {
                case 1:
                    GameManager.Instance.packType = PackType.STAR;
                    break;
                case 2:
                    GameManager.Instance.packType = PackType.ROTATION;
                    break;
                case 3:
                    GameManager.Instance.packType = PackType.CLASSIC;
                    break;
            }
            GameManager.Instance.pack = 1;
            GameManager.Instance.level = PlayerPrefs.GetInt(KeyString.KEY_DAILY_CHALLENGE_COUNT, 0);

            GameManager.Instance.isChallenge = true;
            GameManager.Instance.PlayLevel(0.6f);
            UIManager.Instance.HidePopup(PopupName.PopupDailyChallenge);
            // This popup is hidden now, so the scene runs the rest.
            PlayScene.Instance.StartCoroutine(coHidePopups());
        }
    }

    /// <summary>
    /// The 0.6 second wait matches the 0.6 passed to PlayLevel. After it, the menu popups close and
    /// the in-game popup opens.
    /// </summary>
    IEnumerator coHidePopups() {
        yield return new WaitForSeconds(0.6f);
        UIManager.Instance.HidePopup(PopupName.PopupMainMenu);
        UIManager.Instance.HidePopup(PopupName.PopupSelectPack);
        UIManager.Instance.HidePopup(PopupName.PopupSelectLevel);
        UIManager.Instance.ShowPopup(PopupName.PopupIngame);
    }

    /// <summary>
    /// Returns 0, read as no record, for other pack types or for a mode never completed.
    /// </summary>
    public int GetBest(PackType packType) {
        int best = 0;
        switch (packType) {
            case PackType.STAR:
                best = data.levels[0].best;
                break;
            case PackType.ROTATION:
                best = data.levels[1].best;
                break;
            case PackType.CLASSIC:
                best = data.levels[2].best;
                break;
        }
        return best;
    }
}
