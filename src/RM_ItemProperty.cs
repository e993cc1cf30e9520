using System.Collections.Generic;

/// <summary>
/// The items the player owns (RM_Common.ItemProperty.items, filled from the bag reply by
/// RM_BagRequest.bagRequest) and the items used in the current run.
/// </summary>
public class RM_ItemProperty {

	public class Item {
		public byte itemId;
		public int itemCount;
	}

	/// <summary>
	/// When an item is used in a run: the autoUse value of its row in Config/item.
	/// </summary>
	public enum ItemType : byte {
		MIDDLE_FOCUS = 1,	// used at the start of the run, before the rushes
		MIDDLE_RUSH = 2,	// rush used at the start of the run
		MANUAL = 3,			// offered at the start of the run (RM_OpeningItem)
		AUTO = 4,			// used at once when the runner dies
		END_TOYS = 5,		// offered when the runner dies (RM_EndingItem)
	}

	/// <summary>
	/// Item ids of the run items (the prepare screen sells 11 to 19).
	/// </summary>
	public enum AutoItemId : byte {
		AUTO_RELAYRUNNER = 12,
		AUTO_SHIELD = 13,
		AUTO_LITTLE_RUSH = 14,
		AUTO_MIDDLE_RUSH = 15,
		AUTO_GOOD_RUSH = 16,
		AUTO_SUPER_RUSH = 17,
		MANUAL_CANDY = 18,
	}

	public Item[] items = new Item[0];

	private List<Item> usedItems = new List<Item>();

	/// <summary>
	/// The owned item with this id. An item not owned yet is added with count 0, as
	/// RM_DataManager.GetItem does for the save, so callers can add to or read its count.
	/// </summary>
	public static Item GetItem(byte id) {
		RM_ItemProperty property = RM_Common.ItemProperty;
		foreach(Item item in property.items) {
			if(item.itemId == id) {
				return item;
			}
		}
		Item newItem = new Item();
		newItem.itemId = id;
		newItem.itemCount = 0;
		System.Array.Resize(ref property.items, property.items.Length + 1);
		property.items[property.items.Length - 1] = newItem;
		return newItem;
	}

	public static void addItem(byte id, int count) {
		GetItem(id).itemCount += count;
	}

	public static RM_Config.Item GetItemConfig(byte id) {
		return RM_ConfigItem.GetConfigItem(id);
	}

	/// <summary>
	/// The owned items (count above 0) whose config autoUse is type, in config order.
	/// </summary>
	public static List<Item> GetItemByType(byte type) {
		List<Item> list = new List<Item>();
		foreach(RM_Config.Item config in RM_ConfigItem.GetConfigItemsByType(type)) {
			foreach(Item item in RM_Common.ItemProperty.items) {
				if(item.itemId == config.ItemID && item.itemCount > 0) {
					list.Add(item);
					break;
				}
			}
		}
		return list;
	}

	/// <summary>
	/// Counts one use of the item in this run. The owned count is not changed here.
	/// </summary>
	public void addUsedItem(byte id) {
		foreach(Item item in usedItems) {
			if(item.itemId == id) {
				item.itemCount++;
				return;
			}
		}
		Item used = new Item();
		used.itemId = id;
		used.itemCount = 1;
		usedItems.Add(used);
	}

	public void clearUsedItems() {
		usedItems.Clear();
	}

	/// <summary>
	/// The items used in this run, one entry per id with the number of uses, in order of first use.
	/// </summary>
	public List<Item> usedItemToList() {
		return new List<Item>(usedItems);
	}
}
