/*
 * Shows the daily gift popup. It marks the days already claimed and offers a normal claim or a
 * doubled claim that needs a reward video.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelDailyGift : MonoBehaviour {
    public System.Collections.Generic.List<CanvasGroup> days = new System.Collections.Generic.List<CanvasGroup>();
    public GameObject tick;

    public GameObject buttonShop;
    public Button buttonX2;

    /// <summary>
    /// The doubled button is usable only while a reward video is loaded. This is checked on enable
    /// and again every frame in Update, so the button turns on once a video finishes loading.
    /// </summary>
    private void OnEnable() {
        if (AdmobController.Instance.IsRewardVideoLoaded()) {
            buttonX2.interactable = true;
        } else {
            buttonX2.interactable = false;
        }
    }

    public void Update() {
        if (AdmobController.Instance.IsRewardVideoLoaded()) {
            buttonX2.interactable = true;
        } else {
            buttonX2.interactable = false;
        }
    }

    /// <summary>
    /// day is 1-based: days before it are dimmed to 0.7 alpha, the rest stay at 1, and the tick
    /// moves onto days[day - 1]. Day 3 dims days 0 and 1 and ticks day 2.
    /// </summary>
    public void Setup(int day) {
        for (int i = 0; i < days.Count; i++) {
            if (i < day) {
                days[i].alpha = 0.7f;
            } else {
                days[i].alpha = 1;
            }
        }
        tick.transform.localPosition = days[day - 1].transform.localPosition;
    }

    public void OnGet() {
        UIManager.Instance.HidePopup(PopupName.PopupDailyGift);
        GameManager.Instance.EffectGetHint(buttonShop.gameObject, 3);
    }

    /// <summary>
    /// Only requests the video. OnGetX2Comp closes the popup like OnGet but passes 6 instead of 3.
    /// </summary>
    public void OnGetX2() {
        AdmobController.Instance.ShowRewardVideo(RewardVideoType.GET_X2_HINT);
    }

    public void OnGetX2Comp() {
        UIManager.Instance.HidePopup(PopupName.PopupDailyGift);
        GameManager.Instance.EffectGetHint(buttonShop.gameObject, 6);
    }
}
