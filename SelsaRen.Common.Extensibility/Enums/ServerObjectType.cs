namespace SelsaRen.Common.Extensibility.Enums
{
    /// <summary>
    /// The kind of server object an Object Explorer node stands for.
    /// </summary>
    public enum ServerObjectType
    {
        Unknown,
        Parameter,
        StoredProcedure,
        UserDefinedFunction,
        Function,
        View,
        Trigger,
        DatabaseTrigger
    }
}
