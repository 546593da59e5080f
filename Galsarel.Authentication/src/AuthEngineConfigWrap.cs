/*
 * Exposes the native engine's static settings to managed callers: proxy, log level, temporary log
 * directory and default buffer size. Setters copy the .NET string into unmanaged null-terminated
 * ANSI memory, pass it to the native call and then free it. Getters read the returned native char
 * pointer into a new managed string. A static LoggerCallback can be assigned to receive native log
 * messages, which NativeLoggerCallback turns into strings before forwarding.
 */
using System;
using System.Runtime.InteropServices;
using Galsarel.Auth;

namespace Galsarel.Authentication
{
    public class AuthEngineConfigWrap
    {
        unsafe public static void SetProxy(string proxy)
        {
            // The copy is freed right after the call, so the native side has to copy the text if
            // it keeps it.
            IntPtr csharp_str = System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(proxy);
            SByte* sbyte_ptr = (SByte*)csharp_str.ToPointer();
            AuthEngineConfig.SetProxy(sbyte_ptr);

            System.Runtime.InteropServices.Marshal.FreeHGlobal(new IntPtr(sbyte_ptr));
        }

        unsafe public static string GetProxy()
        {
            // Marshal.PtrToStringAnsi returns null when the native pointer is zero.
            return Marshal.PtrToStringAnsi((System.IntPtr)AuthEngineConfig.GetProxy());
        }

        public static void SetLogLevel(GalsarelAuthLogLevel level)
        {
            AuthEngineConfig.SetLogLevel(level);
        }
        public static GalsarelAuthLogLevel GetLogLevel()
        {
            return AuthEngineConfig.GetLogLevel();
        }

        unsafe public static void SetTempLogDir(string dir)
        {
            IntPtr csharp_str = System.Runtime.InteropServices.Marshal.StringToHGlobalAnsi(dir);
            SByte* sbyte_ptr = (SByte*)csharp_str.ToPointer();
            AuthEngineConfig.SetTempLogDir(sbyte_ptr);

            System.Runtime.InteropServices.Marshal.FreeHGlobal(new IntPtr(sbyte_ptr));
        }

        unsafe public static string GetTempLogDir()
        {
            return Marshal.PtrToStringAnsi((System.IntPtr)AuthEngineConfig.GetTempLogDir());
        }

        public static UInt64 GetDefaultBufferSize()
        {
            return AuthEngineConfig.GetDefaultBufferSize();
        }

        public static LoggerCallback _loggerCallback;
        static GCHandle _cppLoggerDelegateHandle;
        static CppLoggerCallback _cppLoggerCallback;

        unsafe static void NativeLoggerCallback(Galsarel.Auth.GalsarelAuthLogLevel level, SByte* message)
        {
            // Messages are dropped while no managed callback is assigned.
            if (_loggerCallback != null)
            {
                _loggerCallback(level, Marshal.PtrToStringAnsi((System.IntPtr)message));
            }
        }
    }

    public delegate void LoggerCallback(GalsarelAuthLogLevel level, string message);
    unsafe delegate void CppLoggerCallback(Galsarel.Auth.GalsarelAuthLogLevel level, SByte* message);
}
