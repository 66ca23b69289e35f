using UnityEngine;

/// <summary>
/// This script is a good way to replace gear on a character at runtime.
/// Attach to some game object -- most likely your player character.
/// In the inspector, you need to list IDs of the items you want to have equipped on game start.
/// You obviously want those items in your database, or else this script is useless.
/// An alternative if you don't want them immediately added to the inventory is to instantiate
/// those items some other way and then call equipment's Equip(item).
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Items")]
public class EquipItems : MonoBehaviour
{
	public int[] itemIDs;

	/// <summary>
	/// Equips the listed items once, then removes this component.
	/// </summary>
	void Start ()
	{
		if (itemIDs != null && itemIDs.Length > 0)
		{
			var eq = GetComponent<InvEquipment>();
			// Adds the equipment component when the object has none.
			if (eq == null) eq = gameObject.AddComponent<InvEquipment>();
			var maxQuality = (int)InvGameItem.Quality._LastDoNotUse;

			// Unknown IDs are logged and skipped, and the remaining items are still equipped.
			for (int i = 0, imax = itemIDs.Length; i < imax; ++i)
			{
				var ID = itemIDs[i];
				var bi = InvDatabase.FindByID(ID);

				if (bi != null)
				{
					var item = new InvGameItem(ID, bi);
					// The integer Random.Range excludes its upper bound, so _LastDoNotUse itself
					// is never picked.
					item.quality = (InvGameItem.Quality) Random.Range(0, maxQuality);
					item.itemLevel = NGUITools.RandomRange(bi.minItemLevel, bi.maxItemLevel);
					eq.Equip(item);
				}
				else Debug.LogWarning("Can't resolve the item ID of " + ID);
			}
		}
		// Removes only this component, so Start's work runs once.
		Destroy(this);
	}
}
