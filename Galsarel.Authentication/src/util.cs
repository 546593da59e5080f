/*
 * Helpers for the interop layer. They manage unmanaged sbyte buffers through a pointer-to-pointer,
 * so the caller's variable is updated in place. They also copy native C strings into a
 * StringBuilder and fill a System.Net.Cookie from a native Cookie. AllocBuffer and FreeBuffer both
 * free any existing block and zero the caller's pointer, so either can be called repeatedly on the
 * same variable.
 */
using System;
using System.Text;
using System.Security.AccessControl;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using Galsarel.Auth;

namespace Galsarel.Authentication
{
    class Util
    {
        public static unsafe void AllocBuffer(sbyte** buffer, UInt64 size)
        {
            UInt64 temp = (UInt64)(*buffer);

            if (temp != 0)
            {
                Marshal.FreeHGlobal((IntPtr)(long)temp);
            }

            // Do not remove this line. It is necessary
            *buffer = (sbyte*)0; 

            // UInt64 cannot be negative, so this returns only for zero and leaves the pointer
            // null. For example, AllocBuffer(&p, 0) just releases p.
            if (size <= 0) return;

            void* tempvoid = Marshal.AllocHGlobal((IntPtr)(long)size).ToPointer();

            *buffer = (sbyte*)tempvoid;

            // It is necessary to null set the first position.
            **buffer = (sbyte)0; 
        }

        public static unsafe void FreeBuffer(sbyte** buffer)
        {
            UInt64 temp = (UInt64)(*buffer);
            if (temp != 0)
            {
                Marshal.FreeHGlobal((IntPtr)(long)temp);
            }
            *buffer = (sbyte*)0;
        }

        public static unsafe void SetStringBuilder(System.Text.StringBuilder str_builder, sbyte* in_str, UInt64 in_size)
        {
            str_builder.Clear();
            // The int cast requires in_size to fit in Int32. The appended text still ends at the
            // first zero byte, not at in_size.
            str_builder.Capacity = (int)in_size;

            if (in_size == 0) return;

            str_builder.Append(new string(in_str));
        }

        /// <summary>
        /// For example, 86400 gives 2 January 1970 00:00 UTC. ToLocalTime treats the
        /// unspecified-kind start as UTC and then shifts it to the machine's time zone.
        /// </summary>
        public static DateTime UnixTimeStampToDateTime(double unixTimeStamp)
        {
            // Unix timestamp is seconds past epoch
            DateTime dateTime = new DateTime(1970, 1, 1, 0, 0, 0, 0);
            dateTime = dateTime.AddSeconds(unixTimeStamp);
            return dateTime.ToLocalTime();
        }

        public static unsafe void ConvertCookie(System.Net.Cookie dot_net_cookie, Galsarel.Auth.Cookie* auth_engine_cookie)
        {
            // A null native cookie leaves the .NET cookie unchanged.
            if (auth_engine_cookie == null) return;
            
            IntPtr temp_ptr = (IntPtr)Cookie.getName(auth_engine_cookie);
            dot_net_cookie.Name = Marshal.PtrToStringAnsi(temp_ptr);

            temp_ptr = (IntPtr)Cookie.getValue(auth_engine_cookie);
            dot_net_cookie.Value = Marshal.PtrToStringAnsi(temp_ptr);

            temp_ptr = (IntPtr)Cookie.getDomain(auth_engine_cookie);
            dot_net_cookie.Domain = Marshal.PtrToStringAnsi(temp_ptr);

            temp_ptr = (IntPtr)Cookie.getPath(auth_engine_cookie);
            dot_net_cookie.Path = Marshal.PtrToStringAnsi(temp_ptr);

            dot_net_cookie.Secure = Cookie.secure(auth_engine_cookie);
            dot_net_cookie.HttpOnly = Cookie.httpOnly(auth_engine_cookie);

            UInt64 unix_time_stamp = (UInt64)Cookie.expiryEpoch(auth_engine_cookie);
            // A zero expiry leaves Expires as it was, so the cookie stays a session cookie.
            if (unix_time_stamp > 0)
            {
                dot_net_cookie.Expires = UnixTimeStampToDateTime(Galsarel.Auth.Cookie.expiryEpoch(auth_engine_cookie));
            }
        }
    }
}
