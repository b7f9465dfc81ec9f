/// <summary>
/// Builds the game's start menu. SoundManager.Start calls it once the sound is ready; the scripts
/// kept here put nothing in it yet.
/// </summary>
public static class MenuMaker
{
    public static void StartMenu()
    {
    }
}
