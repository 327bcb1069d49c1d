/*
 * Inventory item asset with a name, icon and default flag; "new" hides the inherited name.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Item", menuName = "Inventory/Item")]
public class Item : ScriptableObject {
	public new string name = "New Item";
	public Sprite icon = null;
	public bool isDefaultItem = false; 
}
