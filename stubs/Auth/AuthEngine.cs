// Stand-in for the native authentication engine (namespace Galsarel.Auth) that 018 wraps. The engine is a
// sign-in service and is not rebuilt: this holds its configuration in memory, its credential handles are
// opaque and do nothing, and a Cookie is a plain record. Only the members 018 calls.
using System;
using System.Runtime.InteropServices;

namespace Galsarel.Auth
{
    public enum GalsarelAuthLogLevel
    {
    }

    public struct IAuthBase { }
    public struct ICredential { }
    public struct IAdfs { }
    public struct ISharePointFba { }
    public struct IOffice365 { }
    public struct ISharePointOffice365 { }
    public struct ISharePointAdfs { }

    /// <summary>
    /// Engine-wide settings. Strings are copied into memory the engine owns, as callers free theirs after
    /// the call.
    /// </summary>
    public static unsafe class AuthEngineConfig
    {
        static sbyte* _proxy;
        static sbyte* _tempLogDir;
        static GalsarelAuthLogLevel _logLevel;

        static void Store(ref sbyte* field, sbyte* value)
        {
            if (field != null)
            {
                Marshal.FreeHGlobal((IntPtr)field);
            }
            field = value == null ? null : (sbyte*)Marshal.StringToHGlobalAnsi(new string(value));
        }

        public static void SetProxy(sbyte* proxy) { Store(ref _proxy, proxy); }
        public static sbyte* GetProxy() { return _proxy; }
        public static void SetTempLogDir(sbyte* dir) { Store(ref _tempLogDir, dir); }
        public static sbyte* GetTempLogDir() { return _tempLogDir; }
        public static void SetLogLevel(GalsarelAuthLogLevel level) { _logLevel = level; }
        public static GalsarelAuthLogLevel GetLogLevel() { return _logLevel; }
        public static UInt64 GetDefaultBufferSize() { return 4096; }
    }

    /// <summary>
    /// A cookie as the engine hands it out: zero-terminated ANSI strings and the expiry in seconds past
    /// the Unix epoch (0 for a session cookie).
    /// </summary>
    public unsafe struct Cookie
    {
        public sbyte* name, value, domain, path;
        public bool isSecure, isHttpOnly;
        public long expiry;

        public static sbyte* getName(Cookie* c) { return c->name; }
        public static sbyte* getValue(Cookie* c) { return c->value; }
        public static sbyte* getDomain(Cookie* c) { return c->domain; }
        public static sbyte* getPath(Cookie* c) { return c->path; }
        public static bool secure(Cookie* c) { return c->isSecure; }
        public static bool httpOnly(Cookie* c) { return c->isHttpOnly; }
        public static long expiryEpoch(Cookie* c) { return c->expiry; }
    }
}
