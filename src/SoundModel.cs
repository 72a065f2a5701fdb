/*
 * Serializable entry pairing a named sound and clip with its playback volume.
 */
using UnityEngine;

[System.Serializable]
public class SoundModel
{
    public string strName;
    public SoundName soundName;
    public AudioClip clip;
    public float volume = 1.0f;
}
