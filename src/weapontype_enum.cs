/// <summary>
/// Item kinds WEAPON and AMOR, numbered 0 and 1.
/// </summary>
public enum weapontype {
	WEAPON = 0,
	AMOR = 1
}
