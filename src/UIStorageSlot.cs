using UnityEngine;

/// <summary>
/// Slot that's meant to be added to the inventory UI.
/// </summary>

[AddComponentMenu("NGUI/Examples/UI Storage Slot")]
public class UIStorageSlot : UIItemSlot
{
	public UIItemStorage storage;
	public int slot;

	/// <summary>
	/// Item the slot should be observing.
	/// </summary>

	protected override InvGameItem observedItem { get { return (storage != null) ? storage.GetItem(slot) : null; } }

	/// <summary>
	/// Retrieve the item from the slot.
	/// </summary>

	protected override InvGameItem Replace (InvGameItem item)
	{
		// With no storage set, the item is handed back unchanged, so the caller keeps it.
		return (storage != null) ? storage.Replace(slot, item) : item;
	}
}
