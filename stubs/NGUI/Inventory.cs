// Stand-in for NGUI's inventory example classes (InvBaseItem, InvGameItem, InvDatabase, InvEquipment, UIItemStorage, UIItemSlot, NGUITools): small working replacement.
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class InvBaseItem
{
    public enum Slot { None, Weapon, Shield, Body, Shoulder, Bracers, Boots, Trinket }

    public int id16;
    public string name;
    public Slot slot = Slot.None;
    public int minItemLevel = 1;
    public int maxItemLevel = 50;
    public GameObject attachment;
}

[Serializable]
public class InvGameItem
{
    public enum Quality { Broken, Cursed, Damaged, Worn, Sturdy, Polished, Improved, Crafted, Superior, Enchanted, Epic, Legendary }

    public int id;
    public InvBaseItem baseItem;
    public Quality quality = Quality.Sturdy;
    public int itemLevel = 1;

    public InvGameItem(int id, InvBaseItem bi)
    {
        this.id = id;
        baseItem = bi;
    }
}

// An item database; every enabled one is in the static list.
public class InvDatabase : MonoBehaviour
{
    public static List<InvDatabase> list { get; } = new List<InvDatabase>();

    public List<InvBaseItem> items = new List<InvBaseItem>();

    static InvDatabase()
    {
        EngineHost.Resetting += () => list.Clear();
    }

    void OnEnable() { list.Add(this); }
    void OnDisable() { list.Remove(this); }

    public static InvBaseItem FindByID(int id)
    {
        foreach (InvDatabase db in list)
        {
            foreach (InvBaseItem item in db.items)
            {
                if (item != null && item.id16 == id) return item;
            }
        }
        return null;
    }
}

// What a character wears: one item per slot; equipped models go to the InvAttachmentPoint children of the slot.
public class InvEquipment : MonoBehaviour
{
    readonly InvGameItem[] mItems = new InvGameItem[7];

    // Null when the item has no slot; otherwise the item it replaced.
    public InvGameItem Equip(InvGameItem item)
    {
        if (item == null || item.baseItem == null || item.baseItem.slot == InvBaseItem.Slot.None) return null;
        return Replace(item.baseItem.slot, item);
    }

    // An item that does not belong in this slot (or the slot None) is handed back unchanged.
    public InvGameItem Replace(InvBaseItem.Slot slot, InvGameItem item)
    {
        if (slot == InvBaseItem.Slot.None) return item;
        if (item != null && (item.baseItem == null || item.baseItem.slot != slot)) return item;
        int index = (int)slot - 1;
        InvGameItem prev = mItems[index];
        mItems[index] = item;
        GameObject model = (item != null) ? item.baseItem.attachment : null;
        // InvAttachmentPoint is the game's own script, out of this project's reach: found by name.
        foreach (MonoBehaviour point in GetComponentsInChildren<MonoBehaviour>())
        {
            Type type = point.GetType();
            if (type.Name == "InvAttachmentPoint" && Equals(type.GetField("slot").GetValue(point), slot))
            {
                type.GetMethod("Attach").Invoke(point, new object[] { model });
            }
        }
        return prev;
    }

    public InvGameItem GetItem(InvBaseItem.Slot slot)
    {
        return (slot == InvBaseItem.Slot.None) ? null : mItems[(int)slot - 1];
    }
}

// A row of storage places, maxItemCount long.
public class UIItemStorage : MonoBehaviour
{
    public int maxItemCount = 8;

    readonly List<InvGameItem> mItems = new List<InvGameItem>();

    public List<InvGameItem> items
    {
        get
        {
            while (mItems.Count < maxItemCount) mItems.Add(null);
            return mItems;
        }
    }

    public InvGameItem GetItem(int slot)
    {
        return (slot >= 0 && slot < items.Count) ? mItems[slot] : null;
    }

    // Out of range the item is handed back unchanged.
    public InvGameItem Replace(int slot, InvGameItem item)
    {
        if (slot < 0 || slot >= items.Count) return item;
        InvGameItem prev = mItems[slot];
        mItems[slot] = item;
        return prev;
    }
}

// A clickable slot: a click swaps the item held by the pointer with the slot's item.
public abstract class UIItemSlot : MonoBehaviour
{
    public static InvGameItem heldItem { get; private set; }

    protected abstract InvGameItem observedItem { get; }
    protected abstract InvGameItem Replace(InvGameItem item);

    static UIItemSlot()
    {
        EngineHost.Resetting += () => heldItem = null;
    }

    protected virtual void OnClick()
    {
        if (heldItem != null) heldItem = Replace(heldItem);
        else if (observedItem != null) heldItem = Replace(null);
    }
}

public static class NGUITools
{
    // Both ends included.
    public static int RandomRange(int min, int max)
    {
        if (min >= max) return min;
        return UnityEngine.Random.Range(min, max + 1);
    }
}
