using UnityEngine;

/// <summary>
/// Storage slot -- for each item in the storage, create one of these components.
/// StorageSlot component lets you pick up and drop items from the specified
/// inventory storage in the specified slot. Use it for things like player's
/// inventory, bank, etc.
/// </summary>

[AddComponentMenu("NGUI/Examples/UI Storage Slot")]
public class UIStorageSlot : UIItemSlot
{
	public UIItemStorage storage;
	public int slot = 0;

	// How to retrieve the items
	protected override InvGameItem observedItem { get { return (storage != null) ? storage.GetItem(slot) : null; } }

	// How to replace the items
	protected override InvGameItem Replace (InvGameItem item) { return (storage != null) ? storage.Replace(slot, item) : item; }
}
