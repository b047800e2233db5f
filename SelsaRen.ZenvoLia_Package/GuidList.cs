namespace SelsaRen.ZenvoLia_Package
{
    using System;

    /// <summary>
    /// Helper class that exposes all GUIDs used across VS Package.
    /// </summary>
    internal static class GuidList
    {
        /// <summary>
        /// The package class's Guid attribute uses this value. Changing it gives the package a new
        /// identity to register.
        /// </summary>
        public const string guidZenvoLia_PackagePkgString = "2633e3ed-2971-4602-a052-9a1e612a7d37";
        public const string guidZenvoLia_PackageCmdSetString = "64899497-4170-4f7a-98a1-a5882366ac94";
        /// <summary>
        /// This is parsed once from the string constant above, so both forms always agree.
        /// </summary>
        public static readonly Guid guidZenvoLia_PackageCmdSet = new Guid(guidZenvoLia_PackageCmdSetString);
    };
}
