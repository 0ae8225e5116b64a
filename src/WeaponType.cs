/// <summary>
/// Weapon kinds; Axe and Sword follow as 2 and 3.
/// </summary>
public enum WeaponType {
	Weapon = 0,
	Armor = 1,
	Axe,
	Sword
}
