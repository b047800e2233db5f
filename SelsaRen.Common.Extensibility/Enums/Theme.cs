namespace SelsaRen.Common.Extensibility.Enums
{
    /// <summary>
    /// The host's colour theme.
    /// </summary>
    public enum Theme
    {
        LightTheme,
        DarkTheme,
        BlueTheme
    }
}
