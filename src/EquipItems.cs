using UnityEngine;
  
/// <summary>
/// Simple script that adds items to the equipment upon the game's start. The script exists for testing purposes.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Items")]
public class EquipItems : MonoBehaviour
{
	/// <summary>
	/// ID of the items to equip.
	/// </summary>

	public int[] itemIDs;

	void Start ()
	{
		if (itemIDs != null && itemIDs.Length > 0)
		{
			InvEquipment eq = GetComponent<InvEquipment>();

			// If the player doesn't have an equipment component, add one
			if (eq == null) eq = gameObject.AddComponent<InvEquipment>();

			// Number of quality choices
			int maxQuality = 12;

			for (int i = 0, imax = itemIDs.Length; i < imax; ++i)
			{
				// Get the item ID
				int itemID = itemIDs[i];

				// Find the corresponding prefab
				InvBaseItem baseItem = InvDatabase.FindByID(itemID);

				// Unknown IDs are skipped with a warning, and the remaining IDs are still
				// equipped.
				if (baseItem != null)
				{
					// Create the item
					InvGameItem item = new InvGameItem(itemID, baseItem);

					// Randomize the quality
					item.quality = (InvGameItem.Quality)Random.Range(0, maxQuality);

					// Randomize the item level requirement
					item.itemLevel = NGUITools.RandomRange(baseItem.minItemLevel, baseItem.maxItemLevel);

					// Equip the item
					eq.Equip(item);
				}
				else Debug.LogWarning("Can't resolve the item ID of " + itemID);
			}
		}
		// Removes only this component, not the game object, so equipping happens once. It also
		// runs when itemIDs is empty.
		Destroy (this);
	}
}
