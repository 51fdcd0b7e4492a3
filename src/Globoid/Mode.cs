/*
 * Lists screens passed to GotoMode and music choices passed to PlayMusic.
 */
namespace Globoid
{
    public enum Mode
    {
        Studio,
        MainMenu,
        OptionsMenu,
        Help,
        Wave,
        HighScore,
        End
    }
    public enum MusicType
    {
        Title,
        Wave,
        Stop
    }
}
