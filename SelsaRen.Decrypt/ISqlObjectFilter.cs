/*
 * Describes which object classes to load and whether to load only encrypted objects.
 */
namespace SelsaRen.Decrypt
{
    public interface ISqlObjectFilter
    {
        SelsaRen.Common.Scripting.SqlObjClass[] Classes { get; }
        bool LoadEncryptedOnly { get; }
    }
}
