/*
 * Maps each PopupName to a registered popup object and toggles it by activating or deactivating
 * it; registering a name again replaces the earlier object.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIManager : MonoBehaviour
{
    static UIManager m_Instance;
    public static UIManager Instance { get => m_Instance; }

    Dictionary<PopupName, GameObject> popups = new Dictionary<PopupName, GameObject>();

    private void Awake()
    {
        m_Instance = this;
    }

    public void Register(PopupName popupName, GameObject popup)
    {
        popups[popupName] = popup;
    }

    public void ShowPopup(PopupName popupName)
    {
        // Indexes directly, so an unregistered name throws KeyNotFoundException, unlike IsShowing,
        // which returns false.
        popups[popupName].SetActive(true);
    }

    public void HidePopup(PopupName popupName)
    {
        popups[popupName].SetActive(false);
    }

    public bool IsShowing(PopupName popupName)
    {
        return popups.ContainsKey(popupName) && popups[popupName].activeSelf;
    }
}
