/*
 * Contract for options pages that load and save against a project and settings, tracking whether
 * loading happened.
 */
using SelsaRen.Decrypt.Models;

namespace SelsaRen.Decrypt.Controls
{
    internal interface IOptionsSupport
    {
        bool LoadData();
        bool SaveData();
        bool IsLoaded { get; set; }
        Project Project { get; set; }
        Settings Settings { get; set; }
    }
}
