/*
 * String keys for saved settings, purchase state, quick-play position, daily rewards, challenges,
 * stars and hints. The fields are static but neither const nor readonly, so any code can reassign
 * a key at run time and every later reader sees the new value. Two fields holding the same text
 * would read and write the same stored entry.
 */
using UnityEngine;

public static class KeyString
{
    public static string KEY_REMOVE_ADS = "key_remove_ads";
    public static string KEY_SETTING_SOUND = "key_setting_sound";
    public static string KEY_SETTING_MUSIC = "key_setting_music";
    public static string KEY_SETTING_VIBRATE = "key_setting_vibrate";
    public static string KEY_SETTING_TUTORIAL = "key_setting_tutorial";
    public static string KEY_SETTING_HELP = "key_setting_help";
    public static string KEY_SETTING_SOLUTION = "key_setting_solution";
    public static string KEY_RATE_US = "key_rate_us";

    /// <summary>
    /// These four keys are read and written together to hold one resume point: pack type, pack and
    /// level.
    /// </summary>
    public static string KEY_QUICK_PLAY = "key_quick_play";
    public static string KEY_QUICK_PLAY_PACK_TYPE = "key_quick_play_pack_type";
    public static string KEY_QUICK_PLAY_PACK = "key_quick_play_pack";
    public static string KEY_QUICK_PLAY_LEVEL = "key_quick_play_level";

    public static string KEY_FIRST_OPEN = "key_first_open";
    public static string KEY_DAILY_GIFT = "key_daily_gift";
    public static string KEY_DAILY_COUNT = "key_daily_count";

    public static string KEY_DAILY_CHALLENGE = "key_daily_challenge";
    public static string KEY_DAILY_CHALLENGE_COUNT = "key_daily_challenge_count";
    public static string KEY_DAILY_CHALLENGE_DATA = "key_daily_challenge_data";
    public static string KEY_HOW_TO_PLAY = "key_how_to_play";
    public static string KEY_STAR = "key_star";
    public static string KEY_HINT = "key_hint";

    public static string KEY_ARLERT_10_DAY = "key_arlert_10_day";
}
