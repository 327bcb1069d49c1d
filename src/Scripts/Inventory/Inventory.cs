/*
 * Singleton item list capped at 12 slots. Add and Remove notify onItemChangedCallback after a
 * change.
 */
using System.Collections.Generic;
using UnityEngine;

public class Inventory : MonoBehaviour
{

	public delegate void OnItemChanged();
	public OnItemChanged onItemChangedCallback;

	private int slots = 12;
	public List<Item> items = new List<Item>();

	public static Inventory instance;

	private void Awake()
	{
		// A later copy logs a warning and leaves the first instance in place.
		if (instance != null)
		{
			Debug.LogWarning("More than one instance of inventory found!");
			return;
		}
		instance = this;
	}

	// Add a new item if there is enough room
	public bool Add(Item item)
	{
		// Default items return true without being stored or using a slot.
		if (!item.isDefaultItem)
		{
			// With 12 items held, the 13th is refused and the call returns false.
			if (items.Count >= slots)
			{
				Debug.Log("Not enough inventory space");
				return false;
			}

			items.Add(item);

			if (onItemChangedCallback != null)
				onItemChangedCallback.Invoke();
		}

		return true;
	}

	public void Remove(Item item)
	{
		// The callback fires even when the item was not in the list.
		items.Remove(item);

		if (onItemChangedCallback != null)
			onItemChangedCallback.Invoke();
	}

}
