namespace SelsaRen.Common.Extensibility.Enums
{
    /// <summary>
    /// The host program an add-in runs in.
    /// </summary>
    public enum IDE
    {
        VS,
        SSMS
    }
}
