namespace SelsaRen.Common.Extensibility.Enums
{
    /// <summary>
    /// The products built on the framework.
    /// </summary>
    public enum SelsaRenProductId
    {
        APPRODUCTVALUE_NONE,
        APPRODUCTVALUE_DECRYPTMSSQL
    }
}
