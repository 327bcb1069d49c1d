/// <summary>
/// Two slot kinds, with Weapon as value 0 and Armor as 1.
/// </summary>
public enum EquipmentSlot { Weapon, Armor }
