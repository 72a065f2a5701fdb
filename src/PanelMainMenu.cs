/*
 * Refreshes the main menu each time it is enabled: the quick-play label, one progress bar per pack
 * type, the daily gift and challenge checks, and the leaderboard sprites. The label and the bars
 * are filled by coroutines, one frame and 0.1 seconds later respectively.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PanelMainMenu : MonoBehaviour {
    public Image progressStar;
    public Image progressClassic;
    public Image progressMoving;
    public Image progressRotation;
    public Text textQuickPlay;
    public GameObject buttonDailyChallenge;
    public Text textDay;

    public List<Sprite> leaderboards;

    public List<Sprite> challengeNotiSprite;

    public Image imageLeaderboard;
    public Image imageLeaderboardText;
    public Image imageChallengeNoti;

    private void OnEnable() {
        StartCoroutine(coUpdateQuickPlay());
        StartCoroutine(coUpdateProgress());
        PlayScene.Instance.CheckDailyGift();
        PlayScene.Instance.CheckDailyChallenge();
        imageLeaderboard.sprite = leaderboards[2];
        imageLeaderboardText.sprite = leaderboards[3];
        imageLeaderboard.SetNativeSize();
        imageLeaderboardText.SetNativeSize();
    }

    /// <summary>
    /// Status 0 and 1 pick a badge sprite, 2 hides the badge, and other values leave it unchanged.
    /// The native size is reset in every case.
    /// </summary>
    public void SetChallengeNotiStatus(int status) {
        switch (status) {
            case 0:
                imageChallengeNoti.sprite = challengeNotiSprite[0];
                imageChallengeNoti.gameObject.SetActive(true);
                break;
            case 1:
                imageChallengeNoti.sprite = challengeNotiSprite[1];
                imageChallengeNoti.gameObject.SetActive(true);
                break;
            case 2:
                imageChallengeNoti.gameObject.SetActive(false);
                break;
        }

        imageChallengeNoti.SetNativeSize();
    }

    IEnumerator coUpdateQuickPlay() {
        yield return new WaitForEndOfFrame();
        var qpt = (PackType)PlayerPrefs.GetInt(KeyString.KEY_QUICK_PLAY_PACK_TYPE, 0);
        var qp = PlayerPrefs.GetInt(KeyString.KEY_QUICK_PLAY_PACK, 1);
        var ql = PlayerPrefs.GetInt(KeyString.KEY_QUICK_PLAY_LEVEL, 1);
        // A saved KEY_QUICK_PLAY string wins. Otherwise the label is built from the first letter
        // of the pack type name, the pack's display name and the level, so STAR, pack 2, level 5
        // gives "S - ", then the display name, then " - 5".
        textQuickPlay.text = PlayerPrefs.GetString(KeyString.KEY_QUICK_PLAY, qpt.ToString()[0] + " - " + PackageManager.Instance.GetPackDisplayName(qpt, qp) + " - " + ql);
    }

    IEnumerator coUpdateProgress() {
        yield return new WaitForSeconds(0.1f);
        progressStar.fillAmount = GetProgress(PackType.STAR);
        progressClassic.fillAmount = GetProgress(PackType.CLASSIC);
        progressMoving.fillAmount = GetProgress(PackType.MOVING);
        progressRotation.fillAmount = GetProgress(PackType.ROTATION);
    }

    /// <summary>
    /// Sums stars over packs 1 to count and divides by 180 per pack (60 × 3). totalStar is a float,
    /// so the division is not truncated: 2 packs holding 90 stars give 90 / 360 = 0.25.
    /// </summary>
    float GetProgress(PackType packType) {
        var count = PackageManager.Instance.GetPackCount(packType);
        var currentStar = 0;

        for (int i = 0; i < count; i++) {
            currentStar += PackageManager.Instance.GetPackStar(packType, i + 1);
        }

        float totalStar = count * 60 * 3;
        return currentStar / totalStar;
    }
}
