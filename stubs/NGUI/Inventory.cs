// Stand-in for the NGUI inventory example classes: a small item database, equipment and storage.
using System.Collections.Generic;
using UnityEngine;

// A UI slot showing one item; a click picks the item up or puts the held one down (swapping).
public abstract class UIItemSlot : MonoBehaviour
{
    public static InvGameItem draggedItem;
    public UILabel label;

    protected abstract InvGameItem observedItem { get; }
    protected abstract InvGameItem Replace(InvGameItem item);

    protected void Update()
    {
        // Only the label is updated here. The NGUI example slot also sets its icon and background
        // from the item.
        if (label != null) { var item = observedItem; label.text = item != null ? item.name : ""; }
    }

    protected void OnClick()
    {
        if (!enabled) return;
        // In this stub a click is the only way to move an item. The NGUI example slot can also
        // pick items up and drop them by dragging.
        if (draggedItem != null) draggedItem = Replace(draggedItem);
        else if (observedItem != null) draggedItem = Replace(null);
    }
}

public class UIItemStorage : MonoBehaviour
{
    public int maxItemCount = 8;
    public List<InvGameItem> items = new List<InvGameItem>();

    public InvGameItem GetItem(int slot) => slot >= 0 && slot < items.Count ? items[slot] : null;

    public InvGameItem Replace(int slot, InvGameItem item)
    {
        if (slot < 0 || slot >= maxItemCount) return item;
        while (items.Count <= slot) items.Add(null);
        var prev = items[slot];
        items[slot] = item;
        return prev;
    }
}

public class InvEquipment : MonoBehaviour
{
    readonly InvGameItem[] mItems = new InvGameItem[(int)InvBaseItem.Slot._LastDoNotUse];

    public InvGameItem[] equippedItems => mItems;

    // Puts item (null: nothing) in slot and returns what was there; an item for another slot is refused (returned).
    public InvGameItem Replace(InvBaseItem.Slot slot, InvGameItem item)
    {
        var bi = item != null ? item.baseItem : null;
        if (slot == InvBaseItem.Slot.None || slot >= InvBaseItem.Slot._LastDoNotUse || (bi != null && bi.slot != slot)) return item;
        var prev = mItems[(int)slot];
        mItems[(int)slot] = item;
        var prefab = bi != null ? bi.attachment : null;
        // The attachment points (the app's InvAttachmentPoint: a `slot` field and Attach(GameObject)) live outside this assembly.
        foreach (var mb in GetComponentsInChildren<MonoBehaviour>())
        {
            var t = mb.GetType();
            var f = t.GetField("slot");
            var attach = t.GetMethod("Attach", new[] { typeof(GameObject) });
            if (f != null && attach != null && f.GetValue(mb) is InvBaseItem.Slot s && s == slot) attach.Invoke(mb, new object[] { prefab });
        }
        return prev;
    }

    public InvGameItem Equip(InvGameItem item)
    {
        if (item == null || item.baseItem == null) return item;
        return Replace(item.baseItem.slot, item);
    }

    public InvGameItem GetItem(InvBaseItem.Slot slot) =>
        slot > InvBaseItem.Slot.None && slot < InvBaseItem.Slot._LastDoNotUse ? mItems[(int)slot] : null;
}

public class InvDatabase : MonoBehaviour
{
    static readonly List<InvDatabase> mList = new List<InvDatabase>();
    public int databaseID;
    public List<InvBaseItem> items = new List<InvBaseItem>();

    public static InvDatabase[] list { get { mList.RemoveAll(d => d == null); return mList.ToArray(); } }

    protected void OnEnable() { if (!mList.Contains(this)) mList.Add(this); }
    protected void OnDisable() => mList.Remove(this);

    // id32: database id in the upper 16 bits, the item's id16 in the lower 16.
    public static InvBaseItem FindByID(int id32)
    {
        int db = id32 >> 16, id = id32 & 0xFFFF;
        foreach (var d in list)
            if (d.databaseID == db)
                foreach (var bi in d.items)
                    if (bi != null && bi.id16 == id) return bi;
        return null;
    }
}

[System.Serializable]
public class InvBaseItem
{
    public enum Slot { None, Weapon, Shield, Body, Shoulder, Bracers, Boots, Trinket, _LastDoNotUse }
    public int id16;
    public string name;
    public Slot slot;
    public int minItemLevel = 1;
    public int maxItemLevel = 50;
    public GameObject attachment;
}

[System.Serializable]
public class InvGameItem
{
    public enum Quality { Broken, Cursed, Damaged, Worn, Sturdy, Polished, Improved, Crafted, Superior, Enchanted, Epic, Legendary, _LastDoNotUse }
    public int id;
    public InvBaseItem baseItem;
    public Quality quality = Quality.Sturdy;
    public int itemLevel = 1;

    public InvGameItem(int id, InvBaseItem bi) { this.id = id; baseItem = bi; }

    public string name => baseItem == null ? null : quality + " " + baseItem.name;
}
