/*
 * Item asset that adds an equipment slot plus armor and damage modifiers.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Equipment", menuName = "Inventory/Equipment")]
public class Equipment : Item
{
	public EquipmentSlot equipSlot;

	public int armorModifier;
	public int damageModifier;
}
