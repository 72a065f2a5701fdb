/*
 * Central navigation for the play scene. It holds the panels, stores the chosen pack type, pack
 * and level on GameManager, and swaps popups through UIManager. Selection flows from
 * SelectedPackType to SelectedPack to SelectedLevel, and each step writes its value before showing
 * the next popup that reads it. SelectedLevel saves the choice to PlayerPrefs so QuickPlay can
 * resume it, and the first launch goes straight to QuickPlay. CheckDailyGift and
 * CheckDailyChallenge compare today's day number with the one stored in PlayerPrefs, so each
 * advances at most one step per day.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Firebase.Analytics;
using System;

public class PlayScene : UICanvas
{
    #region Member variables
    private GameManager m_GM;


    public PanelMainMenu panelMainMenu;

    public PanelSelectPack panelSelectPack;

    public PanelIngame panelIngame;

    public PanelResult panelResult;

    public PanelUnlockPakage panelUnlockPackage;

    public PanelSelectLevel panelSelectLevel;

    public PanelDailyGift panelDailyGift;

    public PanelHowToPlay panelHowToPlay;

    public PanelDailyChallenge panelDailyChallenge;

    public PanelShop panelShop;

    public PanelQuit panelQuit;

    public PanelSetting panelSetting;

    public PanelQuestArlert panelQuestArlert;





    #endregion

    #region Initialization

    /// <summary>
    /// Set in Awake; the panels reach the scene through Instance.
    /// </summary>
    private static PlayScene m_Instance = null;
    public static PlayScene Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new PlayScene();
            }
            return m_Instance;
        }
    }

    private void Awake()
    {
        m_Instance = this;
    }

    void Start()
    {
        Init();
        m_GM = GameManager.Instance;
        // The first-open flag is set before QuickPlay runs, so only the very first launch skips
        // the main menu. On that launch QuickPlay starts from its defaults unless a level was
        // saved.
        if(PlayerPrefs.GetInt(KeyString.KEY_FIRST_OPEN, 0) == 1)
        {
            UIManager.Instance.ShowPopup(PopupName.PopupMainMenu);

        }
        else
        {
            PlayerPrefs.SetInt(KeyString.KEY_FIRST_OPEN, 1);
            QuickPlay();
        }
    }

    /// <summary>
    /// Up to 7 gifts, at most one per calendar day; days are counted from DateTime.MinValue, so the
    /// same day number in a later month is another day.
    /// </summary>
    public void CheckDailyGift()
    {
        int dailyDay = PlayerPrefs.GetInt(KeyString.KEY_DAILY_GIFT, 0);
        int today = (DateTime.Today - DateTime.MinValue).Days;
        int dailyCount = PlayerPrefs.GetInt(KeyString.KEY_DAILY_COUNT, 0);
        // After the seventh gift, this check does nothing again.
        if (dailyCount < 7)
        {
            if (today != dailyDay)
            {
                panelDailyGift.Setup(dailyCount + 1);
                // The event name carries the day of the gift shown, e.g. the first gift logs day_1.
                FirebaseAnalytics.LogEvent("get_daily_gift_day_" + (dailyCount + 1).ToString());
                UIManager.Instance.ShowPopup(PopupName.PopupDailyGift);
                // The day and count are written only when a gift is shown, so later calls on the
                // same day do nothing. For example, count 2 shows gift 3 and stores 3.
                PlayerPrefs.SetInt(KeyString.KEY_DAILY_GIFT, today);
                PlayerPrefs.SetInt(KeyString.KEY_DAILY_COUNT, dailyCount + 1);
            }
        }
    }

    public void CheckDailyChallenge()
    {
        int dailyDay = PlayerPrefs.GetInt(KeyString.KEY_DAILY_CHALLENGE, 0);
        int today = (DateTime.Today - DateTime.MinValue).Days;
        int dailyCount = PlayerPrefs.GetInt(KeyString.KEY_DAILY_CHALLENGE_COUNT, 0);
        // The count is displayed before the limit check, so it is written even when the button is
        // then hidden.
        panelMainMenu.textDay.text = dailyCount.ToString();
        // Runs for up to 10 days: for example, count 9 on a new day becomes 10, and the next call
        // hides the button.
        if (dailyCount < 10)
        {
            panelMainMenu.buttonDailyChallenge.SetActive(true);

            // A new day advances the count, sets status 0 and renews the challenge data.
            if (today != dailyDay)
            {
                PlayerPrefs.SetInt(KeyString.KEY_DAILY_CHALLENGE, today);
                PlayerPrefs.SetInt(KeyString.KEY_DAILY_CHALLENGE_COUNT, dailyCount + 1);
                panelMainMenu.textDay.text = (dailyCount + 1).ToString();
                panelMainMenu.SetChallengeNotiStatus(0);
                panelDailyChallenge.RenewData();
            }
            else
            {
                // On the same day, fewer than 30 total stars gives status 2. Otherwise Init loads
                // the challenge, and comp picks status 1 if completed or 0 if not.
                if (PackageManager.Instance.GetAllStar() < 30)
                    panelMainMenu.SetChallengeNotiStatus(2);
                else
                {
                    panelDailyChallenge.Init();
                    bool completed = panelDailyChallenge.comp;
                    if (!completed)
                    {
                        panelMainMenu.SetChallengeNotiStatus(0);
                    }
                    else
                    {
                        panelMainMenu.SetChallengeNotiStatus(1);
                    }
                }                
            }
        }
        else
        {
            panelMainMenu.buttonDailyChallenge.SetActive(false);
        }
    }

    public void SelectedPackType(PackType type)
    {
        // Stored before the pack list is shown, because PanelSelectPack builds its list from
        // GameManager.packType when enabled.
        GameManager.Instance.packType = type;
        UIManager.Instance.HidePopup(PopupName.PopupMainMenu);        
        UIManager.Instance.ShowPopup(PopupName.PopupSelectPack);
    }

    public void SelectedPackWithDelay(int packId, float wait)
    {
        // Coroutines run on this component, so they stop if its GameObject is deactivated before
        // the wait ends.
        StartCoroutine(coSelectedPack(packId, wait));
    }

    IEnumerator coSelectedPack(int packId, float wait)
    {
        yield return new WaitForSeconds(wait);
        SelectedPack(packId);
    }

    public void SelectedPack(int packId)
    {
        // Stored before the level popup opens, because PanelSelectLevel reads pack when enabled.
        GameManager.Instance.pack = packId;


        UIManager.Instance.HidePopup(PopupName.PopupSelectPack);
        UIManager.Instance.ShowPopup(PopupName.PopupSelectLevel);
    }

    public void SelectedLevel(int level)
    {
        GameManager.Instance.isChallenge = false;
        GameManager.Instance.level = level;
        GameManager.Instance.PlayLevel(0.0f);

        // Saves the type, pack and level so QuickPlay resumes this choice on the next start.
        PlayerPrefs.SetInt(KeyString.KEY_QUICK_PLAY_PACK_TYPE, (int)GameManager.Instance.packType);
        PlayerPrefs.SetInt(KeyString.KEY_QUICK_PLAY_PACK, GameManager.Instance.pack);
        PlayerPrefs.SetInt(KeyString.KEY_QUICK_PLAY_LEVEL, level);

        UIManager.Instance.HidePopup(PopupName.PopupMainMenu);
        UIManager.Instance.HidePopup(PopupName.PopupSelectPack);
        UIManager.Instance.HidePopup(PopupName.PopupSelectLevel);
        UIManager.Instance.ShowPopup(PopupName.PopupIngame);
    }

    public void OnMainMenuWithDelay(float wait)
    {
        StartCoroutine(coMainMenu(wait));
    }

    IEnumerator coMainMenu(float wait)
    {
        yield return new WaitForSeconds(wait);
        OnMainMenu();
    }

    public void OnMainMenu()
    {
        GameManager.Instance.isChallenge = false;
        UIManager.Instance.HidePopup(PopupName.PopupSelectPack);
        UIManager.Instance.HidePopup(PopupName.PopupSelectLevel);
        UIManager.Instance.HidePopup(PopupName.PopupIngame);
        UIManager.Instance.ShowPopup(PopupName.PopupMainMenu);
    }

    public void QuickPlay()
    {
        GameManager.Instance.isChallenge = false;
        // When nothing has been saved, the defaults are pack type 0, pack 1 and level 1.
        GameManager.Instance.packType = (PackType)PlayerPrefs.GetInt(KeyString.KEY_QUICK_PLAY_PACK_TYPE, 0);
        GameManager.Instance.pack = PlayerPrefs.GetInt(KeyString.KEY_QUICK_PLAY_PACK, 1);

        GameManager.Instance.level = PlayerPrefs.GetInt(KeyString.KEY_QUICK_PLAY_LEVEL, 1);
        GameManager.Instance.PlayLevel(0.0f);
        UIManager.Instance.HidePopup(PopupName.PopupMainMenu);
        UIManager.Instance.HidePopup(PopupName.PopupSelectPack);
        UIManager.Instance.HidePopup(PopupName.PopupSelectLevel);
        UIManager.Instance.ShowPopup(PopupName.PopupIngame);
    }

    #endregion
}
