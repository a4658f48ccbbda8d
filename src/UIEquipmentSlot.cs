using UnityEngine;

/// <summary>
/// This examples show how an item slot can be used for equipment:
/// 1. When the player clicks on the slot, an item gets removed and put into the cursor.
/// 2. The player can then drop it into his or her inventory, right back into the equipment slot, or another equipment
///    slot that accepts the same type of item (for example "Ring").
/// </summary>

[AddComponentMenu("NGUI/Examples/UI Equipment Slot")]
public class UIEquipmentSlot : UIItemSlot
{
	public InvEquipment equipment;
	public InvBaseItem.Slot slot;

	// Item in the equipment slot
	protected override InvGameItem observedItem { get { return (equipment != null) ? equipment.GetItem(slot) : null; } }

	// Helper function that equips the specified item
	protected override InvGameItem Replace (InvGameItem item) { return (equipment != null) ? equipment.Replace(slot, item) : item; }
}
