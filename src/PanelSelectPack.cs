/*
 * Lists the packs of one pack type as a vertical column of items and shows the player's total
 * stars. Each enable rebuilds the list for GameManager's packType. After a purchase, UnlockPackage
 * refreshes one existing item in place.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class PanelSelectPack : MonoBehaviour
{
    public GameObject packItemPrefab;
    public RectTransform content;
    public GameObject anchor;

    public List<Sprite> itemSprite;
    public List<Sprite> borderSprite;

    public Text textStar;
    List<SelectPackItem> selectPackItems = new List<SelectPackItem>();

    private void OnEnable()
    {
        textStar.text = PackageManager.Instance.GetAllStar().ToString();
        Setup(GameManager.Instance.packType);

    }

    public void Setup(PackType type)
    {
        for (int i = 0; i < selectPackItems.Count; i++)
        {
            Destroy(selectPackItems[i].gameObject);
        }
        selectPackItems.Clear();


        // One row per pack, 260 apart. The content height is rows × 260, and the scroll returns to
        // the top.
        int rows = PackageManager.Instance.GetPackCount(type);
        float rowStep = 260;



        content.sizeDelta = new Vector2(content.sizeDelta.x, rows * rowStep);
        content.transform.localPosition = Vector3.zero;
        
        for (int i = 0; i < rows; i++)
        {
            GameObject item = Instantiate(packItemPrefab);

            item.transform.SetParent(content.transform);
            item.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            item.transform.localPosition = new Vector3(anchor.transform.localPosition.x, anchor.transform.localPosition.y - (i ) * rowStep, 0);

            SelectPackItem it = item.GetComponent<SelectPackItem>();
            // Pack ids are 1-based, so item i is pack i + 1. The star text appends a fixed /180.
            it.Setup(i + 1, PackageManager.Instance.GetPackDisplayName(type, i + 1), PackageManager.Instance.GetPackStar(type, i + 1) + "/180");
            // Both the sprite list and the border list are indexed by the PackType value.
            it.sprite.sprite = itemSprite[(int)type];
            it.border.sprite = borderSprite[(int)type];
            selectPackItems.Add(it);
        }
    }
    
    public void UnlockPackage(PackType packType, int id)
    {
        // Maps the 1-based id to list index id - 1. Running Setup again re-reads the lock state
        // from PackageManager.
        selectPackItems[id - 1].Setup(id, PackageManager.Instance.GetPackDisplayName(packType, id), PackageManager.Instance.GetPackStar(packType, id) + "/180");
    }
}
