/*
 * Shows one Slot of the inventory that InventoryUIManager.OpenInventory bound it to, and passes
 * pointer clicks, enter and exit to the PlayerCursor bound at the same time. The item property
 * reads the slot's stack anew on each use. So UpdateSlotUI, which Inventory.UpdateInventoryUI
 * calls after each SetItem, shows the count at that moment. An empty stack (count 0 or below, or
 * no ItemData) hides both the icon and the count text.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The UI view of one inventory slot: shows its icon and count, and hands clicks and hover to the
/// cursor
/// </summary>
public class InventorySlot : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler
{
    public Slot slot;
    public PlayerCursor cursor;
    public Image icon;
    public Text countText;

    public Item item
    {
        get { return slot.GetItem(); }
    }

    void Awake()
    {
        icon = GetComponent<Image>();
        countText = GetComponent<Text>();
    }

    public bool HasItem()
    {
        return !item.IsNull();
    }

    /// <summary>
    /// Middle clicks reach neither handler.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        if (eventData.button == PointerEventData.InputButton.Left)
        {
            cursor.OnLeftClick(this);
        }
        else if (eventData.button == PointerEventData.InputButton.Right)
        {
            cursor.OnRightClick(this);
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        cursor.OnHoverItem(gameObject);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        cursor.OnUnHoverItem(gameObject);
    }

    public void UpdateSlotUI()
    {
        icon.enabled = HasItem();
        countText.enabled = HasItem();
        icon.sprite = HasItem() ? (Sprite)Resources.Load(item.internalData.spritePath, typeof(Sprite)) : null;
        countText.text = HasItem() ? item.instanceData.count.ToString() : "";
    }
}
