using UnityEngine;

/// <summary>
/// This examples shows how to make an inventory slot that the player can place items in, take out, swap items, etc.
/// You can easily adapt this to be used for crafting, chests, vendors, etc.
/// </summary>

[AddComponentMenu("NGUI/Examples/UI Storage Slot")]
public class UIStorageSlot : UIItemSlot
{
	public UIItemStorage storage;
	public int slot = 0;
	/// <summary>
	/// The slot index is passed to storage. With no storage assigned, the slot reads as empty.
	/// </summary>
	protected override InvGameItem observedItem { get { return (storage != null) ? storage.GetItem(slot) : null; } }
	/// <summary>
	/// Without storage, the item passes back unchanged.
	/// </summary>
	protected override InvGameItem Replace (InvGameItem item) { return (storage != null) ? storage.Replace(slot, item) : item; }
}
