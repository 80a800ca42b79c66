/*
 * Checks whether an SDK assembly is in the Global Assembly Cache, and creates a proxy type by name
 * through reflection. IsInstalled gets an assembly cache COM object from fusion.dll and queries
 * SdkAssemblyName. CreateTecSdk loads ProxyAssemblyName and instantiates ProxyTypeName. Nothing in
 * the class ties the two together, so CreateTecSdk can run even when IsInstalled is false. The
 * other types are interop declarations whose layouts and method order mirror the native API.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Text;
using Tobii.ISConfig.TecSDK.Common;

namespace Tobii.ISConfig.Common.Utilities.TecSdk
{
    /// <summary>
    /// An eye tracking SDK that one of the proxies is built for: the SDK's assembly, looked up in
    /// the Global Assembly Cache, and the proxy's assembly and ITecSdk class.
    /// </summary>
    public sealed class TecSdkPackage
    {
        /// <summary>
        /// Stores the three names as given, without checking them. A null or malformed name only
        /// fails later, in IsInstalled or CreateTecSdk.
        /// </summary>
        public TecSdkPackage(string sdkAssemblyName, string proxyAssemblyName, string proxyTypeName)
        {
            SdkAssemblyName = sdkAssemblyName;
            ProxyAssemblyName = proxyAssemblyName;
            ProxyTypeName = proxyTypeName;
        }

        public string SdkAssemblyName { get; private set; }

        public string ProxyAssemblyName { get; private set; }

        public string ProxyTypeName { get; private set; }

        public bool IsInstalled
        {
            get
            {
                // Only DllNotFoundException is caught, so other exceptions from the native or COM
                // calls reach the caller.
                try
                {
                    IAssemblyCache assemblyCache;
                    // CreateAssemblyCache returns an HRESULT, and any nonzero code is treated as
                    // not installed.
                    if (CreateAssemblyCache(out assemblyCache, 0) != 0)
                    {
                        return false;
                    }

                    // The path buffer is 1024 null characters, and cchBuf gives the cache that
                    // capacity in characters.
                    var assemblyInfo = new AssemblyInfo { cchBuf = 1024, currentAssemblyPath = new string('\0', 1024) };
                    // The size comes from the marshalled layout: 24 bytes in a 32-bit process
                    // (4+4+8+4-byte pointer+4), and 32 in a 64-bit one (28 padded to a multiple of
                    // 8).
                    assemblyInfo.cbAssemblyInfo = Marshal.SizeOf(assemblyInfo);
                    // Uses flags 0 and passes the name as a display name. Only an HRESULT of 0
                    // counts as installed, so any other code, such as not found, gives false.
                    return assemblyCache.QueryAssemblyInfo(0, SdkAssemblyName, ref assemblyInfo) == 0;
                }
                catch (DllNotFoundException)
                {
                    // No Global Assembly Cache here, so no SDK either.
                    return false;
                }
            }
        }

        public ITecSdk CreateTecSdk()
        {
            // Assembly.Load throws if the assembly cannot be found. GetType with throwOnError true
            // throws for a missing type instead of returning null.
            var proxyType = Assembly.Load(ProxyAssemblyName).GetType(ProxyTypeName, true);
            // The type needs a public parameterless constructor. The cast throws
            // InvalidCastException if the type does not implement ITecSdk.
            return (ITecSdk)Activator.CreateInstance(proxyType);
        }

        /// <summary>
        /// The DLL is found by the normal DLL search on first call. If it is missing, the call
        /// throws DllNotFoundException, which IsInstalled catches.
        /// </summary>
        [DllImport("fusion.dll")]
        private static extern int CreateAssemblyCache(out IAssemblyCache assemblyCache, int reserved);
    }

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

    /// <summary>
    /// ALL combines the five flags: 0x01|0x02|0x04|0x20|0x80 = 0xA7.
    /// </summary>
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

    /// <summary>
    /// This is the type of UninstallAssembly's out disposition, so the members keep their numeric
    /// order upward from Unknown = 0.
    /// </summary>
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

    /// <summary>
    /// The GUID and the IUnknown base bind this to the native interface. Methods are listed in
    /// vtable order, and PreserveSig returns HRESULTs as ints instead of throwing.
    /// </summary>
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

        /// <summary>
        /// This placeholder keeps the third vtable slot so that later methods land at the right
        /// offsets.
        /// </summary>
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

    /// <summary>
    /// Because this is a class, passing it marshals a pointer to a sequential copy of these fields.
    /// The strings travel as wide-string pointers.
    /// </summary>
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

    /// <summary>
    /// Passed by ref, so its fields are copied to native memory before the call and back out after
    /// it.
    /// </summary>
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
