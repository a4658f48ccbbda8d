using UnityEngine;

/// <summary>
/// Click on this object to equip a random item from the database.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Random Item")]
public class EquipRandomItem : MonoBehaviour
{
	public InvEquipment equipment;

	void OnClick ()
	{
		if (equipment == null) return;

		// Only the first database is used.
		var items = InvDatabase.list[0].items;
		if (items.Count == 0) return;

		// Get the max quality to choose from
		var maxQuality = 12;

		// Get a random item
		int index = Random.Range(0, items.Count);
		InvBaseItem baseItem = items[index];

		// Create an item
		InvGameItem item = new InvGameItem(index, baseItem);

		// Chance to get a high quality item varies greatly depending on your game's mechanics
		item.quality = (InvGameItem.Quality)Random.Range(0, maxQuality);

		// The rest of the code is entirely optional. Stats are generated based on item's item level.
		item.itemLevel = NGUITools.RandomRange(baseItem.minItemLevel, baseItem.maxItemLevel);
		equipment.Equip(item);
	}
}
