using UnityEngine;

/// <summary>
/// Equipment slot -- for each slot set, create one of these components.
/// EquipmentSlot component lets you pick up and drop items from the specified
/// equipment onto the specified slot on a player. It's a convenient way to set
/// up a player gear slot.
/// </summary>

[AddComponentMenu("NGUI/Examples/UI Equipment Slot")]
public class UIEquipmentSlot : UIItemSlot
{
	public InvEquipment equipment;
	public InvBaseItem.Slot slot;

	// How to retrieve the items
	protected override InvGameItem observedItem { get { return (equipment != null) ? equipment.GetItem(slot) : null; } }

	// How to replace the items
	protected override InvGameItem Replace (InvGameItem item) { return (equipment != null) ? equipment.Replace(slot, item) : item; }
}
