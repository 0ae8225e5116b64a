/// <summary>
/// Global flag, set while a CTutorialController is enabled and cleared when one is destroyed.
/// </summary>
public static class TutorialMode {
	public static bool active = false;
}
