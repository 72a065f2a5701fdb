using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A canvas holding popups; each popup object is named after its PopupName.
/// </summary>
public class UICanvas : MonoBehaviour
{
    public List<GameObject> popups = new List<GameObject>();

    public void Init()
    {
        for (int i = 0; i < popups.Count; i++)
        {
            UIManager.Instance.Register((PopupName)Enum.Parse(typeof(PopupName), popups[i].name), popups[i]);
        }
    }
}
