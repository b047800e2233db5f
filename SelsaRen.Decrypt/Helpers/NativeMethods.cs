using SelsaRen.Common.MsSQL.Db;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;

namespace SelsaRen.Decrypt.Helpers
{
    internal static class NativeMethods
    {
        [DllImport("shell32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr ILCreateFromPath([MarshalAs(UnmanagedType.LPTStr)] string pszPath);
        [DllImport("shell32.dll", ExactSpelling = true)]
        public static extern int SHOpenFolderAndSelectItems(IntPtr pidlFolder, uint cidl, [In][MarshalAs(UnmanagedType.LPArray)] IntPtr[] apidl, uint dwFlags);
        [DllImport("shell32.dll")]
        public static extern void ILFree(IntPtr pidl);
        /// <summary>
        /// Opens an Explorer window on the folder with the given files selected. Each path is
        /// turned into a shell item ID list first, because SHOpenFolderAndSelectItems takes ID
        /// lists, not paths. The ID lists are freed afterwards.
        /// </summary>
        public static void OpenFolderAndSelectFiles(string folder, string[] filesToSelect)
        {
            IntPtr pidlFolder = NativeMethods.ILCreateFromPath(folder);
            IntPtr[] fileIdLists = new IntPtr[filesToSelect.Length];
            for (int i = 0; i < filesToSelect.Length; i++)
            {
                fileIdLists[i] = NativeMethods.ILCreateFromPath(filesToSelect[i]);
            }
            // The count passed here must equal the length of fileIdLists.
            NativeMethods.SHOpenFolderAndSelectItems(pidlFolder, (uint)filesToSelect.Length, fileIdLists, 0u);
            NativeMethods.ILFree(pidlFolder);
            foreach (IntPtr pidl in fileIdLists)
            {
                NativeMethods.ILFree(pidl);
            }
        }
        /// <summary>
        /// Managed declaration of the shell link COM interface. Methods must stay in vtable order,
        /// and PreserveSig returns the HRESULT instead of throwing.
        /// </summary>
        [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("000214F9-0000-0000-C000-000000000046")]
        public interface IShellLinkW
        {
            [MethodImpl(MethodImplOptions.PreserveSig)]
            int GetPath(StringBuilder pszFile, int cch, [In][Out] ref NativeMethods.WIN32_FIND_DATAW pfd, uint fFlags);
            [MethodImpl(MethodImplOptions.PreserveSig)]
            int GetIDList(out IntPtr ppidl);
            [MethodImpl(MethodImplOptions.PreserveSig)]
            int SetIDList([In] ref IntPtr pidl);
            [MethodImpl(MethodImplOptions.PreserveSig)]
            int GetDescription(StringBuilder pszName, int cch);
            [MethodImpl(MethodImplOptions.PreserveSig)]
            int SetDescription([MarshalAs(UnmanagedType.LPWStr)] string pszName);
            [MethodImpl(MethodImplOptions.PreserveSig)]
            int GetWorkingDirectory(StringBuilder pszDir, int cch);
            [MethodImpl(MethodImplOptions.PreserveSig)]
            int SetWorkingDirectory([MarshalAs(UnmanagedType.LPWStr)] string pszDir);
            [MethodImpl(MethodImplOptions.PreserveSig)]
            int GetArguments(StringBuilder pszArgs, int cch);
            [MethodImpl(MethodImplOptions.PreserveSig)]
            int SetArguments([MarshalAs(UnmanagedType.LPWStr)] string pszArgs);
            [MethodImpl(MethodImplOptions.PreserveSig)]
            int GetHotkey(out ushort pwHotkey);
            [MethodImpl(MethodImplOptions.PreserveSig)]
            int SetHotkey(ushort wHotkey);
            [MethodImpl(MethodImplOptions.PreserveSig)]
            int GetShowCmd(out int piShowCmd);
            [MethodImpl(MethodImplOptions.PreserveSig)]
            int SetShowCmd(int iShowCmd);
            [MethodImpl(MethodImplOptions.PreserveSig)]
            int GetIconLocation(StringBuilder pszIconPath, int cch, out int piIcon);
            [MethodImpl(MethodImplOptions.PreserveSig)]
            int SetIconLocation([MarshalAs(UnmanagedType.LPWStr)] string pszIconPath, int iIcon);
            [MethodImpl(MethodImplOptions.PreserveSig)]
            int SetRelativePath([MarshalAs(UnmanagedType.LPWStr)] string pszPathRel, uint dwReserved);
            [MethodImpl(MethodImplOptions.PreserveSig)]
            int Resolve(IntPtr hwnd, uint fFlags);
            [MethodImpl(MethodImplOptions.PreserveSig)]
            int SetPath([MarshalAs(UnmanagedType.LPWStr)] string pszFile);
        }
        /// <summary>
        /// Layout must match the native Unicode find-data structure. The fixed string sizes 260 and
        /// 14 set the marshalled size.
        /// </summary>
        [BestFitMapping(false), Serializable, StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct WIN32_FIND_DATAW
        {
            public uint dwFileAttributes;
            public System.Runtime.InteropServices.ComTypes.FILETIME ftCreationTime;
            public System.Runtime.InteropServices.ComTypes.FILETIME ftLastAccessTime;
            public System.Runtime.InteropServices.ComTypes.FILETIME ftLastWriteTime;
            public uint nFileSizeHigh;
            public uint nFileSizeLow;
            public uint dwReserved0;
            public uint dwReserved1;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string cFileName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 14)]
            public string cAlternateFileName;
        }
    }
}
