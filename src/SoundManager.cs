/*
 * Plays named clips through one AudioSource and vibrates the device, each gated by a 1/0
 * PlayerPrefs flag that the On/Off methods write. The instance registers itself as Instance in
 * Awake.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the named sound effects and vibrates, each only while its setting is on (1).
/// </summary>
public class SoundManager : MonoBehaviour
{
    static SoundManager m_Instance;
    public static SoundManager Instance { get => m_Instance; }

    public List<SoundModel> sounds = new List<SoundModel>();
    public AudioSource audioSource;

    private void Awake()
    {
        m_Instance = this;
    }

    public void PlaySoundFx(SoundName soundName)
    {
        // Any stored value other than 1 mutes; the default 1 covers a missing key.
        if (PlayerPrefs.GetInt(KeyString.KEY_SETTING_SOUND, 1) != 1)
            return;
        // Takes the first entry with this name; an unlisted name plays nothing.
        SoundModel sound = sounds.Find(s => s.soundName == soundName);
        if (sound != null)
            audioSource.PlayOneShot(sound.clip, sound.volume);
    }

    public void Vibrate()
    {
        if (PlayerPrefs.GetInt(KeyString.KEY_SETTING_VIBRATE, 1) == 1)
            Handheld.Vibrate();
    }

    public void OnSound()
    {
        PlayerPrefs.SetInt(KeyString.KEY_SETTING_SOUND, 1);
    }

    public void OffSound()
    {
        PlayerPrefs.SetInt(KeyString.KEY_SETTING_SOUND, 0);
    }

    public void OnVibrate()
    {
        PlayerPrefs.SetInt(KeyString.KEY_SETTING_VIBRATE, 1);
    }

    public void OffVibrate()
    {
        PlayerPrefs.SetInt(KeyString.KEY_SETTING_VIBRATE, 0);
    }
}
