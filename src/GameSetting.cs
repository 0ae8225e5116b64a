/// <summary>
/// Constants for the main scene name and two external link strings.
/// </summary>
public class GameSetting
{
    public const string MainScene = "main2";
    public const string ReviewUrl = "http://onesto.re/0000000000";
    public const string PollUrl = "https://docs.google.com/forms/d/FORM_ID_PLACEHOLDER/viewform?edit_requested=true";
}
