/// <summary>
/// Rate pop-up state; MenuManager reads both from PlayerPrefs on MainScene.
/// </summary>
public static class Rate
{
    public static int alreadyRated;
    public static int appStartedNumber;
}
