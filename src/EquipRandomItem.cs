using UnityEngine;

/// <summary>
/// Add this script on and reference the InvEquipment script in the inspector, and now when
/// you click on this widget it will place a random piece of gear on the character.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Random Item")]
public class EquipRandomItem : MonoBehaviour
{
	public InvEquipment equipment;

	void OnClick ()
	{
		if (equipment == null) return;
		// Picks only from the first database in the list.
		var items = InvDatabase.list[0].items;
		// An empty database leaves the equipment unchanged.
		if (items.Count == 0) return;
		// Quality is drawn from 0 up to, but not including, _LastDoNotUse.
		var maxQuality = (int)InvGameItem.Quality._LastDoNotUse;

		// Randomly pick an item
		var index = Random.Range(0, items.Count);
		var baseItem = items[index];

		// Create a new item
		var gameItem = new InvGameItem(index, baseItem);

		// Set a random quality
		gameItem.quality = (InvGameItem.Quality) Random.Range(0, maxQuality);

		// Set a random item level
		gameItem.itemLevel = NGUITools.RandomRange(baseItem.minItemLevel, baseItem.maxItemLevel);

		// Equip the item
		equipment.Equip(gameItem);
	}
}
