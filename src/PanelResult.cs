/*
 * Shows the end-of-level result, either as a normal view with an animated percentage or as a
 * challenge view naming the mode. It also reveals the stars won and enables a reward button only
 * while a reward video is loaded.
 */
using System.Collections;
using System.Collections.Generic;
using Firebase.Analytics;
using UnityEngine;
using UnityEngine.UI;

public class PanelResult : MonoBehaviour {
    public Text textProgress;
    public List<GameObject> stars;
    public GameObject normal;
    public GameObject challenge;
    public GameObject earnHint;
    public Text textChallengeMode;
    public Button buttonReward;

    public void Setup(float _progress, int _star, bool isChallenge = false, bool earned = false) {
        if (isChallenge) {
            normal.SetActive(false);
            challenge.SetActive(true);
            switch (GameManager.Instance.packType) {
                case PackType.STAR:
                    textChallengeMode.text = "EASY mode";
                    break;
                case PackType.ROTATION:
                    textChallengeMode.text = "NORMAL mode";
                    break;
                case PackType.CLASSIC:
                    textChallengeMode.text = "HARD mode";
                    break;
            }
            // A challenge not yet earned gives one hint, shows the hint notice and logs a
            // complete_challenge event with the level and pack. An already earned challenge gives
            // nothing.
            if (!earned) {
                PackageManager.Instance.AddHint(1, true);
                earnHint.SetActive(true);
                FirebaseAnalytics.LogEvent("complete_challenge", "data", "day_" + GameManager.Instance.level + "_mode_" + GameManager.Instance.pack);
            } else {
                earnHint.SetActive(false);
            }
        } else {
            normal.SetActive(true);
            challenge.SetActive(false);
            textProgress.text = "0%";
        }

        if (AdmobController.Instance.IsRewardVideoLoaded()) {
            buttonReward.interactable = true;
        } else {
            buttonReward.interactable = false;
        }

        // Stars start hidden. coSetup reveals them after 0.6 seconds, each shown star 0.25 seconds
        // after the last, while the percentage counts up alongside.
        for (int i = 0; i < 3; i++) {
            stars[i].SetActive(false);
        }
        StartCoroutine(coSetup(_progress, _star));
    }

    IEnumerator coSetup(float _progress, int _star) {
        yield return new WaitForSeconds(0.6f);
        StartCoroutine(coAppendProgress(_progress));
        for (int i = 0; i < 3; i++) {
            if (i < _star) {
                yield return new WaitForSeconds(0.25f);
                stars[i].SetActive(true);
            } else {
                stars[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Counts up in ten steps 0.05 seconds apart, one tenth each time: 80 shows 8.0%, 16.0% and so
    /// on up to 80.0%.
    /// </summary>
    IEnumerator coAppendProgress(float _progress) {
        for (int i = 0; i < 10; i++) {
            yield return new WaitForSeconds(0.05f);
            textProgress.text = (_progress / 10 * (i + 1)).ToString("0.0") + "%";
        }
    }
}
