/*
 * Reports through Windows API calls whether the current process runs as 64-bit, which
 * ActivationInformation uses to pick its native machine-id library.
 */
using System;
using System.Runtime.InteropServices;

namespace Galsarel.Activation
{
    public static class ProcessHelper
    {
        [DllImport("kernel32.dll")]
        internal static extern void GetNativeSystemInfo(
            ref SYSTEM_INFO si);

        [DllImport("kernel32.dll")]
        internal static extern bool IsWow64Process(
            IntPtr handle, out bool result);

        [DllImport("kernel32.dll")]
        internal static extern IntPtr GetCurrentProcess();

        /// <summary>
        /// Architecture 0 (x86) means the OS is 32-bit, so the result is false. Otherwise a WOW64
        /// process is 32-bit and anything else counts as 64-bit. The answer is recomputed on every
        /// read.
        /// </summary>
        public static bool Is64BitProcess
        {
            get
            {
                SYSTEM_INFO si = new SYSTEM_INFO();
                GetNativeSystemInfo(ref si);

                if (si.processorArchitecture == 0)
                    return false;

                bool isWowProcess = false;
                if (!IsWow64Process(GetCurrentProcess(), out isWowProcess))
                    throw new InvalidOperationException();

                return !isWowProcess;
            }
        }

        /// <summary>
        /// Field order and sizes must match the native SYSTEM_INFO layout, because
        /// GetNativeSystemInfo writes into it by reference.
        /// </summary>
        internal struct SYSTEM_INFO
        {
            public ushort processorArchitecture;
            ushort reserved;
            public uint pageSize;
            public IntPtr minimumApplicationAddress;
            public IntPtr maximumApplicationAddress;
            public IntPtr activeProcessorMask;
            public uint numberOfProcessors;
            public uint processorType;
            public uint allocationGranularity;
            public ushort processorLevel;
            public ushort processorRevision;
        }
    }
}
