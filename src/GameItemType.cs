/// <summary>
/// Kind of game item: Weapon or Ammor, with the values 0 and 1.
/// </summary>
public enum GameItemType {
	Weapon,
	Ammor
}
