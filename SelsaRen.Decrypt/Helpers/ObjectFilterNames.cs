/*
 * String keys for the object filter categories. They are static readonly fields, not constants, so
 * other code reads them at run time instead of copying the values in.
 */
namespace SelsaRen.Decrypt.Helpers
{
    public class ObjectFilterNames
    {
        public static readonly string DdlTriggersString = "DdlTriggers";
        public static readonly string DmlTriggersString = "DmlTriggers";
        public static readonly string EncryptedString = "Encrypted";
        public static readonly string FunctionsString = "Procedures";
        public static readonly string NotEncryptedString = "NotEncrypted";
        public static readonly string ProceduresString = "Functions";
        public static readonly string ViewsString = "Views";
    }
}
