/*
 * Tests the authentication engine's configuration wrapper and the internal Util helpers that move
 * data between native engine structures and .NET objects. Configuration values go in through
 * AuthEngineConfigWrap, a garbage collection is forced, and they are read back. Each helper is
 * bound by reflection to a delegate whose type name matches its method name, then called on raw
 * pointers. Every test frees the unmanaged memory it allocates, either itself or through the
 * helper under test.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using Galsarel.Auth;
using Galsarel.Authentication;
using Xunit;

namespace Auth.Tests
{
    /// <summary>
    /// The class is unsafe because the helpers take sbyte pointers and the tests pass the addresses
    /// of locals.
    /// </summary>
    public unsafe class AuthenticationTests
    {
        // 018's Util is internal: its helpers are reached by name.
        delegate void ConvertCookie(System.Net.Cookie cookie, Galsarel.Auth.Cookie* engineCookie);
        /// <summary>
        /// Each delegate must match its helper's parameter types exactly, or CreateDelegate throws
        /// when the helper is bound.
        /// </summary>
        delegate void AllocBuffer(sbyte** buffer, ulong size);
        delegate void FreeBuffer(sbyte** buffer);
        delegate void SetStringBuilder(StringBuilder builder, sbyte* text, ulong size);

        static T Util<T>() where T : class
        {
            // The delegate type's name is the method name looked up, so Util<AllocBuffer> binds
            // Util.AllocBuffer.
            var method = typeof(AuthEngineConfigWrap).Assembly.GetType("Galsarel.Authentication.Util").GetMethod(typeof(T).Name);
            // No target is passed, so the delegate binds the method as static.
            return Delegate.CreateDelegate(typeof(T), method) as T;
        }

        [Fact]
        public void EngineConfigurationIsSetAndReadBack()
        {
            AuthEngineConfigWrap.SetProxy("http://127.0.0.1:8888");
            AuthEngineConfigWrap.SetTempLogDir("/tmp/auth logs");
            AuthEngineConfigWrap.SetLogLevel((GalsarelAuthLogLevel)3);
            // The wrapper frees its copy after each call; the values must survive that.
            GC.Collect();
            Assert.Equal("http://127.0.0.1:8888", AuthEngineConfigWrap.GetProxy());
            Assert.Equal("/tmp/auth logs", AuthEngineConfigWrap.GetTempLogDir());
            Assert.Equal((GalsarelAuthLogLevel)3, AuthEngineConfigWrap.GetLogLevel());

            // An empty proxy reads back as an empty string, not null.
            AuthEngineConfigWrap.SetProxy("");
            Assert.Equal("", AuthEngineConfigWrap.GetProxy());
        }

        [Fact]
        public void EngineCookieBecomesDotNetCookie()
        {
            var texts = new[] { "FedAuth", "77u/PD94", ".example.test", "/sites" };
            // Each text is copied to unmanaged ANSI memory so the engine cookie's sbyte fields can
            // point at it.
            var ptrs = Array.ConvertAll(texts, t => Marshal.StringToHGlobalAnsi(t));
            try
            {
                var engineCookie = new Galsarel.Auth.Cookie
                {
                    name = (sbyte*)ptrs[0], value = (sbyte*)ptrs[1], domain = (sbyte*)ptrs[2], path = (sbyte*)ptrs[3],
                    isSecure = true, isHttpOnly = true, expiry = 86400
                };
                var cookie = new System.Net.Cookie();
                // The struct is a local, so its address can be taken without pinning.
                Util<ConvertCookie>()(cookie, &engineCookie);
                Assert.Equal("FedAuth", cookie.Name);
                Assert.Equal("77u/PD94", cookie.Value);
                Assert.Equal(".example.test", cookie.Domain);
                Assert.Equal("/sites", cookie.Path);
                Assert.True(cookie.Secure && cookie.HttpOnly);
                // The expiry is in seconds after the Unix epoch: 86400 is one day, so 1970-01-02
                // in UTC. ToLocalTime treats the unspecified-kind date as UTC.
                Assert.Equal(new DateTime(1970, 1, 2).ToLocalTime(), cookie.Expires);

                // No expiry: a session cookie.
                engineCookie.expiry = 0;
                var session = new System.Net.Cookie();
                Util<ConvertCookie>()(session, &engineCookie);
                Assert.Equal(DateTime.MinValue, session.Expires);

                // A null engine cookie leaves the .NET cookie untouched.
                Util<ConvertCookie>()(session, null);
                Assert.Equal("FedAuth", session.Name);
            }
            finally
            {
                // This runs in the finally block so the strings are freed even when an assertion
                // fails.
                Array.ForEach(ptrs, Marshal.FreeHGlobal);
            }
        }

        [Fact]
        public void BufferIsAllocatedFilledAndFreed()
        {
            sbyte* buffer = null;
            // The test expects a 16-byte buffer whose first byte is zero.
            Util<AllocBuffer>()(&buffer, 16);
            Assert.True(buffer != null);
            Assert.Equal(0, buffer[0]);

            var builder = new StringBuilder("old");
            // The zeroed buffer reads as an empty string and replaces "old".
            Util<SetStringBuilder>()(builder, buffer, 16);
            Assert.Equal("", builder.ToString());
            // Six bytes are copied, including the terminator, so the read stops after the five
            // letters of "token".
            Marshal.Copy(Encoding.ASCII.GetBytes("token\0"), 0, (IntPtr)buffer, 6);
            Util<SetStringBuilder>()(builder, buffer, 16);
            Assert.Equal("token", builder.ToString());
            // A zero size empties the builder without reading the buffer.
            Util<SetStringBuilder>()(builder, buffer, 0);
            Assert.Equal("", builder.ToString());

            // Reallocating with size 0 frees the old buffer and leaves none.
            Util<AllocBuffer>()(&buffer, 0);
            Assert.True(buffer == null);

            Util<AllocBuffer>()(&buffer, 8);
            Util<FreeBuffer>()(&buffer);
            Assert.True(buffer == null);
            // A second free on the pointer that is now null must not throw.
            Util<FreeBuffer>()(&buffer);
        }
    }
}
