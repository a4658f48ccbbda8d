// Small working replacement for the NGUI inventory example's classes, written from the callers in
// src/: item definitions, databases, equipment with attachment points, storage, and item slots
// that swap their item with the one held on the cursor.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Serializable]
public class InvBaseItem
{
	public enum Slot { None, Weapon, Shield, Head, Body, Hands, Feet, Ring }

	public int id;
	public string name;
	public Slot slot;
	public int minItemLevel = 1;
	public int maxItemLevel = 50;
	/// <summary>The prefab shown at the equipment's attachment point for the slot.</summary>
	public GameObject attachment;
}

public class InvGameItem
{
	public enum Quality { Poor, Common, Fine, Good, Great, Superb, Rare, Choice, Masterwork, Heroic, Mythic, Legendary }

	public InvBaseItem baseItem;
	public Quality quality = Quality.Common;
	public int itemLevel = 1;

	public InvGameItem(int id, InvBaseItem baseItem)
	{
		this.baseItem = baseItem;
	}

	public override string ToString() { return quality + " " + baseItem.name + " (level " + itemLevel + ")"; }
}

public class InvDatabase : MonoBehaviour
{
	/// <summary>The databases in the scene.</summary>
	public static List<InvDatabase> list = new List<InvDatabase>();

	public List<InvBaseItem> items = new List<InvBaseItem>();

	void OnEnable() { list.Add(this); }

	void OnDisable() { list.Remove(this); }

	public static InvBaseItem FindByID(int id) { return list.SelectMany(db => db.items).FirstOrDefault(item => item.id == id); }
}

public class InvEquipment : MonoBehaviour
{
	readonly Dictionary<InvBaseItem.Slot, InvGameItem> items = new Dictionary<InvBaseItem.Slot, InvGameItem>();

	public InvGameItem Equip(InvGameItem item) { return item == null ? null : Replace(item.baseItem.slot, item); }

	/// <summary>
	/// Puts the item into the slot and returns the one it held. An item for another slot is
	/// refused and returned. The slot's attachment points show the new item's prefab.
	/// </summary>
	public InvGameItem Replace(InvBaseItem.Slot slot, InvGameItem item)
	{
		if (item != null && item.baseItem.slot != slot) return item;
		var previous = GetItem(slot);
		items[slot] = item;
		foreach (var point in GetComponentsInChildren<InvAttachmentPoint>(true))
			if (point.slot == slot) point.Attach(item != null ? item.baseItem.attachment : null);
		return previous;
	}

	public InvGameItem GetItem(InvBaseItem.Slot slot) { return items.TryGetValue(slot, out var item) ? item : null; }
}

public class UIItemStorage : MonoBehaviour
{
	public int maxItemCount = 8;
	readonly List<InvGameItem> items = new List<InvGameItem>();

	public InvGameItem GetItem(int slot) { return slot < items.Count ? items[slot] : null; }

	/// <summary>Puts the item at the index and returns the one it held; past maxItemCount the item is refused.</summary>
	public InvGameItem Replace(int slot, InvGameItem item)
	{
		if (slot < 0 || slot >= maxItemCount) return item;
		while (items.Count <= slot) items.Add(null);
		var previous = items[slot];
		items[slot] = item;
		return previous;
	}
}

public abstract class UIItemSlot : MonoBehaviour
{
	/// <summary>The item held on the cursor.</summary>
	public static InvGameItem draggedItem;

	/// <summary>Shows the slot's item.</summary>
	public UILabel label;

	protected abstract InvGameItem observedItem { get; }

	protected abstract InvGameItem Replace(InvGameItem item);

	/// <summary>Swaps the slot's item with the item held on the cursor.</summary>
	void OnClick() { draggedItem = Replace(draggedItem); }

	void Update()
	{
		if (label) label.text = observedItem != null ? observedItem.ToString() : "";
	}
}
