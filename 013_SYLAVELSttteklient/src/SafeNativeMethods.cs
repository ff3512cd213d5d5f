/*
 * Declares P/Invoke signatures for the kernel32 functions LoadLibrary, GetProcAddress and
 * FreeLibrary. Together they load a native DLL at run time, look up an exported function by name
 * and release the module handle.
 */
using System.Runtime.InteropServices;
using System.Security;

namespace SYLAVEL.Støtteklient
{
    [SuppressUnmanagedCodeSecurity]
    internal static class SafeNativeMethods
    {
        /// <summary>
        /// ANSI marshalling with BestFitMapping off and ThrowOnUnmappableChar on makes a name
        /// containing characters outside the ANSI code page throw, rather than being mapped to a
        /// look-alike character.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Ansi, BestFitMapping = false, ThrowOnUnmappableChar = true)]
        internal static extern System.IntPtr LoadLibrary(string dllToLoad);

        [DllImport("kernel32.dll", CharSet = CharSet.Ansi, BestFitMapping = false, ThrowOnUnmappableChar = true)]
        internal static extern System.IntPtr GetProcAddress(System.IntPtr hModule, string procedureName);

        [DllImport("kernel32.dll")]
        internal static extern bool FreeLibrary(System.IntPtr hModule);
    }
}
