/*
 * Draws one daily-challenge card in one of three looks, chosen from the locked flag and the star
 * count. It takes its background and play-button sprites from the lists on PanelDailyChallenge
 * through PlayScene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DailyChallengeItem : MonoBehaviour {
    public Image background;
    public Image imagePlay;
    public GameObject lockedImage;
    public GameObject star;
    public List<GameObject> stars;

    /// <summary>
    /// Locked wins over stars: a locked card shows background 2, the lock and play sprite 1. An
    /// unlocked card with 0 stars shows background 1 and play sprite 0. Any stars show background
    /// 0, hide the play button and light the first _star of three stars, so 2 lights stars 0 and 1
    /// and values above 3 light all three.
    /// </summary>
    public void Setup(bool _locked, int _star) {
        if (_locked) {
            background.sprite = PlayScene.Instance.panelDailyChallenge.blackgroundSprites[2];
            lockedImage.SetActive(true);
            star.SetActive(false);
            imagePlay.sprite = PlayScene.Instance.panelDailyChallenge.playSprites[1];
            imagePlay.transform.parent.gameObject.SetActive(true);
        } else {
            lockedImage.SetActive(false);
            if (_star == 0) {
                background.sprite = PlayScene.Instance.panelDailyChallenge.blackgroundSprites[1];
                star.SetActive(false);
                imagePlay.sprite = PlayScene.Instance.panelDailyChallenge.playSprites[0];
                imagePlay.transform.parent.gameObject.SetActive(true);
            } else {
                background.sprite = PlayScene.Instance.panelDailyChallenge.blackgroundSprites[0];
                star.SetActive(true);
                imagePlay.transform.parent.gameObject.SetActive(false);

                for (int i = 0; i < 3; i++) {
                    if (i < _star) {
                        stars[i].SetActive(true);
                    } else {
                        stars[i].SetActive(false);
                    }
                }
            }
        }
    }
}
