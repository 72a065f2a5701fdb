/*
 * Fills the in-game header with pack, level, target, best and move texts, lights the earned stars
 * and shows the hint count. A video icon appears when hints run out.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PanelIngame : MonoBehaviour {
    public Text textPackName;
    public Text textLevel;
    public Text textTarget;
    public Text textBest;
    public Text textMove;
    public Text textHint;
    public List<GameObject> stars;
    public int currentStar;
    public GameObject imageVideo;

    private void OnEnable() {
        SetHintText();
    }

    /// <summary>
    /// The video icon appears only with zero hints and a loaded reward video; any hints left hide
    /// it.
    /// </summary>
    public void SetHintText() {
        var hint = PackageManager.Instance.GetHint();
        textHint.text = "Hint(" + hint + ")";

        if (hint == 0) {
            if (AdmobController.Instance.IsRewardVideoLoaded()) {
                imageVideo.SetActive(true);
            } else {
                imageVideo.SetActive(false);
            }
        } else {
            imageVideo.SetActive(false);
        }
    }

    /// <summary>
    /// A best of "0" means no record, matching how saved bests start at 0, and shows as "-".
    /// currentStar resets to 0 for the new level.
    /// </summary>
    public void Setup(string packName, string level, string target, string best, string move) {
        currentStar = 0;
        textPackName.text = packName;
        textLevel.text = level;
        textTarget.text = target;
        if (best.Equals("0")) {
            textBest.text = "-";
        } else {
            textBest.text = best;
        }
        textMove.text = move;
    }

    public void SetMove(string move) {
        textMove.text = move;
    }

    public void SetCurrentStar(int star) {
        currentStar = star;
    }

    /// <summary>
    /// Lights the first star of three stars, so 2 shows stars 0 and 1.
    /// </summary>
    public void SetStar(int star) {
        for (int i = 0; i < 3; i++) {
            if (i < star) {
                stars[i].SetActive(true);
            } else {
                stars[i].SetActive(false);
            }
        }
    }
}
