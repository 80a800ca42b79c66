using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Text;
using Tobii.ISConfig.TecSDK.Common;

namespace Tobii.ISConfig.Common.Utilities.TecSdk
{
    [Flags]
    enum AssemblyCacheFlags
    {
        GAC = 2
    }

    enum CreateAssemblyNameObjectFlags
    {
        CANOF_DEFAULT = 0,
        CANOF_PARSE_DISPLAY_NAME = 0x1,
    }

    [Flags]
    enum AssemblyNameDisplayFlags
    {
        VERSION = 0x01,
        CULTURE = 0x02,
        PUBLIC_KEY_TOKEN = 0x04,
        PROCESSORARCHITECTURE = 0x20,
        RETARGETABLE = 0x80,
        ALL = VERSION | CULTURE | PUBLIC_KEY_TOKEN | PROCESSORARCHITECTURE | RETARGETABLE
    }

    public enum AssemblyCacheUninstallDisposition
    {
        Unknown,
        Uninstalled,
        StillInUse,
        AlreadyUninstalled,
        DeletePending,
        HasInstallReference,
        ReferenceNotFound,
    }

    public enum AssemblyCommitFlags
    {
        Default = 1,
        Force = 2,
    }

    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("e707dcde-d1cd-11d2-bab9-00c04f8eceae")]
    interface IAssemblyCache
    {
        /// UninstallAssembly must be first Function of IAssemblyCache Interface
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int UninstallAssembly(
            [In] int flags,
            [In, MarshalAs(UnmanagedType.LPWStr)] string assemblyName,
            [In] InstallReference refData,
            out AssemblyCacheUninstallDisposition disposition);

        /// QueryAssemblyInfo must be second Function of IAssemblyCache Interface
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int QueryAssemblyInfo(
            [In] int flags,
            [In, MarshalAs(UnmanagedType.LPWStr)] string assemblyName,
            ref AssemblyInfo assemblyInfo);

        [MethodImpl(MethodImplOptions.PreserveSig)]
        int Reserved(
            [In] int flags,
            [In] IntPtr pvReserved,
            out object ppAsmItem,
            [In, MarshalAs(UnmanagedType.LPWStr)] string assemblyName);

        [MethodImpl(MethodImplOptions.PreserveSig)]
        int Reserved(out object ppAsmScavenger);

        [MethodImpl(MethodImplOptions.PreserveSig)]
        int InstallAssembly(
            [In] int flags,
            [In, MarshalAs(UnmanagedType.LPWStr)] string assemblyFilePath,
            [In] InstallReference refData);
    }

    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("CD193BC0-B4BC-11d2-9833-00C04FC31D2E")]
    internal interface IAssemblyName
    {
        [PreserveSig]
        int SetProperty(
            [In]int PropertyId,
            [In]IntPtr pvProperty,
            [In]int cbProperty);

        [PreserveSig]
        int GetProperty(
            [In]int PropertyId,
            [In]IntPtr pvProperty,
            [In, Out]ref int pcbProperty);

        [PreserveSig]
        int Finalize();

        [PreserveSig]
        int GetDisplayName(
            [Out]StringBuilder pDisplayName,
            [In, Out]ref int pccDisplayName,
            [In]int displayFlags);

        [PreserveSig]
        int Reserved(
            [In]ref Guid guid,
            [In]object obj1,
            [In]object obj2,
            [In]String string1,
            [In]Int64 llFlags,
            [In]IntPtr pvReserved,
            [In]int cbReserved,
            [Out]out IntPtr ppv);

        [PreserveSig]
        int GetName(
            [In, Out]ref int pccBuffer,
            [Out]StringBuilder pwzName);

        [PreserveSig]
        int GetVersion([Out]out int versionHi, [Out]out int versionLow);

        [PreserveSig]
        int IsEqual([In]IAssemblyName pAsmName, [In]int cmpFlags);

        [PreserveSig]
        int Clone([Out]out IAssemblyName pAsmName);
    }

    [StructLayout(LayoutKind.Sequential)]
    class InstallReference
    {
        public int cbSize;
        public int flags;
        public Guid guidScheme;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string identifier;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string description;
    }

    [StructLayout(LayoutKind.Sequential)]
    struct AssemblyInfo
    {
        public int cbAssemblyInfo;
        public int assemblyFlags;
        public long assemblySizeInKB;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string currentAssemblyPath;
        public int cchBuf;
    }
}
