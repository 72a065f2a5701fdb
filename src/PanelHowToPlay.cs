/*
 * Shows the cover and text for a pack type, using the enum's integer value as the index, so both
 * lists must follow the PackType order.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PanelHowToPlay : MonoBehaviour {
    public List<Sprite> sprites;
    public List<string> descriptions;
    public Image cover;
    public Text description;

    public void Setup(PackType type) {
        int index = (int)type;
        cover.sprite = sprites[index];
        description.text = descriptions[index];
    }
}
