/*
 * One cell of the level grid. Setup stores the level, its stars and its lock state, and OnClick
 * starts that level through PlayScene only if it is unlocked.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SelectLevelItem : MonoBehaviour
{
    public Image sprite;
    public Text textLevel;
    public List<GameObject> stars = new List<GameObject>();
    public GameObject hint;

    int level;
    bool unlocked;

    public void OnClick()
    {
        // Clicks on locked levels are ignored and play no sound.
        if (unlocked)
        {
            SoundManager.Instance.PlaySoundFx(SoundName.ButtonClick);
            PlayScene.Instance.SelectedLevel(level);
        }
    }

    public void Setup(int _level, int _star, bool _unlocked)
    {
        level = _level;
        textLevel.text = level.ToString();
        unlocked = _unlocked;

        // Every eighth level (8, 16, ...) shows the hint marker until its special reward is
        // earned.
        if(_level % 8 == 0)
        {
            if(!PackageManager.Instance.IsSpecialEarned(GameManager.Instance.packType, GameManager.Instance.pack, _level))
            {
                hint.SetActive(true);
            }
            else
            {
                hint.SetActive(false);
            }
        }
        else
        {
            hint.SetActive(false);
        }
        // Shows the first _star of the three stars. For example, 2 lights stars 0 and 1; values
        // above 3 light all three, and 0 or less lights none.
        for (int i = 0; i < 3; i++)
        {
            if (i < _star)
            {
                stars[i].SetActive(true);
            }
            else
            {
                stars[i].SetActive(false);
            }
        }
    }
}
