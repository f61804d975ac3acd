using UnityEngine;

/// <summary>
/// Simple script that equips a random item when you click on the object.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Random Item")]
public class EquipRandomItem : MonoBehaviour
{
	public InvEquipment equipment;

	void OnClick ()
	{
		if (equipment == null) return;

		// Use the first database
		var items = InvDatabase.list[0].items;
		if (items.Count == 0) return;
		int maxQuality = 12;

		// Pick a random item ID
		var id = Random.Range(0, items.Count);
		// The random index into the first database is also passed as the item ID.
		var baseItem = items[id];

		// Create the item
		var gi = new InvGameItem(id, baseItem);

		// Randomize the quality
		gi.quality = (InvGameItem.Quality)Random.Range(0, maxQuality);

		// Randomize the item level
		gi.itemLevel = NGUITools.RandomRange(baseItem.minItemLevel, baseItem.maxItemLevel);

		// Equip the item
		equipment.Equip(gi);
	}
}
