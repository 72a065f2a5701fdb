/*
 * Plays its configured sound effect every time the object is enabled.
 */
using UnityEngine;

public class StarResult : MonoBehaviour {
    public SoundName sound;

    private void OnEnable() {
        SoundManager.Instance.PlaySoundFx(sound);
    }
}
